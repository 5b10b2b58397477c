/*
 * Deletes the rows selected in this grid after permission checks and a Yes answer from the user,
 * then refreshes the linked grids. Rows go one at a time through ConnectorDataTable.Delete while
 * the busy indicator is on. A failed row is logged and skipped. The status bar and the
 * after-delete handler run last.
 */
using Velrinex.Client.Common.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexGrid : UserControl, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer, Forms.IDesktop, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer
	{
		/// <summary>
		/// Returns false before deleting when the control or the connector forbids deletion,
		/// nothing is selected, or the user does not answer Yes. Otherwise it returns true, even if
		/// some rows failed.
		/// </summary>
		public async Task<bool> DeleteSelectedRowsAsync()
        {
            Log.Info(this, NameLookup.GetString(187162), null, NameLookup.GetString(77510));
            if (!CanDelete)
            {
                return false;
            }
            if (!ConnectorDataTable.Connector.GetDatabaseObjectAllowDelete(ConnectorDataTable.ObjectName))
            {
                return false;
            }
            int selectedCount = gridDataControl1.View.DataControl.SelectedItems.Count;
            if (selectedCount <= 0)
            {
                return false;
            }

            string singularCaption = string.Empty;
            string pluralCaption = string.Empty;
            string singularDescription = string.Empty;
            string pluralDescription = string.Empty;
            singularCaption = ConnectorDataTable.Connector.GetDatabaseObjectCaptionSingular(ConnectorDataTable.ObjectName);
            pluralCaption = ConnectorDataTable.Connector.GetDatabaseObjectCaptionPlural(ConnectorDataTable.ObjectName);
            // Captions are lowercased only for languages other than the primary and secondary
            // ones.
            if (Session.Settings.LanguageCode != Languages.Primary.Code && Session.Settings.LanguageCode != Languages.Secondary.Code)
            {
                singularCaption = singularCaption.ToLower();
                pluralCaption = pluralCaption.ToLower();
            }

            string question;
            // For one row the question names the singular caption. For three rows it joins "3",
            // the looked-up separator string and the plural caption.
            if (selectedCount == 1)
            {
                question = string.Format(Properties.Resources.DeleteRecordsQuestion, singularCaption);
            }
            else
            {
                question = string.Format(Properties.Resources.DeleteRecordsQuestion, string.Concat(selectedCount.ToString(), NameLookup.GetString(5330), pluralCaption));
            }
            // No and Cancel both abort with nothing deleted.
            if (VelrinexMessageBox.Show(question, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
            {
                return false;
            }

            BusyIndicator.SetBusy(true);
            int errorCount = 0;
            string errorText = string.Empty;
            // The selection is copied into a separate list in reverse order, so the loop does not
            // walk SelectedItems while rows are removed.
            List<object> rowsToDelete = ((IEnumerable)gridDataControl1.View.DataControl.SelectedItems).Cast<object>().Reverse().ToList();
            foreach (object item in rowsToDelete)
            {
                // Selected items that are not DataRowView are skipped and not counted as errors.
                if (item is DataRowView rowView)
                {
                    try
                    {
                        await ConnectorDataTable.Delete(rowView.Row[NameLookup.GetString(17076)].ToString(), 0);
                        // Once the table has no rows left, the grid is reloaded.
                        if (ConnectorDataTable.Table.Rows.Count == 0)
                        {
                            await ReloadGridAsync();
                        }
                        isColumnsLoaded = true;
                    }
                    catch (Exception ex)
                    {
                        // Every failure is counted, but errorText keeps only the last message, so
                        // the dialog shows one error however many rows failed.
                        Log.Error(this, NameLookup.GetString(187220), ex, NameLookup.GetString(77510));
                        errorCount++;
                        errorText = ex.Message;
                    }
                }
            }
            BusyIndicator.SetBusy(false);

            if (errorCount > 0)
            {
                VelrinexMessageBox.Show(string.Format(Properties.Resources.DeleteRecordsFailed, errorText), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
            // With both a parent grid and a detail grid, RefreshRelationsAsync runs twice.
            if (HasParentGrid)
            {
                await RefreshRelationsAsync();
                await MasterGrid.RefreshAsync();
            }
            if (DetailGrid != null)
            {
                await RefreshRelationsAsync();
                await DetailGrid.RefreshAsync();
            }
            UpdateStatusBar();
            // The handler runs after all refreshes, and only if one is set.
            afterDeleteRowsHandler?.Invoke(this, EventArgs.Empty);
            return true;
        }
	}
}
