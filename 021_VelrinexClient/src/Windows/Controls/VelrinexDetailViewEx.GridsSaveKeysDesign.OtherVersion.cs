/*
 * Builds the child controls of a detail view and routes their events and key presses into save,
 * refresh and detail-view requests. buildDataObjectAsync lets extensions supply a control through
 * the CreateDetailControl event and falls back to CreateControl when none does.
 * CreateDetailControl makes a property grid when the child object's resolved name is empty and a
 * hidden detail grid otherwise, and wires the grid's events to handlers here that reload EditGrid
 * through SaveInternalAsync or raise detailViewHandler. The controls list, the childGridShowAll
 * keys, recentKeys, Entries and the caption text are shared state that several methods read and
 * update. Design saving serializes the layout to JSON, checks detail-grid settings and then
 * reinitializes the layout and reloads the Lua scripts.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Database;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Basics;
using DevExpress.Xpf.LayoutControl;
using DevExpress.XtraPrinting;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls.Helpers;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Windows.Controls.DefaultControls;
using System.Collections.Generic;
using System.Data;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using Velrinex.Client.Common.Utils.Helpers;
using Newtonsoft.Json.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Windows.Resources;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Windows.Input;
using System.Windows.Markup;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.ServerConnector.Helpers;
using static Velrinex.Client.Common.Utils.Utils;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using System.Reflection;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Windows.Basics.Texts;
using System.Globalization;
using Velrinex.Forms;
using Log = Velrinex.Client.Common.Logging.Log;
using Database;
using Velrinex.Client.Common;
using Common.Utils;
using Client.Common.DataLayer;
using DevExpress.Xpf.Bars;
using System.Windows.Media.Imaging;
using System.Collections;
using System.Collections.ObjectModel;
using Button = System.Windows.Controls.Button;
using System.Windows.Controls.Primitives;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        #region Methods

        /// <summary>
        /// The CreateDetailControl event goes out first so an extension can set Handled and return
        /// its own CreatedControl. elementField has to be supplied even though it defaults to null,
        /// because its Elements are read for both the Enabled flag and the control name.
        /// </summary>
        private async Task buildDataObjectAsync(cChildDatabaseObject cdo, IJsonElement? elementField = null)
        {
            EventCreateDetailControl eventArgs = new EventCreateDetailControl(Connector, ExtensionManager.Session, cdo);
            await ExtensionManager.Connector.RaiseEventAsync(this, eventArgs, "CreateDetailControl");

            // Enabled stays false unless a child element named ResolveKey("Enabled") has text
            // equal to "true" in any case. For example, "True" enables the control and "1" does
            // not. When several elements match, the last one decides.
            bool isEnabled = false;
            foreach (IJsonElement child in elementField.Elements)
            {
                if (child.Name == ResolveKey("Enabled"))
                {
                    isEnabled = string.Equals(child.ToString(), "true", StringComparison.OrdinalIgnoreCase);
                }
            }

            if (eventArgs.Handled)
            {
                // An extension-created control gets its name from the definition, a 2000 height
                // cap and visibility before it is registered. Owner is cleared so the event args
                // no longer refer to this view.
                eventArgs.CreatedControl.Name = elementField.Elements[ResolveKey("Name")].ToString();
                eventArgs.CreatedControl.MaxHeight = 2000d;
                eventArgs.CreatedControl.Visibility = Visibility.Visible;
                eventArgs.CreatedControl.IsEnabled = isEnabled;
                eventArgs.Owner = null;
                Control created = eventArgs.CreatedControl;
                AddControl(created.Name, created);
            }
            else
            {
                // When no extension handled the event, CreateControl builds the control from the
                // same name. The Enabled flag read above is applied in both branches.
                Control content = CreateControl(elementField.Elements[ResolveKey("Name")].ToString(), cdo);
                content.IsEnabled = isEnabled;
                AddControl(content.Name, content);
            }
        }

        #endregion

        private Control CreateDetailControl(string title, cChildDatabaseObject cdo)
        {
            // A child object whose name resolves to an empty string is treated as the root table
            // and gets a property grid bound to VelrinexObject instead of a detail grid.
            bool IsRootTable = string.Equals(Desktop.ApplyTextToText(cdo.DatabaseObjectName), "", StringComparison.OrdinalIgnoreCase);

            if (IsRootTable)
            {
                // The property grid is wired only to GotFocus. The detail grid below gets the full
                // set of save, refresh and detail handlers.
                VelrinexPropertyGrid mpg = new VelrinexPropertyGrid(this.Desktop, this.VelrinexObject, cdo);
                mpg.Width = 2000;
                mpg.Title = title;
                mpg.GotFocus += Grid_GotFocus;
                mpg.ChildDatabaseObject = cdo;

                // Every created control is added to controls so that the rest of the view can find
                // it later.
                controls.Add(mpg);

                return mpg;
            }

            VelrinexGrid mg = new VelrinexGrid(Desktop);
            mg.Width = 2000;
            mg.Title = title;
            mg.GridType = GridType.Detail;
            mg.ChildDatabaseObject = cdo;
            // The grid starts hidden and is only made visible when its data is shown.
            mg.Visibility = Visibility.Hidden;

            // The show-all state is applied before any handler is attached, so setting it raises
            // nothing into this view.
            ApplyGridSettings(mg);

            mg.GotFocus += Grid_GotFocus;
            mg.ShowDetailRecord += RaiseDetailViewEvent;
            mg.NewDetailRecord += RaiseDetailViewRequested;
            mg.AfterDeleteRows += Grid_AfterDeleteRows;
            mg.CloseMe += Grid_CloseMe;
            mg.AfterRefresh += Grid_AfterRefresh;
            mg.AfterRefreshGrid += Grid_AfterRefreshGrid;
            mg.LayoutRefreshed += OnLayoutRefreshed;
            mg.RequestSaveFormular += GridOnRequestSaveFormular;

            controls.Add(mg);

            return mg;
        }

        /// <summary>
        /// Turns show-all on only for grids whose key is in childGridShowAll. The key is ObjectName
        /// followed by the grid title, so object "Order" with title "Lines" gives "OrderLines". The
        /// second argument of SetShowAll is always passed as false.
        /// </summary>
        private void ApplyGridSettings(VelrinexGrid mg)
        {
            bool hasFocus = false;
            String key = this.ObjectName + "" + mg.Title;

            if (childGridShowAll.ContainsKey(key)) { hasFocus = true; }
            mg.SetShowAll(hasFocus, false);
        }

        private void SetLayoutProperty(string name, object value)
        {
            layoutControl.SetPropertyValue(name, value);
        }

        /// <summary>
        /// Runs the save on the UI thread, as it reads the controls; ChangeLocked is set before and
        /// cleared after SaveCopyFieldsFromControls, also when it fails, so change handling stays
        /// suppressed only while the copy fields are saved.
        /// </summary>
        private void GridOnRequestSaveFormular(object sender, EventArgs eventArgs)
        {
            this.ChangeLocked = true;
            try
            {
                this.SaveCopyFieldsFromControls(true);
            }
            finally
            {
                this.ChangeLocked = false;
            }
        }

        /// <summary>
        /// Restores the focused state in the layout control after a grid refresh. This key joins
        /// VelrinexObject.Name with the grid's filter name, not with ObjectName and the title as in
        /// ApplyGridSettings. The method expects sender to be a VelrinexGrid.
        /// </summary>
        private async void Grid_AfterRefreshGrid(object sender, EventArgs e)
        {
            VelrinexGrid mg = sender as VelrinexGrid;

            bool hasFocus = false;
            String key = this.VelrinexObject.Name + mg.Filter.Name;

            if (childGridShowAll.ContainsKey(key)) { hasFocus = true; }
            LayoutControl.SetFocused(mg, hasFocus);
        }

        /// <summary>
        /// Any layout refresh of a detail grid updates the verbose field names of the whole view.
        /// </summary>
        private void OnLayoutRefreshed(object sender, EventArgs e)
        {
            RefreshVerboseFieldNames();
        }
        
        /// <summary>
        /// Adds one Equal comparison on set:FKCategoryID with a null value, and only when the
        /// resolved parent name is "Product" in any case and the child name is "[set:parCategory]".
        /// Any other pair leaves the filter untouched. Each call adds another comparison.
        /// </summary>
        public void AddFilterSetProduct(cChildDatabaseObject cdo, cFilter filter)
        {
            if (string.Equals(Desktop.ApplyTextToText(cdo.SetParentName), "Product", StringComparison.OrdinalIgnoreCase)
                && string.Equals(cdo.Name, "[set:parCategory]", StringComparison.OrdinalIgnoreCase))
            {
                filter.ComparisonsRootGroup.Add(new cFilterComparison("set:FKCategoryID", eFieldComparison.Equal, null));
            }
        }


        public async Task ShowGridData(Control grid, bool refreshData = true)
        {
            // StartNew never returns null, so the check below always passes and the await only
            // waits for the empty delegate to run.
            Task task = Task.Factory.StartNew(() => { });

            if (task != null)
            {
                await task;
            }

            // Only VelrinexGrid controls are passed on to ShowGridDataInternal. refreshData is
            // forwarded as its bForce argument.
            VelrinexGrid mg = grid as VelrinexGrid;
            // Controls that are not VelrinexGrid, such as property grids, are left as they are.
            if (mg != null)
            {
                await ShowGridDataInternal(mg, refreshData);
            }
        }

        private async Task ShowGridDataInternal(VelrinexGrid grid, bool bForce)
        {
        }

        private void RaiseDetailViewRequested(object sender, GridDetailObjectEventArgs args)
        {
            VelrinexGrid grid = (VelrinexGrid)sender;
            // Builds a fresh object for the grid's title and connected detail view from the row in
            // the event, and uses it as the record to show.
            VelrinexObject mdoFocusedObject = new VelrinexObject(grid.Title, grid.VelrinexObject, grid.Title, grid.ConnectedDetailView,
                true, args.Row);

            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave the call with null.
            DetailViewEventHandler handler = detailViewHandler;

            if (handler != null)
            {
                // Passes true as the second argument, where RaiseDetailViewEvent passes false. The
                // caption is the layout item title found by the child object's singular caption.
                handler(this, new DetailViewEventArgs(mdoFocusedObject, 
                    true,
                    this.DesignSettings.GetLayoutItemData(grid.ChildDatabaseObject.CaptionSingular).Title,
                    grid.ChildDatabaseObject.Name));
            }
        }


		#region Events

		#region EventHandler

		/// <summary>
		/// The flag is set before SaveInternalAsync(false) so that it is already in place while
		/// EditGrid reloads without showing data.
		/// </summary>
		private async void Grid_AfterDeleteRows(object sender, EventArgs e)
		{
			EndRefreshOnEndLoadingRows = true;
			await SaveInternalAsync(false);
		}

		/// <summary>
		/// Removes the filter and column-menu popups of EditGrid, not of the grid that raised the
		/// refresh. The null-conditional calls make this a no-op while EditGrid is null.
		/// </summary>
		private async void Grid_AfterRefresh(object sender, GridAfterRefreshEventArgs e)
		{
			EditGrid?.RemoveFilterEditPopup();
			EditGrid?.RemoveColumnMenuPopup();
		}

		/// <summary>
		/// Closing a grid runs the full Save path. As an async void handler, any exception from
		/// Save is raised on the caller's context rather than returned.
		/// </summary>
		private async void Grid_CloseMe(object sender, EventArgs e)
		{
			await Save();
		}

		/// <summary>
		/// A focused grid that has no active module changes nothing. Otherwise EditGrid takes over
		/// that grid's module.
		/// </summary>
		private async void Grid_GotFocus(object sender, RoutedEventArgs e)
		{
			var grid = (VelrinexGrid)sender;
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

			// The generic args are built from the grid's session, view and current row for every
			// call. Record rows throw them away and forward e.RecordObject instead.
			var eventArgs = new DetailViewEventArgs(
				new VelrinexObject(grid.SessionID, grid.View.TableName, grid.SessionID, grid.View.Definition, true, e.Data), false,
				VelrinexView.Tables[grid.CurrentRow.TableName].TableName, grid.CurrentRow.IsGroupRowExpanded)
			{
				IsRecordRow = e.IsRecordRow,
				DetailLevel = e.DetailLevel
			};

			// For record rows, IsRecordRow and DetailLevel are copied onto new args, the handler
			// is raised and the method returns, so the generic args above are never sent.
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
			// Polls every 100 ms until EditGrid exists and is loaded, with no limit on how long it
			// waits. LoadVelrinexGrid is therefore never called on an unloaded grid.
			while (EditGrid?.IsLoaded != true)
			{
				await Task.Delay(100);
			}

			Debug.Print($"Enter showgriddata {EditGrid.View.TableName}");

			// The grid is reloaded with its session and table definition. Filter.Query is assigned
			// after the load and then applied, so the new query takes effect on the reloaded grid.
			// The method returns true whenever the wait ends.
			EditGrid.LoadVelrinexGrid(new VelrinexObject(EditGrid.SessionID, VelrinexView.TableDefinition), this.IsFocused,
				showData, true, false, OrderObjects, ScrollDown, TreeLevel);
			EditGrid.Filter.Query = Filter;
			EditGrid.ApplyFilter();
			EditGrid.DetailObjectAvailable += RaiseDetailViewEvent;
			return true;
		}

		/// <summary>
		/// The target path is the URL plus "/" plus the file name without its folder. For example,
		/// base "base" and local file "C:\tmp\report.pdf" give "base/report.pdf".
		/// </summary>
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

			// The whole file is read into one buffer sized to its length and closed before the
			// request stream is opened, so the local file is no longer held during the transfer.
			var fileStream = File.OpenRead(filePath);
			var data = new byte[fileStream.Length];
			fileStream.Read(data, 0, data.Length);
			fileStream.Close();

			// The using block disposes the request stream after the buffer has been written.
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
			// The base64 text is decoded into a temp file named fileName. A decoding failure
			// happens before the try block and reaches the caller without a dialog.
			var tempFilePath = Path.Combine(Path.GetTempPath(), fileName);
			File.WriteAllBytes(tempFilePath, Convert.FromBase64String(base64));
			try
			{
				// Upload exceptions are logged as warnings and shown in a dialog without being
				// rethrown. The temp file is then deleted whether or not the upload succeeded.
				UploadFileToFtp(ftpServer, tempFilePath, username, password);
			}
			catch (Exception ex)
			{
				ClientMethods.ShowException(this, ex, "Fehler beim Hochladen: ", false, global::Common.Logging.LogLevel.Warn);
				VelrinexDialog.ShowDialog(string.Format(Properties.Resources.FtpUploadErrorMessage, fileName, ex.Message), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
			}
			File.Delete(tempFilePath);
		}

		private void SaveTextStringOnFtp(string ftpServer, string username, string password, string text, string fileName)
		{
			// Same flow as the base64 variant, except that the text is written to the temp file as
			// UTF-8 before it is uploaded and deleted.
			var tempFilePath = Path.Combine(Path.GetTempPath(), fileName);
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

		/// <summary>
		/// Returns false at once when there is no EditGrid. Otherwise the pending changes are saved
		/// and the filter applied before the grid is reloaded, so the reload reads the saved state.
		/// </summary>
		public async Task<bool> Save(bool showData = false)
		{
			if (EditGrid == null)
			{
				return false;
			}

			EditGrid.SaveAllChanges();
			EditGrid.ApplyFilter();
			await SaveInternalAsync(showData);
			// The statement batch is committed synchronously after the reload and only when both
			// Result and its StatementBatchUpdateService are present. The method then returns
			// true.
			EditGrid.Result?.StatementBatchUpdateService?.Commit().GetAwaiter().GetResult();
			return true;
		}

		private static string SanitizeString(object? obj)
		{
			// Calls Decrypt twice in a row with the same resource-file password constant. Input
			// that is not a string reaches Decrypt as null.
			return (obj as string).Decrypt(Constants.VelrinexResourceFilePassword).Decrypt(Constants.VelrinexResourceFilePassword);
		}

		#endregion Methods.Public

		#endregion Methods

    /// <summary>
    /// Loescht einen abgelegen Default-Value.
    /// </summary>
    async Task DeleteDefaultValue()
    {
        // The delete runs on a thread-pool task, keyed by GenObject's owner, the cached user name
        // (passed twice) and GenObject.Identifier. ConfigureAwait(false) means the caller does not
        // resume on the UI thread.
        var task = Task.Run(async () =>
        {
            await cDatabase.DefaultValues.DeleteDefaultValue(this.GenObject.Owner, MainWindow.CacheUsername, MainWindow.CacheUsername, this.GenObject.Identifier).ConfigureAwait(false);
        });
        await task.ConfigureAwait(false);
    }

    /// <summary>
    /// Speichert für den aktuellen Objekttypen ein Identifier Feld.
    /// </summary>
    async Task SaveDefaultValue()
    {
        // Stores GenObject.Identifier under the name "Identifier" for the same owner and user pair
        // that DeleteDefaultValue removes. It runs on a thread-pool task as well.
        var task = Task.Run(async () =>
        {
            await cDatabase.DefaultValues.SetDefaultValue(this.GenObject.Owner, MainWindow.CacheUsername, MainWindow.CacheUsername, "Identifier", this.GenObject.Identifier).ConfigureAwait(false);
        });
        await task.ConfigureAwait(false);
    }

    private void BuildFieldCollection()
    {
        var fields = new cFields();
        // Copies every field whose key does not contain "PDF_". The match is ordinal, so
        // "PDF_Invoice" and "XPDF_A" are skipped while "pdf_x" is kept.
        foreach (var x in GenObject.Fields)
            if (x.Key.IndexOf("PDF_", StringComparison.Ordinal) < 0)
                fields.Add(x.Key, new cField(x.Key, (object)x.Value));
    }

    /// <summary>
    /// Handler wird aufgerufen wenn das Detailview sich verändert hat.
    /// </summary>
    /// <param name="fieldName"></param>
    /// <param name="value"></param>
    private async Task UpdateFieldValueAsync(string fieldName, object value)
    {
        try
        {
            // Sends the field name, this view's Type and the new value as a request. The callback
            // runs PropertyChangedEventFunc on currentContent first and ProcessingInstructions
            // after it.
            await cTypes.RequestForResponse(this, new Velrinex.Client.Windows.Helpers.TypesSubscribeParameter()
            {
                FieldName = fieldName,
                Type = this.Type,
                Value = value
            }, async () =>
            {
                await PropertyChangedEventFunc(currentContent, fieldName, value);
                await ProcessingInstructions();
            });
        }
        catch (Exception ex)
        {
            // Any failure is logged with its fixed code and swallowed, so callers never see an
            // exception from this method.
            this.LogException(ex, "47966");
        }
    }

    /// <summary>
    /// Fills a cField with values out of the internal field dictionary.
    /// </summary>
    /// <param name="field">Field for wit value should be asked.</param>
    private async Task ApplyFieldAsync(cField field)
    {
        // AddField runs on a thread-pool thread through Task.Run, not on the calling thread.
        await Task.Run(() =>
 {
     this.AddField(field);
 });
    }

    /// <summary>
    /// Diese Funktion ruft die entsprechende Funktion innerhalb der MeasurementsApplication auf.
    /// </summary>
    private async void SelectionDetailViewSelectionChanged(SettingObjectModel setting)
    {
        // Sends SelectObjectByType with the key field's unique value and the ribbon determinator
        // from the setting's tag. setting.Tag is expected to be a TagObjectModel.
        await MessageCommand.Create(MessageCommands.SelectObjectByType, this.cKeyField.UniqueValue, (setting.Tag as TagObjectModel).DevExpressRibbonDeterminator).RunAsync<string>(null).ConfigureAwait(false);
    }

    private void UpdateToolbarPlacement(DependencyPropertyChangedEventArgs arg)
    {
        // Only acts when the old property value was true. The four font and colour buttons then
        // get their icons from the Canvas resources of GridMainNew.
        if ((bool)arg.OldValue)
        {
            QueryCommands.SetValue(this, bGrowFont, (GridMainNew.Resources["ctlGrowFont"] as Canvas));
            QueryCommands.SetValue(this, bReduceFont, (GridMainNew.Resources["ctlReduceFont"] as Canvas));
            QueryCommands.SetValue(this, bFontColor, (GridMainNew.Resources["ctlFontColor"] as Canvas));
            QueryCommands.SetValue(this, bFillColor, (GridMainNew.Resources["ctlFillColor"] as Canvas));
        }
    }


        private async Task BindElementAsync(IJsonElement definition, cChildDatabaseObject cdo)
        {
            // Binding happens only while currentField is null, so later calls keep the first
            // field. Extensions are generated from the container's data row before detailView is
            // initialized and named after the field.
            if (currentField == null)
            {
                currentField = definition.CreateVelrinexControlField(cdo, this.FindParent<IDetailViewControl>());

                await GenerateExtensions(currentField, container.DataRow, cdo);                

                detailView.InitializeControl(currentField);

                detailView.Name = currentField.Name;
            }
        }

        private void LoadVisibleButtons(string settingsJson)
        {
            // recentKeys is cleared first, so it holds only the fields made visible by this
            // settings text. The method returns early when there is no "Controls" entry or it has
            // no elements.
            recentKeys.Clear();
            var settings = new Velrinex.Client.Common.Json.JsonElement(settingsJson);
            if (!settings.Values.ContainsKey("Controls"))
                return;
            var ret = settings.Values["Controls"].Elements;
            if (ret == null)
                return;
            if (ret.Any())
            {
                string fieldName = string.Empty;
                var converter = new DevExpress.Xpf.Core.BoolToVisibilityConverter();
                foreach (var item in ret)
                {
                    // Elements are read in order. A DBColumnName element sets the field that later
                    // Visibility elements apply to, and elements with any other name are ignored.
                    // For example, DBColumnName "Price" followed by Visibility true adds "Price"
                    // to recentKeys.
                    if (item.Name == "DBColumnName")
                    {
                        fieldName = item.AsString();
                        continue;
                    }

                    if (item.Name != "Visibility")
                        continue;

                    // The value is converted with the DevExpress bool-to-visibility converter
                    // before the field name is checked. A Visibility element that comes before any
                    // DBColumnName is skipped.
                    var visible = (Visibility)converter.Convert(item.Value, typeof(Visibility), null, null);
                    if (string.IsNullOrEmpty(fieldName))
                        continue;

                    if (visible == Visibility.Visible)
                        recentKeys.Add(fieldName);

                    // Only user controls that implement IVelrinexControl with a matching ControlID
                    // are affected; fields with no such control still count toward recentKeys.
                    var usc = this.FindVisualChildren<UserControl>().FirstOrDefault(x => x is IVelrinexControl control && control.ControlID == fieldName);
                    if (usc == null)
                        continue;

                    // A null value stores Visible as null on the entry, whether a new entry is
                    // added or an existing one is updated.
                    if (item.Value == null)
                    {
                        if (!Entries.Any(x => x.Button is IVelrinexControl control && control.ControlID == fieldName))
                        {
                            Entries.Add(new DesktopExtensionItem { Button = usc, Visible = null });
                        }
                        else
                        {
                            Entries.First(x => x.Button is IVelrinexControl control && control.ControlID == fieldName).Visible = null;
                        }
                    }
                    else if (!Entries.Any(x => x.Button is IVelrinexControl control && control.ControlID == fieldName))
                    {
                        // A new entry only records the visible state. The control's own Visibility
                        // is changed only when an entry for that ControlID already exists.
                        Entries.Add(new DesktopExtensionItem { Button = usc, Visible = visible == Visibility.Visible });
                    }
                    else
                    {
                        var entry = Entries.First(x => x.Button is IVelrinexControl control && control.ControlID == fieldName);
                        usc.Visibility = visible;
                        entry.Visible = visible == Visibility.Visible;
                    }
                }
            }
        }
        public async Task LoadLuaExtensionsAsync(bool notActive = false)
        {

            // Nothing happens when there is no current business object.
            if (CurrentBusinessObj == null)
                return;

            var setting = LuaExtensionController.GenerateUserExtension(CurrentBusinessObj, CurrentBusinessObj.DataRow, CreateDetailView(CurrentAppBusinessObject, null, CurrentBusinessObj));

            // Off the UI thread, IsActive is read and the synchronization context is set inside a
            // dispatcher call. On it, IsActive is copied directly. Passing notActive as true
            // leaves setting.IsActive as generated.
            if (!Dispatcher.CheckAccess())
                await Dispatcher.BeginInvoke(() =>
                {
                    if (!notActive)
                        setting.IsActive = this.IsActive;
                   System.Threading.SynchronizationContext.SetSynchronizationContext(System.Windows.Threading.DispatcherSynchronizationContext.Current);
                });
            else
            {
                if (!notActive)
                    setting.IsActive = this.IsActive;
              
            }


            // When no extension is named DataLayer.CalculatedBalance and the row's NetAmount
            // column holds a decimal equal to zero, the layout is updated on the UI thread. A null
            // or non-decimal value skips the update.
            if (setting.Extensions.FirstOrDefault(x=> x.LuaExtensionName == "DataLayer.CalculatedBalance") == null)
            {
                var dt = CurrentBusinessObj.DataTable;
                var co = dt.FindColumn("NetAmount");
                if (co != null && CurrentBusinessObj.DataRow[co] is decimal)
                {
                    if ((decimal)CurrentBusinessObj.DataRow[co] == (decimal)0)
                    {
                        if (Dispatcher.CheckAccess())
                        {
                            UpdateLayout();
                        }
                        else
                        {
                                // This dispatcher call is not awaited, so the method can finish
                                // before UpdateLayout runs.
                                Dispatcher.BeginInvoke(() =>
                            {
                                UpdateLayout();
                            });
                        }
                    }
                }
            }
        }

    private async Task<bool> CanCloseAsync()
    {
      // Shows the current selected item's image text and JSON, replaces both with fixed values,
      // and shows the new ones. The method always returns false.
      MessageBoxHandler.ShowMessage(base.Window, "hier das alte Bild " + GlobalDataInstance.Instance.CurrentSelectedListResultItemBinding.ImageSmallBase64);
      MessageBoxHandler.ShowMessage(base.Window, "noch unverändertes JSON: \n" + GlobalDataInstance.Instance.CurrentSelectedListResultItemBinding.DataItemObject.GetObject().ToString());
      GlobalDataInstance.Instance.CurrentSelectedListResultItemBinding.ImageSmallBase64 = "#ffeeaa";
      GlobalDataInstance.Instance.CurrentSelectedListResultItemBinding.DataItemObject = HelperStatics.StringToJson("{\"key\": \"value\"}");
      MessageBoxHandler.ShowMessage(base.Window, "neues JSON: \n" + GlobalDataInstance.Instance.CurrentSelectedListResultItemBinding.DataItemObject.GetObject().ToString());
      MessageBoxHandler.ShowMessage(base.Window, "neues Bild " + GlobalDataInstance.Instance.CurrentSelectedListResultItemBinding.ImageSmallBase64);
      var result = false;
      return result;
    }


    async void DetailView_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Plugins see the key first through the before-key event, but only when it is still
            // unhandled. Their Handled flag is copied onto e, which then stops all built-in
            // shortcuts below.
            EventBeforeKeyDown eventBeforeKeyDown = new EventBeforeKeyDown(this, e);
            if (e.Handled == false)
            {
                await this.LinkedToComponent.Plugins.RaiseKeyEventAsync(this, eventBeforeKeyDown, BeforeKeyDownActionName);
                e.Handled = eventBeforeKeyDown.Handled;
            }

            if (e.Handled == false)
            {
                bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
                bool alt = (Keyboard.Modifiers & ModifierKeys.Alt) != 0;
                bool control = (Keyboard.Modifiers & ModifierKeys.Control) != 0;

                if (shift && alt && control)
                {
                    Key key = e.Key;
                    if (key == Key.D)
                    {
                        // InvokeAsync returns an operation that wraps the task. The first await
                        // yields that task and the second waits for the view update itself to
                        // finish.
                        await await this.Dispatcher.InvokeAsync(() => this.UpdateViewAsync());
                        e.Handled = true;
                    }
                    else if (key == Key.S)
                    {
                        await await this.Dispatcher.InvokeAsync(() => this.InitializeAsync2());
                        e.Handled = true;
                    }
                }

                // These design-mode shortcuts only test that Control is among the modifiers, so
                // they also fire when other modifiers are held down.
                if (control && e.Key == Key.V && this.DesignMode)
                {
                    await await this.Dispatcher.InvokeAsync(() => this.SaveChangesAsync());
                    e.Handled = true;
                }

                if (control && e.Key == Key.L && this.DesignMode)
                {
                    this.LockSelectedControls();
                    e.Handled = true;
                }

                if (control && e.Key == Key.C && this.DesignMode)
                {
                    this.CopySelectedControls();
                    e.Handled = true;
                }

                if (control && e.Key == Key.S && this.DesignMode)
                {
                    this.SaveDesign(this.SelectedDesignName);
                    e.Handled = true;
                }

                if (e.Handled == false)
                {
                    // Modifiers are compared for equality here, so Ctrl+PageUp and Ctrl+PageDown
                    // move the record only when Control alone is held. PageDown passes true to
                    // move forward.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        // This is null when focus is not on a VelrinexControlField, and
                        // MoveRecordAsync receives it as is.
                        VelrinexControlField? controlField = FocusManager.GetFocusedElement(this) as VelrinexControlField;
                        Key key = e.Key;
                        if (key == Key.PageUp)
                        {
                            await this.MoveRecordAsync(false, e, controlField);
                        }
                        else if (key == Key.PageDown)
                        {
                            await this.MoveRecordAsync(true, e, controlField);
                        }
                    }
                    else if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        Key key = e.Key;
                        // Escape closes an open editor before cancelling the edit, and passes the
                        // design-mode flag through to CancelEditAsync.
                        if (key == Key.Escape)
                        {
                            if (this.EditorHost != null)
                            {
                                this.EditorHost.CloseEditor(true);
                            }
                            await this.CancelEditAsync(this.DesignMode);
                            e.Handled = true;
                        }
                        else if (key == Key.PageUp)
                        {
                            // PageUp and PageDown without modifiers scroll five lines each, but
                            // only while focus is on a control field. Other focus targets leave
                            // the key unhandled.
                            if (FocusManager.GetFocusedElement(this) is VelrinexControlField)
                            {
                                for (int j = 0; j < 5; j++)
                                {
                                    this.ScrollLineUp();
                                }
                                e.Handled = true;
                            }
                        }
                        else if (key == Key.PageDown)
                        {
                            if (FocusManager.GetFocusedElement(this) is VelrinexControlField)
                            {
                                for (int k = 0; k < 5; k++)
                                {
                                    this.ScrollLineDown();
                                }
                                e.Handled = true;
                            }
                        }
                        else if (key == Key.Delete)
                        {
                            // In customization mode, Delete removes the selected controls. With
                            // nothing selected the method returns at once, so the after-key plugin
                            // event is not raised for that key.
                            if (this.layoutControl.IsCustomization)
                            {
                                if (this.layoutControl.HasSelectedItems())
                                {
                                    this.DeleteSelectedControls();
                                    e.Handled = true;
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                if (e.Handled == false)
                {
                    // When a tab header has focus, Enter and Down move to the next control and Up
                    // or Shift+Enter move back. Insert refreshes DetailGrid when one exists.
                    if (Keyboard.FocusedElement is DXTabItem)
                    {
                        if (Keyboard.Modifiers == ModifierKeys.None)
                        {
                            Key key = e.Key;
                            if (key == Key.Enter || key == Key.Down)
                            {
                                this.FocusNextControl(false);
                                e.Handled = true;
                            }
                            else if (key == Key.Up)
                            {
                                this.FocusPreviousControl();
                                e.Handled = true;
                            }
                            else if (key == Key.Insert)
                            {
                                var grid = this.DetailGrid;
                                if (grid != null)
                                {
                                    await await this.Dispatcher.InvokeAsync(() => grid.RefreshDataAsync());
                                    e.Handled = true;
                                }
                            }
                        }
                        else if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Enter)
                        {
                            this.FocusPreviousControl();
                            e.Handled = true;
                        }
                    }
                    else if (Keyboard.FocusedElement is Button)
                    {
                        if (Keyboard.Modifiers == ModifierKeys.None)
                        {
                            Key key = e.Key;
                            if (key == Key.Tab || key == Key.Down)
                            {
                                this.FocusNextControl(false);
                                e.Handled = true;
                            }
                            else if (key == Key.Up)
                            {
                                this.FocusPreviousControl();
                                e.Handled = true;
                            }
                        }
                        else if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Tab)
                        {
                            this.FocusPreviousControl();
                            e.Handled = true;
                        }
                    }
                }
            }

            // The after-key plugin event is raised only for keys that no step above handled.
            if (e.Handled == false)
            {
                EventAfterKeyDown eventAfterKeyDown = new EventAfterKeyDown(this, e);
                await this.LinkedToComponent.Plugins.RaiseKeyEventAsync(this, eventAfterKeyDown, AfterKeyDownActionName);
            }
        }
        catch (Exception ex)
        {
            // Every exception, including those from plugins and async shortcut work, is shown as
            // an error instead of escaping the async void handler.
            Velrinex.Client.Windows.Basics.ClientMethods.ShowException(this, ex, null, true, global::Common.Logging.LogLevel.Error, "Problem mit den Delegates");
        }
    }

        public async Task<VelrinexControlField> CreateFieldControl(cField field)
        {
            // The control name comes from GetNewFieldControlName, and the object view is created
            // for the field's related type with this view's parent object and condition.
            string fieldControlName = GetNewFieldControlName(field);
            VelrinexObjectView objectView = (VelrinexObjectView)CreateObjectView(field.RelatedTypeOfThisField.Value);
            objectView.ParentDbObject = ParentDbObject;
            objectView.ParentFieldCondition = ParentFieldCondition;
            // The style name is passed on only when set, so an empty value keeps the object view's
            // own style.
            if (!string.IsNullOrEmpty(ObjectViewStyleName))
            {
                objectView.ObjectViewStyleName = ObjectViewStyleName;
            }

            objectView.AllowLike = AllowLike;
            objectView.SetShrinkWithShell(new GroupingParameter()
            {
                PropertyName = nameof(cAssociation.ChildStyle),
                Value = EnumAssociationChildStyle.Plus
            }, false);
            objectView.ToolBarMode = ToolBarMode.OneTableOneForm;

            VelrinexControlField fieldContainer = new VelrinexControlField(field.Name, fieldControlName);
            fieldContainer.Content2 = objectView;
            fieldContainer.ObjectView = objectView;
            // Extension support is attached before the XAML-defined database requests run. Field
            // is assigned only after those requests finish.
            AddExtensionSupportTo(fieldContainer);
            await objectView.ExecuteDatabaseRequestsDefinedInXaml();
            fieldContainer.Field = field;

            // Fields listed in FieldsWithLabel have their caption label hidden and cleared.
            if (this.FieldsWithLabel.Contains(field.Name))
            {
                fieldContainer.ShowCaptionLabel = false;
                fieldContainer.Caption = null;
            }

            Client.Windows.Helpers.LayoutControlHelpers.Add(fieldContainer, fieldContainer.ContentPanel);

            return fieldContainer;
        }


        /// <summary>
        /// Defaults the save default design setting.
        /// </summary>
        /// <param name="useCurrentSettings">if set to <c>true</c> [use current settings].</param>
        /// <param name="useLastSavedDesign">if set to <c>true</c> [use last saved design].</param>
        public void SaveDefaultDesignSetting(bool useCurrentSettings = false, bool useLastSavedDesign = false)
        {
            // The design text starts as caption. lastSavedDesign wins when requested and
            // non-empty, otherwise the live layout XML is used unless useCurrentSettings is set.
            // With both flags false, the current layout is written and also becomes the new
            // caption.
            string designXml = this.caption;
            if (useLastSavedDesign && this.lastSavedDesign != string.Empty)
            {
                designXml = this.lastSavedDesign;
            }
            else if (!useCurrentSettings)
            {
                designXml = this.GetLayoutAsXML(true, true);
            }

            // The design is written with the default design category and setting ids from
            // GetProperties, followed by the tool buttons of the design ribbon.
            WriteDefaultDesignToCas(this.GetProperties().DefaultDesignCategoryCaId, this.GetProperties().DefaultDesignSettingCaId, true, true, GeneralConstants.HH(), designXml, string.Empty);

            if (!useCurrentSettings)
            {
                this.caption = designXml;
            }

            this.DesignRibbon.SaveToolButtons(this.DesignRibbon.ViewModel.ToolButtons.ToList<ToolButtonViewModel>());
        }


        /// <summary>
        /// The last breadcrumb tag is removed, relabelled with the current label text and added
        /// again at the end. Without a last tag nothing changes.
        /// </summary>
        private void UpdateBreadCrumb()
        {
            string LabelName = BreadCrumb.LabelText;

            TagViewModel tag = BreadCrumb.BreadCrumb.LastTag;

            if (tag != null)
            {
                BreadCrumb.BreadCrumb.Items.Remove(tag);

                tag.Content = LabelName;

                BreadCrumb.BreadCrumb.Items.Add(tag);
            }
        }

    public async Task RefreshDataAfterSetFieldValue()
    {
        // Only runs when the current content is a control field. Every relation returned for its
        // member key is refreshed in turn, and ConcurrentBag gives no fixed order for them.
        if (currentContent is not VelrinexControlField mcf) return;
        ConcurrentBag<RefreshParentConfiguration> config = new(await cDatabase.GetCurrentRelationsForAutoRefresh(mcf.MemberStorageForControl.Key).ConfigureAwait(false));
        foreach (var i in config)
            await RefreshAfterValueChanging($"Updating {i} due to changing {mcf.MemberStorageForControl.Key}.", i).ConfigureAwait(false);
    }


	/// <summary>
	/// When b is true the PNofifyOnChangeds entries are applied, and when it is false the
	/// PSetProperties entries are. Each entry goes through SetProperty in list order.
	/// </summary>
	private void DisableAllControlFields(VelrinexControlField a, bool b)
	{
		if (b)
		{
			foreach (VelrinexControlField.CSetProperty pNofifyOnChanged in a.PNofifyOnChangeds)
			{
				a.SetProperty(pNofifyOnChanged);
			}
		}
		else
		{
			foreach (VelrinexControlField.CSetProperty item in a.PSetProperties)
			{
				a.SetProperty(item);
			}
		}
	}

	private async Task RefreshEditInternal()
	{
		// The edit is rerun with its edit flag kept, and the user settings for ActiveGUID are
		// applied afterwards so that they override the rebuilt state.
		await EditInternal(myControl, removeEditFlag: false);
		await ApplyUserSettings(ActiveGUID, LoadUserSettings(), myControl);
	}


        private async Task LoadAndAddPage(object sender)
        {
            // sender has to be a ListBox whose selected item is a KeyValuePair holding a child
            // database object. The page is marked as loaded before it is added and the page list
            // is refreshed.
            KeyValuePair<string, object> page = (KeyValuePair<string, object>)((ListBox)sender).SelectedItem;

            var control = this.PreLoadFolder((cChildDatabaseObject)page.Value);

            await this.SetIsLoaded((Control)control, true);

            this.AddPage((UIElement)control);
            this.UpdatePages();
        }

    private Tuple<bool, string> ShowTextInputDialog()
    {
        var input = new WindowTextInput(string.Empty, Texts.GetText(EnumTexts.ActionPasswordInput), string.Empty, Visibility.Collapsed, null, false);
        input.Title = Texts.GetText(EnumTexts.ActionPasswordInputTitle);

        // Empty input fails validation and shows the empty-input message. Confirming returns true
        // with the text, and any other outcome returns false with an empty string.
        input.ValidationCriteria = text => text.Length > 0;
        input.ValidationFailed = () => input.InfoMessage(Texts.GetText(EnumTexts.InputEmpty));

        if (input.ShowDialog() == true)
            return new Tuple<bool, string>(true, input.InputText);

        return new Tuple<bool, string>(false, string.Empty);
    }

        public void SetSelectedControls(VelrinexDetailViewEx edv,
            DevExpress.Xpf.LayoutControl.LayoutControl lcDetail)
        {
            // Clears first so the collection mirrors only the current selection. A missing
            // controller or selection leaves it empty.
            Clear();

            var controller =
                lcDetail
                    .Controller;

            var selectedElements =
                controller?
                    .CustomizationController?
                    .SelectedElements;

            if (selectedElements == null)
            {
                return;
            }

            // Only VelrinexControlField elements are taken. Each one is marked as selected in edv
            // and then added here.
            foreach (var i in
                     lcDetail.Controller.CustomizationController.SelectedElements
                    .OfType<VelrinexControlField>())
            {
                edv.SetControlSelected(i);
                Add(i);
            }
        }


    /// <summary>
    /// The switch runs synchronously inside this async method. Exceptions are logged with their
    /// message only and are not rethrown.
    /// </summary>
    private async Task SwitchControlHashcodeAsync(VelrinexControlField controlField)
    {
        try
        {
            Switch_ControlHashcode_on_ControlField(controlField);
        }
        catch (Exception exception)
        {
            Log.ExceptionF(this, Log.CallerInfo(), exception.Message);
        }
    }


        private void ConfigureFormDesigner(FrameworkElement uiElement)
        {
            var iFormBase = uiElement as IFormDesignerControl;
            // Only form-designer controls with no designer properties get the single default
            // property, so repeated calls change nothing after the first.
            if (iFormBase != null && iFormBase.DesignerProperties.Count == 0)
            {
                iFormBase.DesignerProperties.Add(new FormDesignerControlProperty("DesignerProperty", "DesignerValue"));
                iFormBase.ApplyDesignerProperties();
            }
        }


        public async Task ValidateActiveControl()
        {
            MainView.Validate();
            // When ActivePageContainer is null the lifted comparison with 0 is false, so only an
            // existing container with no result rows activates its active row.
            if (GoBackJumpToTheRow && ActivePageContainer?.TotalResultRowCount <= 0)
            {
                ActivePageContainer.ActiveRowObject?.Activate();
            }
        }


    private void SelectionBoxButton_Click(object sender, RoutedEventArgs e)
    {
        // wenn zufällig das kleine Icon für "Liste ohne Spalten" im Filter bestätigt (=Enter) wird
        // kommt hierher ein Objekt vom Type VelrinexControlField vorbei.
        // dies ist hier NICHT gewünscht!
        // daher der filter auf SelectionBoxAdorner
        if (sender is not SelectionBoxAdorner selectionBoxAdorner)
            return;

        // Suche den Button im Ausgangscontrol
        var button = (System.Windows.Controls.Button)e.OriginalSource;
        // OriginalSource is taken as the button that was clicked, and its Tag selects the action
        // in the adorner's selection box.
        this.ClickButton(selectionBoxAdorner.SelectionBox, button.Tag, false);
    }

        private void AddToolButton(string contextMenuActionUserHtmlPage, string header, FrameworkElement appendToControl)
        {
            var html = contextMenuActionUserHtmlPage;

            // The button shows the header as access text, while its tooltip and HelpText carry the
            // html page text. Its context menu has a single item labelled "action: " plus the
            // header, which shares that tooltip.
            ContextMenu menu = new ContextMenu();
            var menuItem = new MenuItem();
            menuItem.Header = "action: " + header;

            var menubutton = new VelrinexButton();
            menubutton.Margin = new Thickness(2);
            menubutton.Foreground = (Brush)new BrushConverter().ConvertFromString("#000000");
            menubutton.HelpText = html;
            AccessText textBlock = new AccessText();
            textBlock.Text = header;
            menubutton.Content = textBlock;

            menubutton.ToolTip = contextMenuActionUserHtmlPage;
            menubutton.Width = 30;
            menubutton.MaxWidth = 130;
            menubutton.Padding = new Thickness(0);

            // The button is added to StackPanelButtons. Button_Click and OnMenuItemClicked handle
            // the button click and the menu click separately.
            menubutton.Click += Button_Click;
            StackPanelButtons.Children.Add(menubutton);

            menuItem.ToolTip = menubutton.ToolTip;
            menuItem.Click += new RoutedEventHandler(OnMenuItemClicked);
            menu.Items.Add(menuItem);
            menubutton.ContextMenu = menu;
        }


        private void ImportFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = openFileDialog.DefaultExt = "Bitte Datei wählen";
            openFileDialog.Filter = Properties.Resources.FileFilter;
            // The chosen file is inserted through the FileOk handler, which is async void and runs
            // while the dialog is closing.
            openFileDialog.FileOk += InsertFileDlg_FileOk;
            openFileDialog.ShowDialog();
        }

        private async void InsertFileDlg_FileOk(object sender, CancelEventArgs e)
        {
            string fileName = (sender as OpenFileDialog).FileName;
            await InsertFileIntoTextentry(fileName);
        }

        private void ExportFile()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = Properties.Resources.SaveFileTitle;
            // The suggested file name is the export directory combined with the object name, with
            // the dialog prompt text appended.
            saveFileDialog.FileName = Path.Combine(ExportDirectory, ConnectorDataTable.ObjectName) + "Bitte Datei wählen";
            saveFileDialog.DefaultExt = "Bitte Datei wählen";
            saveFileDialog.Filter = Properties.Resources.FileFilter;
            saveFileDialog.FileOk += SaveFileDlg_FileOk;
            saveFileDialog.ShowDialog();
        }

        private void SaveFileDlg_FileOk(object sender, CancelEventArgs e)
        {
            try
            {
                string fileName = (sender as SaveFileDialog)?.FileName;
                // A missing or empty file name writes nothing. Otherwise the text entry is written
                // with a StreamWriter, which defaults to UTF-8.
                if (fileName != null && fileName.Length > 0)
                {
                    var textStream = GetTextEntryAsText(false, true);
                    StreamWriter fs = new StreamWriter(fileName);
                    fs.Write(textStream);
                    fs.Close();
                }
            }
            catch (Exception exc)
            {
                // Write failures are logged and shown in a message box. They are not rethrown, so
                // the dialog still closes.
                UIHelper.HandleException(this, exc, "Textdatei konnte NICHT gespeichert werden!");
                VelrinexMessageBox.Show(Properties.Resources.ErrorWhenSaving + exc.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
        }


        // moved unchanged from VelrinexDetailView.xaml.Init.cs: written against the other version
        // (GetSettingsAsJson, LayoutWriteType, FormDesignerSaving, DetailGridSettingObjectManager stand nowhere);
        // nothing of the needed pieces calls them
        /// <summary>
        /// Liefert aktuelle Setting zurück.
        /// </summary>
        [Obsolete("This function is not used anywhere and it might be removed in a later version.")]
        public string GetCurrentSetting(bool saveButtons)
        {
            // Returns the same design-mode settings JSON that SetCurrentSetting stores in caption.
            return GetSettingsAsJson(saveButtons, false, LayoutWriteType.DesignModeSave);

        }

        public void SetCurrentSetting(bool setButtons)
        {
            // caption is the starting design text that SaveDefaultDesignSetting falls back to.
            caption = GetSettingsAsJson(setButtons, false, LayoutWriteType.DesignModeSave);
        }

        public async Task<bool> SaveDesign(string name, bool saveButtons, bool requestSaveFromDetailGrid = false)
        {
            // Controls are cleared and the base Lua script is loaded before the save handler runs.
            // FormDesignerSaving is invoked on a thread-pool task and awaited.
            ClearControls();
            await LoadLua("VelrinexDetailView");

            if (FormDesignerSaving != null)
            {
                await Task.Factory.StartNew(() => FormDesignerSaving((LayoutControl)GetContainer(), GetCurrentFormID(), name));
            }

            this.layoutControl.RunConditionalFormattingRulesForForms();

            // Conditional formatting rules run first, so the saved JSON reflects their results.
            bool saveOk = layoutControl.SaveInDataBase(GetSettingsAsJson(saveButtons, false, LayoutWriteType.DesignModeSave));

            string realObjectName = null;
            // realObjectName is filled only when requestSaveFromDetailGrid is true. Otherwise, or
            // when the lookup returns nothing, the detail object name falls back to the type's
            // full name unless the server version is 2.
            if ((requestSaveFromDetailGrid && DetailGridSettingObjectManager.GetObjectModelByIdForDetailGrids(this, GetCurrentFormID(), out realObjectName) == null) || name == null)
            {
                string detailObjectName = SimpleVelrinexRESTWrapper.Instance().VelrinexVersion == 2 ? GetCurrentFormID() : (string.IsNullOrEmpty(realObjectName) ? this.GetType().FullName : realObjectName);

                var detailObject = GridSettingObjectManager.GetObjectModelByDetailObjectName(this, detailObjectName, false);

                string jsonDetailGrid;
                if (detailObject is null)
                {
                    // Without a stored detail object, default JSON is built from the part of the
                    // layout Tag after its first '='. For example, Tag "Form=Orders" gives
                    // "Orders".
                    jsonDetailGrid = GridSettingObjectManager.GetDefaultSettingAsJSON(detailObjectName, name,
                        (int)ObjectType.DetailView, layoutControl.Tag.ToString().Split('=')[1], GetSettingAsJSON(saveButtons), true);
                }
                else
                {
                    jsonDetailGrid = detailObject.SettingObject.ToString();
                }

                // A parsed setting whose Result is "false" ends the save with false before the
                // layout is reinitialized, even though the layout has already been written.
                if (jsonDetailGrid != "false" && !string.IsNullOrEmpty(jsonDetailGrid) &&
                    Newtonsoft.Json.Linq.JObject.Parse(jsonDetailGrid)["Result"].ToString() == "false")
                    return false;
            }

            if (saveOk)
            {
                // After a successful save the layout is reinitialized. The base and form-specific
                // Lua scripts are reloaded only when a save handler is attached.
                InitializeLayoutControl();
                if (FormDesignerSaving != null)
                {
                    await LoadLua("VelrinexDetailView");
                    await LoadLua($"VelrinexDetailView_{GetCurrentFormID()}");
                }


                // The name "Username" is left out of the log text. Any other name is shown in
                // quotes.
                ProgramInformation.Instance.LogHint($"Layout für Detailview '{layoutControl.Tag}' {(name != "Username" ? $"als '{name}'" : "")} gespeichert.", MessageType.Normal, this);

                return saveOk;
            }
            ProgramInformation.Instance.LogHint($"Layout für Detailview {layoutControl.Tag} konnte nicht geladen werden!", MessageType.Error, this);
            return saveOk;
        }


        private Velrinex.Client.Common.Models.Grid.DetailGridSettingObjectModel CheckForCompareExtObjectModelAndDetailGridSettingObjectModelByRealName(string realName, string nameWithExt)
        {
            // A model is returned only when one is found and it has a non-empty
            // AdditionalObjectName or RealObjectName. Otherwise the result is null.
            var realObj = DetailGridSettingObjectManager.GetObjectModelByRealName(this, realName, nameWithExt);
            if (realObj == null)
                return null;

            if (string.IsNullOrEmpty(realObj.AdditionalObjectName) && string.IsNullOrEmpty(realObj.RealObjectName))
                return null;

            return realObj;
        }
    }
}
