using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;

namespace Velrinex.Client.Windows.Controls.Desktop
{
    /// <summary>
    /// Shows one button per desktop extension of the desktop (caption and tooltip of the extension)
    /// in a row and reports the extension whose button is clicked.
    /// </summary>
    public class DesktopExtensionViewsManager : ItemsControl
    {
        public static readonly DependencyProperty DesktopExtensionsProperty = DependencyProperty.Register(
            nameof(DesktopExtensions), typeof(ObservableCollection<DesktopExtensionViewModel>), typeof(DesktopExtensionViewsManager),
            new PropertyMetadata(null, (d, e) => ((DesktopExtensionViewsManager)d).ItemsSource = (ObservableCollection<DesktopExtensionViewModel>)e.NewValue));

        public DesktopExtensionViewsManager()
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }

        /// <summary>
        /// Raised with the extension whose button was clicked.
        /// </summary>
        public event EventHandler<DesktopExtensionViewModel> DesktopExtensionActivated;

        public ObservableCollection<DesktopExtensionViewModel> DesktopExtensions
        {
            get => (ObservableCollection<DesktopExtensionViewModel>)GetValue(DesktopExtensionsProperty);
            set => SetValue(DesktopExtensionsProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride() => new Button();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is Button;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            Button button = (Button)element;
            DesktopExtensionViewModel extension = (DesktopExtensionViewModel)item;
            button.Content = extension.LocalizedCaption;
            button.ToolTip = extension.Tooltip;
            button.Tag = extension;
            button.Click -= OnExtensionButtonClick;
            button.Click += OnExtensionButtonClick;
        }

        private void OnExtensionButtonClick(object sender, RoutedEventArgs e) =>
            DesktopExtensionActivated?.Invoke(this, (DesktopExtensionViewModel)((Button)sender).Tag);
    }
}
