/*
 * Imports a collection of local file paths into the server object behind this grid, one file at a
 * time. When more than one file is given, the user is asked once whether to import all or each.
 * Server object info is fetched once, then each file takes one of two routes: file-storage objects
 * go through ImportHandler according to the grid's parent or filter context, while other objects
 * attach the file to the single selected record's child file object. Per-file failures are logged
 * and shown without stopping the loop, and the grid refreshes at the end only in the import-all
 * case.
 */
using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls {
	/// <summary>
	/// Interaktionslogik für VelrinexGrid.xaml
	/// </summary>
	public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, Forms.IDesktop, IDesktopUserControlWithSettings, Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Controls.DefaultControls.IFocusableElement, Controls.DefaultControls.ITransversableElement, Controls.Classes.IReportUIGrid {
		private async Task ImportFilesAsync(StringCollection files) {
			LogWriter.Info(this, "", null, "");
			// With a single file no question is asked, so both flags stay false for every
			// ImportHandler call.
			bool IsWaiting = false;
			bool IsPersisting = false;
			if (files.Count > 1) {
				IsWaiting = true;
				var result = VelrinexMessageBox.Show(Client.Common.Language.LanguageManager.Texts.ROOT_ImportFilesQuestion, DevExpress.Xpf.Core.DialogButtons.YesNoCancel, string.Empty, MessageBoxImage.Question, null, null, Client.Common.Language.LanguageManager.Texts.ROOT_ImportAll, Client.Common.Language.LanguageManager.Texts.ROOT_ImportEach, null, false);
				if (result == MessageBoxResult.Cancel) {
					LogWriter.Info(this, "", null, "");
					return;
				}
				// Yes sets IsPersisting; No leaves it false while IsWaiting stays true.
				IsPersisting = result == MessageBoxResult.Yes;
			}
			// Fetched once before the loop; every file uses the same IsFileStorage decision.
			var ServerObject = await ConnectorDataTable.Connector.GetObjectInfo(ConnectorDataTable.ObjectName);
			foreach (string CurrentFile in files) {
				LogWriter.Info(this, "" + CurrentFile + "", null, "");
				try {
					BusyIndicator.SetBusy(true);
					if (ServerObject.IsFileStorage) {
						if (string.Equals(ConnectorDataTable.ObjectName, "")) {
							await ImportHandler.ImportFileAsync(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName, CurrentFile, true, string.Empty, IsWaiting, IsPersisting);
						}
						else if (IsChildGrid && ParentDatabaseObject != null && ParentRow != null) {
							// A child grid with a known parent object and row takes precedence
							// over any ParentFilter.
							await ImportHandler.ImportFileToParentAsync(ConnectorDataTable.Connector, ParentDatabaseObject, ParentRow, CurrentFile, ConnectorDataTable.ObjectName, true, true, IsWaiting, IsPersisting);
						}
						else if (ParentFilter == null) {
							await ImportHandler.ImportFileAsync(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName, CurrentFile, true, string.Empty, IsWaiting, IsPersisting);
						}
						else {
							// Reached only when a ParentFilter is set and the child-grid condition
							// failed.
							await ImportHandler.ImportFileWithFilterAsync(ConnectorDataTable.Connector, ParentDatabaseObject, ParentFilter, CurrentFile, true, IsWaiting, IsPersisting);
						}
					}
					else if (SelectedRowCount > 1) {
						// Non-file-storage imports need exactly one target record; the message
						// repeats for each file and the loop continues.
						VelrinexMessageBox.Show(Client.Common.Language.LanguageManager.Texts.ROOT_SelectSingleRecord, DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
					}
					else if (GetSelectedKeyValues(true).Length <= 0) {
						VelrinexMessageBox.Show(Client.Common.Language.LanguageManager.Texts.ROOT_SelectSingleRecord, DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
					}
					else {
						var FileName = await ConnectorDataTable.Connector.GetFileFieldNameAsync(ConnectorDataTable.ObjectName);
						var FilePath = GetSelectedKeyValues(true);
						// An empty file field name skips the import for this file with no message.
						if (FileName.Length > 0) {
							var children = await ConnectorDataTable.Connector.GetObjectChildDatabaseObjects(ConnectorDataTable.ObjectName);
							// The child object is looked up by the file field name returned above.
							var ChildObject = children[FileName];
							// With a link field, the selected record is reopened by key so the
							// file is attached under that field's value instead.
							if (ChildObject.LinkField != string.Empty && ChildObject.LinkField != "") {
								var DataTable = new ServerConnectorDataTable(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName);
								var filter = new cFilter();
								filter.Comparisons.Add(new cFilterComparison("", eFieldComparison.Equal, GetSelectedKeyValues(true)));
								await DataTable.Open(filter, null);
								// If the filtered open returns no rows, FilePath keeps the
								// selected key values.
								if (DataTable.Rows.Count > 0) {
									FilePath = Convert.ToString(DataTable.CurrentRow[ChildObject.LinkField]);
								}
							}
							await ImportHandler.ImportChildFileAsync(ConnectorDataTable.Connector, FilePath, ChildObject, CurrentFile, true);
						}
					}
					LogWriter.Info(this, "" + CurrentFile + "", null, "");
				}
				catch (Exception ex) {
					LogWriter.Error(this, "", ex, "");
					// The error is reported for this file only; remaining files are still
					// imported.
					VelrinexMessageBox.Show(string.Format(Client.Common.Language.LanguageManager.Texts.ROOT_ImportFileFailed, CurrentFile, ex.Message), DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
				}
				finally {
					// Runs after errors too, so the busy state never stays on.
					BusyIndicator.SetBusy(false);
				}
			}
			if (IsPersisting) {
				// Only the import-all choice triggers a refresh.
				await RefreshAsync(true);
			}
			LogWriter.Info(this, "", null, "");
		}
	}
}
