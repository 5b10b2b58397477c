/*
 * Reloads the grid's data only when the requested quick filter and filter text equal the ones it
 * already holds and the grid is marked dirty, then clears the dirty flag. A reload copies the
 * connector table into dataTable, loads it, applies columns and finishes the refresh. A thread
 * abort is logged and the detail selection is reset through the application dispatcher. Any other
 * failure shows an error naming the connector table and drops that table, or is only logged when
 * no table is set.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Exceptions;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainerBase, Velrinex.Forms.IDesktop, System.IDisposable, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainerCore, Velrinex.Client.Windows.Controls.DefaultControls.ITransversableElement, Velrinex.Client.Windows.Controls.DefaultControls.IFocusableElement, Velrinex.Client.Windows.Controls.Classes.IReportUIGrid
    {
        private async System.Threading.Tasks.Task RefreshGrid(GridLoadContext parameters, bool setColumns)
        {
            this.Log($"{Name}{ObjectCaption}", null, "");
            try
            {
                // If either filter value differs, nothing is reloaded and isDirty keeps its value.
                if (parameters.QuickFilter == quickFilter && parameters.FilterText == loadedFilterText)
                {
                    if (isDirty)
                    {
                        // dataTable must point at the current connector table before loading,
                        // because the load and the column step that follow work on it.
                        dataTable = ConnectorDataTable;
                        await LoadDataTableAsync(parameters.QuickFilter, parameters.FilterText, parameters.Options, setColumns);
                        ApplyColumns();
                        await RefreshGridAfterLoadingFromThread(parameters);
                    }
                    // This is skipped if the reload throws, so the grid stays dirty and the next
                    // matching call retries.
                    isDirty = false;
                }
            }
            catch (ThreadAbortException ex)
            {
                this.LogError(ex, "");
                await Application.Current.Dispatcher.BeginInvoke(new Action(ResetDetailSelection), Array.Empty<object>());
            }
            catch (Exception ex)
            {
                if (ConnectorDataTable != null)
                {
                    string tableName = string.Concat(ConnectorDataTable.ConnectorName, ConnectorDataTable.ObjectName);
                    string message = string.Format(global::Velrinex.Languages.Language.ErrorLoadingData, tableName, string.Empty);
                    ClientMethods.ShowException(this, ex, message, true, global::Common.Logging.LogLevel.Error);
                    // With the table cleared, a later failure falls to the plain log branch
                    // instead of showing another error.
                    ConnectorDataTable = null;
                }
                else
                {
                    this.LogError(ex, "");
                }
            }
            // The exit log is also written after either handled exception.
            this.Log($"{Name}{ObjectCaption}", null, "");
        }
    }
}
