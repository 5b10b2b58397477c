/*
 * Saves the grid's current layout on the server as a named design and returns whether anything was
 * stored. It first loads the design row that matches the settings key, the grid view and the name.
 * If there is no such row it adds a new setting. If there is one, it asks before overwriting,
 * edits the row and gives the new layout to other users' rows that still held the old layout. It
 * then applies the design to the detail grid view and drops a cached module-settings group. Errors
 * are logged and shown rather than thrown.
 */
using Velrinex.Client.Common;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Models.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Forms;
//----< VelrinexGrid >----
namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, DefaultControls.ITransversableElement, DefaultControls.IFocusableElement, Classes.IReportUIGrid
    {

        #region saveDesignAs
        /// <summary>
        /// Saves the current layout of this grid under the given design name.
        /// </summary>
        /// <param name="name">The name of the design.</param>
        /// <returns>True if the design was stored.</returns>
        public async Task<bool> saveDesignAs(string name)
        {
            Log.Trace(this, "" + name + "", null, "");
            bool saved = false;
            try
            {
                CurrentExtensionModels = null;
                // The previous name is kept so a declined overwrite can restore it, and so the
                // apply step can tell whether the design just saved is the one already on screen.
                string previousDesignName = SelectedDesignName;
                SelectedDesignName = name;
                SavedLayoutName = DesignLayoutName;

                ServerConnectorDataTable designTable = new ServerConnectorDataTable(_Client.ServerConnector, "", (cFieldNames)null);
                cFilter filter = new cFilter();
                // This filter shares the settings-key and view comparisons but not the name
                // comparison; the overwrite branch later adds a user comparison so it finds copies
                // held by other users.
                cFilter copiesFilter = new cFilter();
                cFilterComparison settingsComparison = new cFilterComparison("", eFieldComparison.Equal, _Client.ServerConnector.getSettingsKey(_Client.SettingsViewName));
                filter.Comparisons.Add(settingsComparison);
                copiesFilter.Comparisons.Add(settingsComparison);
                var view = this.gridDataControl1.View;
                cFilterComparison viewComparison = view.toFilterComparison();
                filter.Comparisons.Add(viewComparison);
                copiesFilter.Comparisons.Add(viewComparison);
                filter.Comparisons.Add(new cFilterComparison("", eFieldComparison.Equal, name));
                // The table is filled with rows matching all three comparisons; an empty result
                // means the name is new.
                await designTable.loadData(filter, null);

                bool applyDesign = true;
                bool designOverwritten = false;
                if (designTable.Table.Rows.Count == 0)
                {
                    // Module settings are saved before the new design setting is added.
                    await saveModuleSettings(_Client.ServerConnector, _Client.SettingsViewName);
                    await _Client.ServerConnector.addSetting(_Client.SettingsViewName, true, name, view, DesignLayout);
                    saved = true;
                }
                else if (MessageWindow.Show(string.Format(Properties.Resources.DesignOverwriteQuestion, name), MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
                {
                    // The user declined the overwrite, so the old name is restored, nothing is
                    // applied and saved stays false.
                    SelectedDesignName = previousDesignName;
                    applyDesign = false;
                }
                else
                {
                    // The stored layout is read before editing so that other users' copies can be
                    // matched against it afterwards.
                    string previousLayout = designTable.Rows[0][""].ToString();
                    // Edit, SetFieldValue and post must run in this order for the change to reach
                    // the server.
                    await designTable.Edit();
                    await saveModuleSettings(_Client.ServerConnector, _Client.SettingsViewName);
                    await designTable.SetFieldValue("", DesignLayout);
                    await designTable.post();

                    // The Unequal comparison on the current user's ID limits this query to rows
                    // owned by other users.
                    copiesFilter.Comparisons.Add(new cFilterComparison("", eFieldComparison.Unequal, _Client.ServerConnector.CurrentUser.ID));
                    ServerConnectorDataTable copiesTable = new ServerConnectorDataTable(_Client.ServerConnector, "", (cFieldNames)null);
                    await copiesTable.loadData(copiesFilter, null);
                    if (copiesTable.Table.Rows.Count > 0)
                    {
                        foreach (IDataRow row in copiesTable.Table.Rows)
                        {
                            // A copy is updated only if its value equals the overwritten layout;
                            // for example, a copy still holding the old layout string gets
                            // DesignLayout, while a copy the other user has since changed keeps
                            // its own value.
                            if (row[""].ToString() == previousLayout)
                            {
                                cFields fields = new cFields();
                                fields[""].Value = DesignLayout;
                                await _Client.ServerConnector.updateRow("", row[""].ToString(), fields);
                            }
                        }
                    }
                    designOverwritten = true;

                    // The cached setting is built from the design table's first row and inserted
                    // or replaced in ModuleSettings under the settings view name and the setting's
                    // title.
                    SettingObjectModel setting = new SettingObjectModel
                    {
                        ID = designTable.Rows[0][""].ToString(),
                        Title = designTable.Rows[0][""].ToString(),
                        Name = designTable.Rows[0][""].ToString(),
                        Layout = designTable.Rows[0][""].ToString(),
                        SettingType = SettingType.GRID,
                    };
                    _Client.ServerConnector.ModuleSettings.InsertOrUpdateToDictionaryGroup<string, string, SettingObjectModel>("", _Client.SettingsViewName, setting.Title, setting);
                    saved = true;
                }

                if (applyDesign)
                {
                    // If an existing design was overwritten under the name already selected, the
                    // grid already shows it, so the current columns and DesignLayout are reapplied
                    // without a server load. New designs and renamed saves load their settings
                    // instead.
                    if (designOverwritten && previousDesignName == SelectedDesignName)
                    {
                        if (DetailGridSettings != null)
                        {
                            DetailGridView.applySettings(GridColumns, DetailGridSettings.Summaries, DesignLayout, SelectedDesignName, null);
                        }
                    }
                    else
                    {
                        DetailGridSettingObjectModel settings = await loadDetailGridSettings(SelectedDesignName);
                        if (settings != null)
                        {
                            DetailGridView.applySettings(settings.Columns, settings.Summaries, settings.Layout, settings.Name, settings.Title);
                            setDesignTitle(settings.Title);
                        }
                    }
                }

                // This runs after a new save, an overwrite or a declined overwrite, but it is
                // skipped when an exception is thrown.
                _Client.ServerConnector.ModuleSettings.RemoveFromDictionaryGroup<string, string, List<SettingObjectModel>>("", InternalClient.getSettingsKey(_Client.SettingsViewName), "");
            }
            catch (Exception ex)
            {
                // An exception thrown after saved was set, for example while applying the design,
                // still returns true.
                Log.Error(this, ex, "");
                MessageWindow.Show(string.Format(Properties.Resources.DesignSaveFailed, ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
            return saved;
        }
        #endregion
    }

}
