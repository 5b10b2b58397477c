/*
 * Hosts a filter tree grid bound to a TileFieldFilterViewModel and reapplies the view model's
 * filter when a tree element's value or a selection box's selected item changes. Column widths
 * from the XAML are recorded right after InitializeComponent and written back on the first Loaded
 * event, after which that handler detaches itself. While dragging over the tree, field items are
 * refused as drops inside a row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;


namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    /// <summary>
    /// Interaction logic for TileFieldFilter.xaml
    /// </summary>
    public partial class TileFieldFilter : UserControl
    {
        public TileFieldFilterViewModel ViewModel => this.DataContext as TileFieldFilterViewModel;

        // We only can do this here, bc the xaml binding settings are no Coll based, somehow Collection<Type> not working? might be the BarManager
        private readonly List<double> FilterTreeColumnSizes;

        public TileFieldFilter()
        {
            this.FilterTreeColumnSizes = new List<double>();

            this.InitializeComponent();

            this.Loaded += OnLoaded;
           
            // Widths are stored in column order so OnLoaded can restore each column by the same
            // index, which relies on the column count being unchanged at load time.
            foreach (GridColumn column in this.FilterTree.Columns)
            {
                this.FilterTreeColumnSizes.Add(column.Width);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            for (var i = 0; i < this.FilterTree.Columns.Count; i++)
            {
                this.FilterTree.Columns[i].Width = this.FilterTreeColumnSizes[i];
            }

            this.FilterTree.RefreshData();

            // Unhooking here means the widths are restored on the first load only, so a later
            // Loaded does not reset them again.
            this.Loaded -= OnLoaded;
        }

 

        // Drag and drop support starts
        private void IAmOverTreeView(object o, DragRecordOverEventArgs args)
        {
            if (!(args.Data as TreeViewFieldViewModel is TreeViewFieldViewModel))
            {
                return;
            }

            if (args.DropPosition != DropPosition.Inside)
            {
                return;
            }

            // Handling the event with no effects blocks dropping a field inside a row; drops
            // before or after a row, and drags of other data, are left alone.
            args.Effects = DragDropEffects.None;
            args.Handled = true;
        }
        // Drag and drop support ends

        private void FilterTreeElementChanged(object o, EditValueChangedEventArgs e)
        {
            this.ViewModel.ApplyFilter();
        }

        private void DatabaseObjectFieldsTreeViewControlSelectionBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes of the selection box are ignored, so the filter reruns only
            // on a new selection.
            if (e.PropertyName != "SelectedItem")
                return;

            this.ViewModel.ApplyFilter();
        }
    }
}
