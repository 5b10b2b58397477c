/*
 * Handles mouse-up clicks on the edit button, the add-tile button and single entries of the
 * settings list. Each handler picks a setting, runs the matching bound command when it is set and
 * allows execution, then calls the matching delegate with the same setting.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSettingNameSelection.xaml
    /// </summary>
    public partial class VelrinexSettingNameSelection : UserControl
    { 
        private void ButtonEdit_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.LogTrace("ButtonEdit_PreviewMouseUp", null, "Edit button clicked");
            // Marked handled before any early return, so the mouse-up stops routing even when
            // nothing is selected.
            e.Handled = true;
            if (ListBoxSettings.SelectedItem == null) return;
            // A selected item that is not a SettingObjectModel becomes null here, and that null is
            // still passed on.
            var selectedSetting = ListBoxSettings.SelectedItem as SettingObjectModel;

            if (OpenEditorCommand != null && OpenEditorCommand.CanExecute(null))
            {
                OpenEditorCommand.Execute(selectedSetting);
            }
            EditSelectionHandler?.Invoke(selectedSetting);
           
        }

        private void ButtonAddTile_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.LogTrace("ButtonAddTile_PreviewMouseUp", null, "Add tile button clicked");
            if (SelectedItem == null) return;

            if (ItemSelectedCommand != null && ItemSelectedCommand.CanExecute(null))
            {
                ItemSelectedCommand.Execute(SelectedItem);
            }
            TileSelectionHandler?.Invoke((SettingObjectModel)SelectedItem);

        }

        private void ListItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to its ListBoxItem; clicks outside any item give
            // null and are ignored.
            var clickedItem = (ListBoxSettings).ContainerFromElement((DependencyObject)e.OriginalSource) as ListBoxItem;
            if (clickedItem == null) return;
            var item = clickedItem.DataContext as SettingObjectModel;

            // Only items the converter reports as Visible react to a click.
            if ((Visibility)new ShowIconVisibilityValueConverter().Convert(item,null,null,null) != Visibility.Visible) return;

            if (ItemSelectedCommand != null && ItemSelectedCommand.CanExecute(null))
            {
                ItemSelectedCommand.Execute(clickedItem.DataContext);
            }
            TileSelectionHandler?.Invoke(clickedItem.DataContext as SettingObjectModel);
        }
    }
}
