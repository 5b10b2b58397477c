/*
 * Asks the user for a design name and saves the layout of either the active grid or the active
 * detail view. The target is chosen first: a grid inside the active detail view, the desktop's
 * active grid, or else the detail view itself. A proposed name is built from the current design,
 * the selected design name and, when a last-design GUID is set, a name read from a server table
 * filtered by that GUID. The user confirms in a modal dialog, and the busy indicator is set during
 * the save and cleared in finally blocks. Exceptions are logged and not rethrown.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region Designs

        /// <summary>
        /// Saves the design of the active grid or detail view under a name entered by the user
        /// </summary>
        public async Task SaveDesignAsync(bool saveButtons)
        {
            // Stays null when a detail view is active but its active control is not a
            // VelrinexGrid; that case saves the detail view's design instead.
            VelrinexGrid grid = null;
            string designName = null;
            WindowTextInput textInput = null;
            ServerConnectorDataTable designTable = null;

            try
            {
                // Determine the grid whose design is saved
                if (ActiveDetailViewEx != null)
                {
                    // A detail view takes precedence: when one is active, ActiveGrid is not
                    // consulted, even if the detail view's active control is not a grid.
                    VelrinexGrid activeGrid = ActiveDetailViewEx.ActiveControl as VelrinexGrid;
                    if (activeGrid != null)
                        grid = activeGrid;
                }
                else if (ActiveGrid != null)
                {
                    grid = ActiveGrid;
                }

                // With no detail view, or with a detail view whose active control is a grid, the
                // grid branch runs. A detail view holding any other control goes to the else
                // branch. The grid branch still checks for null, because ActiveGrid may be null.
                if (ActiveDetailViewEx == null || ActiveDetailViewEx.ActiveControl is VelrinexGrid)
                {
                    if (grid == null)
                    {
                        VelrinexMessageBox.Show(Properties.Resources.NoGridSelected, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                        return;
                    }

                    // Propose the current design name
                    designName = Properties.Resources.DefaultDesignName;
                    // Naming order: the default resource is replaced by the current design's name
                    // if it is a user design, otherwise by SelectedDesignName if set. The server
                    // lookup below overrides both. For example, a user design named "Wide" is
                    // proposed as "Wide" unless the lookup returns a row.
                    if (Equals(grid.CurrentDesign.DesignType, eDesignType.User))
                        designName = grid.CurrentDesign.Name;
                    else if (grid.SelectedDesignName != null)
                        designName = grid.SelectedDesignName;

                    if (!string.IsNullOrEmpty(grid.LastDesignGUID))
                    {
                        designTable = new ServerConnectorDataTable(Connector, NameLookup.GetString(17140), (cFieldNames)null);
                        cFilter filter = new cFilter();
                        // Only the first matching row's name column is used. An empty result
                        // leaves the earlier proposal unchanged.
                        filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17076), eFieldComparison.Equal, grid.LastDesignGUID));
                        await designTable.Open(filter, null);

                        if (designTable.Table.Rows.Count > 0)
                            designName = designTable.Table.Rows[0][NameLookup.GetString(6404)].ToString();

                        designTable = null;
                    }

                    textInput = new WindowTextInput(Properties.Resources.SaveGridDesignTitle, Properties.Resources.DesignNameLabel, designName, Visibility.Visible, null, false);
                    textInput.Owner = Application.Current.MainWindow;

                    try
                    {
                        textInput.ShowDialog();
                        // DialogResult is null or false when the dialog is closed or cancelled.
                        // Returning here still runs the finally block, so SetBusy(false) is called
                        // even though SetBusy(true) never was.
                        if (!textInput.DialogResult.HasValue || !textInput.DialogResult.Value)
                            return;

                        BusyIndicator.SetBusy(true);

                        // The name is checked after trimming, so input of only whitespace counts
                        // as missing. The trimmed text is also what gets saved and shown in the
                        // message.
                        if (textInput.InputText.Trim().Length <= 0)
                        {
                            VelrinexMessageBox.Show(Properties.Resources.DesignNameMissing, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                            return;
                        }

                        // ApplyDesign and the success message follow only when SaveDesign returns
                        // true. A false result ends the method without a message.
                        if (await grid.SaveDesign(textInput.InputText.Trim()))
                        {
                            if (textInput.IsChecked)
                                grid.ApplyDesign();

                            VelrinexMessageBox.Show(string.Format(Properties.Resources.DesignSaved, textInput.InputText.Trim()), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                        }
                    }
                    finally
                    {
                        // Runs on every exit from the dialog step, including early returns and
                        // exceptions. Exceptions then reach the outer catch.
                        BusyIndicator.SetBusy(false);
                    }
                }
                else
                {
                    // Propose the current design name of the detail view
                    designName = Properties.Resources.DefaultDesignName;
                    // Uses the same naming order as the grid branch, taken from the detail view.
                    if (Equals(ActiveDetailViewEx.CurrentDesign.DesignType, eDesignType.User))
                        designName = ActiveDetailViewEx.CurrentDesign.Name;
                    else if (ActiveDetailViewEx.SelectedDesignName != null)
                        designName = ActiveDetailViewEx.SelectedDesignName;

                    if (!string.IsNullOrEmpty(ActiveDetailViewEx.LastDesignGUID))
                    {
                        designTable = new ServerConnectorDataTable(Connector, NameLookup.GetString(17140), (cFieldNames)null);
                        cFilter filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17076), eFieldComparison.Equal, ActiveDetailViewEx.LastDesignGUID));
                        await designTable.Open(filter, null);

                        if (designTable.Table.Rows.Count > 0)
                            designName = designTable.Table.Rows[0][NameLookup.GetString(6404)].ToString();

                        designTable = null;
                    }

                    textInput = new WindowTextInput(Properties.Resources.SaveDetailDesignTitle, Properties.Resources.DesignNameLabel, designName, Visibility.Visible, null, false);
                    textInput.Owner = Application.Current.MainWindow;

                    try
                    {
                        // Unlike the grid branch, failures during this save are caught and logged
                        // here with the view's tab caption, so they never reach the outer catch.
                        try
                        {
                            textInput.ShowDialog();
                            if (!textInput.DialogResult.HasValue || !textInput.DialogResult.Value)
                                return;

                            BusyIndicator.SetBusy(true);

                            if (textInput.InputText.Trim().Length > 0)
                            {
                                // saveButtons is used only on this path; the grid branch does not
                                // read it.
                                await ActiveDetailViewEx.SaveDesignAsync(textInput.InputText.Trim(), saveButtons, false);

                                // When the dialog's IsChecked is set, the view's designs are
                                // reloaded rather than a single design being applied.
                                if (textInput.IsChecked)
                                    ActiveDetailViewEx.LoadDesigns(false, true);
                            }
                            else
                            {
                                VelrinexMessageBox.Show(Properties.Resources.DesignNameMissing, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The null-conditional operator yields a null caption if
                            // ActiveDetailViewEx is null at this point.
                            this.Log(ex, string.Format(NameLookup.GetString(206556), ActiveDetailViewEx?.TabCaption), false, global::Common.Logging.LogLevel.Error, NameLookup.GetString(192820));
                        }
                    }
                    finally
                    {
                        BusyIndicator.SetBusy(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the GUID lookup, the dialog setup and the grid save.
                // Because nothing is rethrown, the returned task completes without a fault.
                ErrorLogger.Log(this, ex, NameLookup.GetString(192820));
            }
        }

        #endregion
    }
}
