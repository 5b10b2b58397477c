using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;


namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Interaktionslogik für VelrinexDetailViewEx.xaml
	/// </summary>
	public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
	{
		#region Vars

		public bool IsInEditMode => EditMode != eDataSetEditMode.None;

		#endregion Vars

		#region Events

		#region EventHandler

		private async void Grid_AfterDeleteRows(object sender, EventArgs e)
		{
			// Set before the reload so the refresh can finish once row loading ends after the
			// delete.
			EndRefreshOnEndLoadingRows = true;
			await SaveInternalAsync(false);
		}

		private async void Grid_AfterRefresh(object sender, GridAfterRefreshEventArgs e)
		{
			EditGrid?.RemoveFilterEditPopup();
			EditGrid?.RemoveColumnMenuPopup();
		}

		private async void Grid_CloseMe(object sender, EventArgs e)
		{
			await Save();
		}

		private async void Grid_GotFocus(object sender, RoutedEventArgs e)
		{
			var grid = (VelrinexGrid)sender;
			// Without an active module there is nothing to pass on, so the grid focus change is
			// ignored.
			if (grid.ActiveModule == null)
			{
				return;
			}

			ActiveModuleHelper.SetActiveModule(EditGrid, grid.ActiveModule);
		}

		#endregion EventHandler

		#endregion Events

		#region Methods

		#region Methods.Private

		private void RaiseDetailViewEvent(object sender, GridDetailObjectEventArgs e)
		{
			var grid = (VelrinexGrid)sender;

			var eventArgs = new DetailViewEventArgs(
				new VelrinexObject(grid.SessionID, grid.View.TableName, grid.SessionID, grid.View.Definition, true, e.Data), false,
				VelrinexView.Tables[grid.CurrentRow.TableName].TableName, grid.CurrentRow.IsGroupRowExpanded)
			{
				IsRecordRow = e.IsRecordRow,
				DetailLevel = e.DetailLevel
			};

			// Record rows forward the grid's own record object; other rows get a new object built
			// from the row data together with the current row's table and expand state.
			if (e.IsRecordRow)
			{
				var args = new DetailViewEventArgs(e.RecordObject, false, false);
				args.IsRecordRow = e.IsRecordRow;
				args.DetailLevel = e.DetailLevel;
				detailViewHandler?.Invoke(this, args);
				return;
			}

			detailViewHandler?.Invoke(this, eventArgs);
		}

		#endregion Methods.Private

		#region Methods.Public

		private async Task<bool> SaveInternalAsync(bool showData)
		{
			// Waits in 100 ms steps until the grid exists and is loaded; if it never loads, this
			// loop never ends.
			while (EditGrid?.IsLoaded != true)
			{
				await Task.Delay(100);
			}

			Debug.Print($"Enter showgriddata {EditGrid.View.TableName}");

			EditGrid.LoadVelrinexGrid(new VelrinexObject(EditGrid.SessionID, VelrinexView.TableDefinition), this.IsFocused,
				showData, true, false, OrderObjects, ScrollDown, TreeLevel);
			EditGrid.Filter.Query = Filter;
			EditGrid.ApplyFilter();
			// The handler is added on every call, so each save adds another subscription and
			// listeners can receive the same detail object more than once.
			EditGrid.DetailObjectAvailable += RaiseDetailViewEvent;
			return true;
		}

		private void UploadFileToFtp(string ftpUrl, string filePath, string username, string password)
		{
			// Abrufen des vollständigen Ziel-Ftp-Pfades
			var destinationFtpPath = ftpUrl + "/" + Path.GetFileName(filePath);

			// Erstellen einer FTP-Anfrage
			var request = (FtpWebRequest)WebRequest.Create(destinationFtpPath);
			request.Method = WebRequestMethods.Ftp.UploadFile;

			// Anmeldeinformationen setzen
			request.Credentials = new NetworkCredential(username, password);

			// Bestimmen Sie die Anwendungs-Protokolleinstellungen
			request.EnableSsl = true; // Aktivieren Sie den TLS/SSL-Support
			request.UsePassive = true; // Verwenden Sie den Passiv-Modus
			request.KeepAlive = false; // Deaktivieren Sie den Keep-Alive-Modus (nur für Ftp)

			// The whole file is read into memory before the request stream is opened, so the
			// upload size equals the file length at this point.
			var fileStream = File.OpenRead(filePath);
			var data = new byte[fileStream.Length];
			fileStream.Read(data, 0, data.Length);
			fileStream.Close();

			using (var responseStream = request.GetRequestStream())
			{
				// Senden Sie die Datei an den Zielserver
				responseStream.Write(data, 0, data.Length);
				responseStream.Close();
			}
		}

		private void ConfigureFtpRequest(string ftpUrl, string username, string password)
		{
			// Erstellung einer FTP-Anfrage
			var request = (FtpWebRequest)WebRequest.Create(ftpUrl);
			request.Method = WebRequestMethods.Ftp.UploadFile;

			// Anmeldeinformationen setzen
			request.Credentials = new NetworkCredential(username, password);

			// Bestimmen Sie die Anwendungs-Protokolleinstellungen
			request.EnableSsl = true; // Aktivieren Sie den TLS/SSL-Support
			request.UsePassive = true; // Verwenden Sie den Passiv-Modus
			request.KeepAlive = false; // Deaktivieren Sie den Keep-Alive-Modus (nur für Ftp)
		}

		private void SaveBase64StringOnFtp(string ftpServer, string username, string password, string base64, string fileName)
		{
			// The temp file is named only by fileName, so a call with the same name overwrites an
			// existing file of that name in the temp folder, and it is deleted afterwards either
			// way.
			var tempFilePath = Path.Combine(Path.GetTempPath(), fileName);
			File.WriteAllBytes(tempFilePath, Convert.FromBase64String(base64));
			try
			{
				UploadFileToFtp(ftpServer, tempFilePath, username, password);
			}
			catch (Exception ex)
			{
				ClientMethods.ShowException(this, ex, "Fehler beim Hochladen: ", false, global::Common.Logging.LogLevel.Warn);
				VelrinexDialog.ShowDialog(string.Format(Properties.Resources.FtpUploadErrorMessage, fileName, ex.Message), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
			}
			// Upload errors are caught and shown above, so this delete runs after both success and
			// failure; an exception thrown while writing the file skips it.
			File.Delete(tempFilePath);
		}

		private void SaveTextStringOnFtp(string ftpServer, string username, string password, string text, string fileName)
		{
			var tempFilePath = Path.Combine(Path.GetTempPath(), fileName);
			// Text is written as UTF-8, so the uploaded bytes are the UTF-8 form of the string
			// rather than the form the server would choose.
			File.WriteAllText(tempFilePath, text, Encoding.UTF8);
			try
			{
				UploadFileToFtp(ftpServer, tempFilePath, username, password);
			}
			catch (Exception ex)
			{
				ClientMethods.ShowException(this, ex, "Fehler beim Hochladen: ", false, global::Common.Logging.LogLevel.Warn);
				VelrinexDialog.ShowDialog(string.Format(Properties.Resources.FtpUploadErrorMessage, fileName, ex.Message), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
			}
			File.Delete(tempFilePath);
		}

		public async Task<bool> Save(bool showData = false)
		{
			if (EditGrid == null)
			{
				return false;
			}

			// Changes are saved and the filter is applied before reloading, so the reload shows
			// the stored state under the current filter.
			EditGrid.SaveAllChanges();
			EditGrid.ApplyFilter();
			await SaveInternalAsync(showData);
			// Blocks until the batch commit finishes, so Save only returns true after the batched
			// statements have been committed.
			EditGrid.Result?.StatementBatchUpdateService?.Commit().GetAwaiter().GetResult();
			return true;
		}

		private static string SanitizeString(object? obj)
		{
			return (obj as string).Decrypt(Constants.VelrinexResourceFilePassword).Decrypt(Constants.VelrinexResourceFilePassword);
		}

		#endregion Methods.Public

		#endregion Methods
	}
}
