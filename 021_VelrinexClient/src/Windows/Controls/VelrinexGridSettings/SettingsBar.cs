/*
 * Opens one of two editors in the settings menu presenter for the current data object's
 * description: a field filter editor or a variable editor. Each method builds its editor's view
 * model from the object's database, shows it and then sets the matching open flag. Errors are
 * shown in a message box rather than thrown.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.SettingsBar;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    public partial class SettingsBar : UserControl
    {
        /// <summary>
        /// When setting is null the filter starts with an empty string; otherwise it starts from
        /// the setting's FilterSettings.
        /// </summary>
        public async Task MakeByTileType(bool editFilter, SettingObjectModel? setting)
        {
            // The state object owns the editor and handles its changes, so the view model's events
            // reach it and not this control.
            var filterState = new TileFieldFilterState();
            filterState.Owner = this;
            try
            {
                // The change count is reset before the editor is built, so a new editor starts
                // counting from zero.
                filterState.changeCount = 0;
                filterState.tileFilter = new TileFieldFilter()
                {
                    EditFieldData = new TileFieldFilterViewModel()
                    {
                        ObjectInfo = this.DataObject.Setting.Database.GetObjectInfo(this.DataObject.Setting.DescriptionName),
                        Values = (await this.DataObject.Setting.Database.ReadSingleObjectById<Velrinex.Database.cFields>(
                                this.DataObject.Setting.DescriptionName, false))
                            .Select(filterState.CreateTileField),
                        Database = this.DataObject.Setting.Database,
                        DataObject = new DatabaseObjectModel() { Oid = this.DataObject.Setting.DescriptionName },
                        IsOpen = true,
                        EditFilter = editFilter,
                        Values_Value = setting != null
                            ? setting.FilterSettings
                            : string.Empty
                    }
                };

                // The handler is attached only after the initializer has set every value, so those
                // first assignments are not counted as edits.
                filterState.tileFilter.EditFieldData.PropertyChanged += filterState.OnPropertyChanged;
                SettingsMenuPresenter.Content = filterState.tileFilter;
                IsFilterMenuOpen = true;
            }
            catch (Exception ex)
            {
                // If building the editor fails, IsFilterMenuOpen is left unchanged and the message
                // box is shown instead.
                this.ErrorMessageBox(ex, "EA06F2A1");
            }
        }

        public async Task OpenVariableSettings(SettingObjectModel? setting)
        {
            try
            {
                // Here FilterSettings is used as the id of the variable to load. A null setting
                // gives a new, empty variable.
                SettingsMenuPresenter.Content = new NewVariableSettingsBar()
                {
                    EditFieldData = new NewVariableSettingsBarViewModel()
                    {
                        Database = this.DataObject.Setting.Database,
                        Variable = setting != null
                            ? await this.DataObject.Setting.Database.ReadSingleObjectById<DashboardVariableModel>(
                                setting.FilterSettings,
                                this.DataObject.Setting.Database.GetObjectInfo(this.DataObject.Setting.DescriptionName))
                            : new DashboardVariableModel(),
                        ObjectInfo = this.DataObject.Setting.Database.GetObjectInfo(this.DataObject.Setting.DescriptionName)
                    }
                };
                // This flag is set only after the presenter holds the new editor.
                IsVariableMenuOpen = true;
            }
            catch (Exception ex)
            {
                this.ErrorMessageBox(ex, "EA06F2A1");
            }
        }
    }
}
