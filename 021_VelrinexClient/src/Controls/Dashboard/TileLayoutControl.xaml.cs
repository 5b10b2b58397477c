/*
 * Code-behind for a tile layout user control that treats its DataContext as its view model.
 * Connector and ParentObject pass straight through to that view model, so a
 * TileLayoutControlViewModel must be assigned before either is used.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard
{
    /// <summary>
    /// Interaktionslogik für TileLayoutControl.xaml
    /// </summary>
    public partial class TileLayoutControl : UserControl
    {
        /// <summary>
        /// Both spacing properties are registered with a default of 0.0 and no change callback.
        /// </summary>
        public static readonly DependencyProperty LayerSpaceProperty =
            DependencyProperty.Register("LayerSpace", typeof(double), typeof(TileLayoutControl),
                new PropertyMetadata(default(double)));

        public static readonly DependencyProperty ItemSpaceProperty =
            DependencyProperty.Register("ItemSpace", typeof(double), typeof(TileLayoutControl),
                new PropertyMetadata(default(double)));

        public ViewModels.TileLayoutControlViewModel ViewModel
        {
            get => DataContext as ViewModels.TileLayoutControlViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// Throws NullReferenceException when DataContext is not a TileLayoutControlViewModel,
        /// because ViewModel is then null.
        /// </summary>
        public IServerConnector Connector { get => ViewModel.Connector; set => ViewModel.Connector = value; }
        public IParent ParentObject { get => ViewModel.ParentObject; set => ViewModel.ParentObject = value; }

        public TileLayoutControl()
        {
            InitializeComponent();
        }
    }
}
