/*
 * Code-behind that edits the fields chosen for a tile, kept in SelectedTileFields of the
 * FieldsSettingsViewModel in DataContext: a button removes the selected field and a
 * field-selection event appends a new one.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.FieldsSettings
{
    public partial class FieldsSettings : UserControl
    {
        private FieldsSettingsViewModel ViewModel => DataContext as FieldsSettingsViewModel;

        public FieldsSettings()
        {
            InitializeComponent();
        }

        private void ButtonRemoveField_Click(object sender, RoutedEventArgs e)
        {
            // Marks the routed click handled so it stops bubbling to parent handlers.
            e.Handled = true;
            RemoveField();
        }

        private void RemoveField()
        {
            if (ViewModel.SelectedField != null)
                ViewModel.SelectedTileFields.Remove(ViewModel.SelectedField);
        }

        private void FieldSelected(object sender, SelectFieldEventArgs e)
        {
            // Skips a field whose name is already listed; otherwise the new model receives the
            // current count, e.g. 2 when two fields exist.
            if (ViewModel.SelectedTileFields.All(tf => tf.FieldName != e.Field.Name))
                ViewModel.SelectedTileFields.Add(new TileFieldViewModel(
                    new Models.TileFieldModel(e.Field, ViewModel.SelectedTileFields.Count),
                    ViewModel.Connector,
                    ViewModel.TileModel));
        }
    }
}
