using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The layer the desktop lays over its content while it is busy (the desktop's busyIndicator):
    /// it shows while IsBusy is set, with the BusyContent (a text such as the progress of a load)
    /// and, when SetSpinVisible switches it on, a running progress bar.
    /// </summary>
    public class DesktopBusyIndicator : Grid
    {
        private readonly ProgressBar spin;

        private readonly ContentPresenter busyContentPresenter;

        private object content;

        public DesktopBusyIndicator()
        {
            Visibility = Visibility.Collapsed;
            Background = new SolidColorBrush(Color.FromArgb(64, 0, 0, 0));

            spin = new ProgressBar { IsIndeterminate = true, Width = 120, Height = 8, Visibility = Visibility.Collapsed };
            busyContentPresenter = new ContentPresenter { HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 6, 0, 0) };

            var panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(spin);
            panel.Children.Add(busyContentPresenter);
            Children.Add(panel);
        }

        /// <summary>
        /// What the layer holds while busy; a cursor given here (the desktop gives the wait cursor)
        /// is the cursor over the layer.
        /// </summary>
        public object Content
        {
            get => content;
            set
            {
                content = value;
                Cursor = value as Cursor;
            }
        }

        /// <summary>
        /// Shown below the progress bar while busy.
        /// </summary>
        public object BusyContent
        {
            get => busyContentPresenter.Content;
            set => busyContentPresenter.Content = value;
        }

        /// <summary>
        /// Shows the layer over the desktop while true.
        /// </summary>
        public bool IsBusy
        {
            get => Visibility == Visibility.Visible;
            set => Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Shows or hides the running progress bar of the layer.
        /// </summary>
        public void SetSpinVisible(bool visible)
        {
            spin.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
