/*
 * Asks the user for a name in a modal text-input dialog, then loads the row selected in the main
 * window and checks it against a related record found through one of its fields. If the
 * identifiers match, it sets two table properties (one being the entered name), runs Execute,
 * copies one field's OriginalValue into another, saves, passes that value to Apply and refreshes
 * the window. Each stage returns early on blank input, cancellation, no rows or a mismatch, and
 * errors after the dialog are logged and shown in a message box.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;

namespace DataLoading
{
    internal partial class DataLoader
    {
        private async Task FetchTable()
        {
            // Staying empty after a cancelled dialog or blank input makes the check below return
            // before any server call.
            string tableName = string.Empty;

            WindowTextInput input = new WindowTextInput(InputBindings.Initial, InputBindings.Final, string.Empty, Visibility.Collapsed, null, false);
            input.Owner = Mosaic.Primary;

            try
            {
                input.ShowDialog();

                // DialogResult is a nullable bool, so only an explicit true continues; null or
                // false skips the input handling.
                if (input.DialogResult.HasValue && input.DialogResult.Value)
                {
                    BusyIndicator.SetBusy(true);

                    if (input.InputText.Trim().Length > 0)
                    {
                        tableName = input.InputText.Trim();
                    }
                    else
                    {
                        SharedInstanceHolder15.Show(InputBindings.Previous, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }
                }
            }
            finally
            {
                BusyIndicator.SetBusy(false);
            }

            if (tableName == string.Empty)
            {
                return;
            }

            try
            {
                // Filtered by the main window's selected id, so later steps work on the row found
                // for the current selection.
                ServerConnectorDataTable table = new ServerConnectorDataTable(Connector, mainWindow.TableName);

                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(SingletonHolder635.GetString(17076), eFieldComparison.Equal, mainWindow.GetSelectedId(null)));

                await table.Open(filter);

                // With no matching row the user gets a message and nothing is changed.
                if (table.RowCount <= 0)
                {
                    Velrinex.Client.VelrinexMessageBox.Show(InputBindings.Backup, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                    return;
                }

                cFieldNames fieldNames = new cFieldNames();
                fieldNames.Add(SingletonHolder635.GetString(172076));

                ServerConnectorDataTable resultTable = new ServerConnectorDataTable(Connector, SingletonHolder635.GetString(168554), fieldNames);

                filter = new cFilter();
                // The second lookup is keyed by a value read from the first table's row, linking
                // the two records.
                filter.Comparisons.Add(new cFilterComparison(SingletonHolder635.GetString(17076), eFieldComparison.Equal, table.Fields[SingletonHolder635.GetString(76888)].Value));

                await resultTable.Open(filter);

                if (resultTable.RowCount <= 0)
                {
                    return;
                }

                string resultId = resultTable.Fields[SingletonHolder635.GetString(172076)].ValueString;
                Guid id = new Guid(table.Fields[SingletonHolder635.GetString(17552)].Value.ToString());

                // The comparison is ordinal and case-sensitive, so the stored text must equal the
                // upper-case Guid form, e.g. "0F8FAD5B-D9CB-469F-A165-70867728950E"; otherwise the
                // method stops without a message.
                if (string.Equals(resultId, id.ToString().ToUpper()) == false)
                {
                    return;
                }

                // Both properties are set before Execute so that call runs with the entered name.
                table.Properties[SingletonHolder635.GetString(172086)] = true;
                table.Properties[SingletonHolder635.GetString(172120)] = tableName;

                await table.Execute();

                // The value set here is what Update saves and what Apply receives below.
                table.Fields[SingletonHolder635.GetString(155636)].Value = table.Fields[SingletonHolder635.GetString(17552)].OriginalValue;

                await table.Update();

                // A failure in Apply is only logged, so the grid refresh and reload still run.
                try
                {
                    SingletonHolder502.Apply(table.Fields[SingletonHolder635.GetString(155636)].Value);
                }
                catch (Exception ex)
                {
                    this.LogError(ex, SingletonHolder635.GetString(172086));
                }

                // When Grid is null, awaiting the completed task skips the refresh without
                // throwing.
                await (mainWindow.Grid?.Refresh() ?? Task.CompletedTask);
                await mainWindow.Reload();
            }
            catch (Exception ex)
            {
                this.LogError(ex, SingletonHolder635.GetString(172086));
                Velrinex.Client.VelrinexMessageBox.Show(SingletonHolder36.Instance01 + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
        }
    }
}
