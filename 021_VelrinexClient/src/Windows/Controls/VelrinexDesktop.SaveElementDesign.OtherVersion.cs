/*
 * Saves the layout design of whatever the desktop targets: a selected non-grid element, a selected
 * grid, or the desktop's own data grid when nothing is selected. Each path proposes a name and
 * asks the user to confirm it in a modal text dialog, then saves under the trimmed entry. The
 * element path also reads the saved record's id back from the server, writes the design content
 * under that id and reloads the element's design list. Both paths show the busy indicator only
 * after the dialog closes and clear it in a finally block.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// Entry and exit are logged with the same category string. Any exception from lookups,
        /// dialogs or saving is caught and logged, and the exit entry is still written afterwards.
        /// Cancelling, or an element save that reports failure, returns early and skips the exit
        /// entry.
        /// </summary>
        private async Task SaveDesignAsync()
        {
            this.Log(NameLookup.GetString(206636), null, NameLookup.GetString(192820));

            try
            {
                // A selected element wins even when it is not a grid; grid then stays null and the
                // element branch below runs. The desktop DataGrid is considered only when no
                // element is selected at all.
                VelrinexGrid grid = null;
                if (ActiveElement != null)
                {
                    if (ActiveElement.Control is VelrinexGrid activeGrid)
                    {
                        grid = activeGrid;
                    }
                }
                else if (DataGrid != null)
                {
                    grid = DataGrid;
                }

                // Example: ActiveElement holds a non-grid control, so this branch runs.
                // ActiveElement holds a VelrinexGrid, so the else branch runs with that grid. No
                // ActiveElement and a null DataGrid leads to the else branch and the no-selection
                // message.
                if (ActiveElement != null && !(ActiveElement.Control is VelrinexGrid))
                {
                    // The resource default is replaced by the current design's name when that
                    // design lives on the server, otherwise by the selected design name if there
                    // is one. Last of all it is replaced by the server-side name found for
                    // DesignKey below.
                    string serverName = Properties.Resources.DefaultDesignName;
                    if (ActiveElement.CurrentDesign.Location == eDesignLocation.Server)
                    {
                        serverName = ActiveElement.CurrentDesign.Name;
                    }
                    else if (ActiveElement.SelectedDesignName != null)
                    {
                        serverName = ActiveElement.SelectedDesignName;
                    }

                    if (!string.IsNullOrEmpty(ActiveElement.DesignKey))
                    {
                        ServerConnectorDataTable serverTable = new ServerConnectorDataTable(Connector, NameLookup.GetString(17140), (cFieldNames)null);
                        cFilter filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17076), eFieldComparison.Equal, ActiveElement.DesignKey));
                        // The table is opened with no field list and filtered only by the key.
                        // When no row matches, the name chosen above stays.
                        await serverTable.Open(filter, null);

                        if (serverTable.Table.Rows.Count > 0)
                        {
                            serverName = serverTable.Table.Rows[0][NameLookup.GetString(6404)].ToString().Trim();
                        }
                    }

                    // The dialog is pre-filled with the proposed name. Its checkbox state, read
                    // later as IsChecked, decides whether the saved design is applied straight
                    // away.
                    WindowTextInput textInput = new WindowTextInput(Properties.Resources.SaveDesignTitle, Properties.Resources.DesignNameLabel, serverName, Visibility.Visible, null, false);
                    textInput.Owner = Application.Current.MainWindow;

                    try
                    {
                        textInput.ShowDialog();
                        // A DialogResult of null (window closed) and one of false both count as
                        // cancel.
                        if (!textInput.DialogResult.HasValue || !textInput.DialogResult.Value)
                        {
                            this.Log(NameLookup.GetString(206734), null, NameLookup.GetString(192820));
                            return;
                        }

                        // The indicator is set only after the dialog closes, so it never covers
                        // the modal input. The finally below clears it on every exit from this
                        // block, including early returns and exceptions.
                        BusyIndicator.SetBusy(true);

                        // A name made only of whitespace trims to empty and is rejected with a
                        // message, so nothing is saved.
                        if (textInput.InputText.Trim().Length <= 0)
                        {
                            VelrinexMessageBox.Show(Properties.Resources.DesignNameMissing, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                        }
                        else
                        {
                            // When the element reports failure, a log entry is written and the
                            // method returns without showing the user any message.
                            if (!await ActiveElement.SaveDesignAsync(textInput.InputText.Trim()))
                            {
                                this.Log(NameLookup.GetString(206850), null, NameLookup.GetString(192820));
                                return;
                            }

                            cFieldNames fieldNames = new cFieldNames { NameLookup.GetString(17076), NameLookup.GetString(6404) };
                            ServerConnectorDataTable serverTable = new ServerConnectorDataTable(Connector, NameLookup.GetString(17140), fieldNames);
                            cFilter filter = new cFilter();
                            // The saved design is looked up by database, kind and exact trimmed
                            // name to get its server id. The first row is assumed to exist because the
                            // save just succeeded.
                            filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17108), eFieldComparison.Equal, Connector.GetDatabaseObjectGUID(DatabaseName)));
                            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.GetString(17088), eFieldComparison.Equal, NameLookup.GetString(91126)));
                            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.GetString(6404), eFieldComparison.Equal, textInput.InputText.Trim()));
                            await serverTable.Open(filter, null);

                            // The id read from the first matching row is used to write the
                            // element's DesignContent to the server. It is then set as the
                            // element's DesignId, so the reload that follows sees the record just
                            // written.
                            await DesignFileWriter.WriteAsync(Connector, DatabaseName, true, true, NameLookup.GetString(91126), ActiveElement.DesignContent, Convert.ToInt64(serverTable.Table.Rows[0][NameLookup.GetString(17076)]));

                            ActiveElement.DesignId = Convert.ToInt64(serverTable.Table.Rows[0][NameLookup.GetString(17076)]);
                            await ActiveElement.ReloadDesignsAsync();

                            // The design is applied only when the user ticked the dialog's
                            // checkbox; otherwise the element keeps its current layout.
                            if (textInput.IsChecked)
                            {
                                ActiveElement.ApplyDesign(false, false);
                            }

                            VelrinexMessageBox.Show(string.Format(Properties.Resources.DesignSaved, textInput.InputText.Trim()), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                        }
                    }
                    finally
                    {
                        BusyIndicator.SetBusy(false);
                    }
                }
                else
                {
                    // This is reached only when there is no selected element and no DataGrid.
                    if (grid == null)
                    {
                        VelrinexMessageBox.Show(Properties.Resources.NoElementSelected, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }
                    else
                    {
                        string serverName = Properties.Resources.DefaultDesignName;
                        if (grid.CurrentDesign.Location == eDesignLocation.Server)
                        {
                            serverName = grid.CurrentDesign.Name;
                        }
                        else if (grid.SelectedDesignName != null)
                        {
                            serverName = grid.SelectedDesignName;
                        }

                        // The naming steps match the element path, but the remembered key here is
                        // the grid's LastDesignGUID.
                        if (!string.IsNullOrEmpty(grid.LastDesignGUID))
                        {
                            ServerConnectorDataTable serverTable = new ServerConnectorDataTable(Connector, NameLookup.GetString(17140), (cFieldNames)null);
                            cFilter filter = new cFilter();
                            filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17076), eFieldComparison.Equal, grid.LastDesignGUID));
                            await serverTable.Open(filter, null);

                            if (serverTable.Table.Rows.Count > 0)
                            {
                                serverName = serverTable.Table.Rows[0][NameLookup.GetString(6404)].ToString().Trim();
                            }
                        }

                        WindowTextInput textInput = new WindowTextInput(Properties.Resources.SaveGridDesignTitle, Properties.Resources.DesignNameLabel, serverName, Visibility.Visible, null, false);
                        textInput.Owner = Application.Current.MainWindow;

                        try
                        {
                            textInput.ShowDialog();
                            if (!textInput.DialogResult.HasValue || !textInput.DialogResult.Value)
                            {
                                this.Log(NameLookup.GetString(206734), null, NameLookup.GetString(192820));
                                return;
                            }

                            BusyIndicator.SetBusy(true);

                            // Unlike the element path, the grid saves itself, and no id lookup or
                            // design file write happens here. A false result from SaveDesign ends
                            // silently, with no message or log.
                            if (textInput.InputText.Trim().Length > 0)
                            {
                                if (await grid.SaveDesign(textInput.InputText.Trim()))
                                {
                                    if (textInput.IsChecked)
                                    {
                                        grid.ApplyDesign();
                                    }

                                    VelrinexMessageBox.Show(string.Format(Properties.Resources.DesignSaved, textInput.InputText.Trim()), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                                }
                            }
                            else
                            {
                                VelrinexMessageBox.Show(Properties.Resources.DesignNameMissing, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                            }
                        }
                        finally
                        {
                            BusyIndicator.SetBusy(false);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are logged against this control and not rethrown, so callers awaiting
                // this method never see them.
                ErrorLogger.Log(this, exc, NameLookup.GetString(192820));
            }

            this.Log(NameLookup.GetString(206962), null, NameLookup.GetString(192820));
        }
    }
}
