/*
 * Carries out the document commands of the desktop window: opening, saving copies, checking out
 * and in, cancelling edits and listing versions of the records the user has selected. Each command
 * reads the selection from the window passed to the constructor, either from a grid inside the
 * main detail view or from the window's own selection. It then hands the work to connector and
 * document-manager calls. The command entry points are declared as partial methods and implemented
 * further down, mostly by forwarding to methods of other parts of this class, while two start
 * state machine structs through an AsyncTaskMethodBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;

namespace DataLoading
{
    internal partial class DataLoader
    {
        /// <summary>
        /// Window whose selection, active views and connector the commands here read; set once in
        /// the constructor and never replaced.
        /// </summary>
        private readonly VelrinexDesktop mainWindow;

        /// <summary>
        /// Read from the window on each access and not cached, so each call uses whatever connector
        /// the window holds at that moment.
        /// </summary>
        private IServerConnector Connector
        {
            get { return this.mainWindow.Connector; }
        }

        public DataLoader(VelrinexDesktop desktop)
        {
            this.mainWindow = desktop;
        }

        #region OpenDocument

        public partial Task<String> OpenDocument(bool openReadonly, String objectName, String guid);

        public partial Task<String> OpenDocument(DocumentManagement.OpenDocumentDownloadType downloadType, Boolean forceExternalProcess = false, String objName = "", String guid = "");

        private partial Task<string> OpenObjectDocument(string objectName = "", string guid = "");

        private partial Task<ServerConnectorDataTable> LoadDocumentTable(string documentGUID, string objName = "");

        #endregion

        #region SaveAsDocument

        public partial Task SaveAsDocument();

        private partial Task SaveAsToFolder(List<string> guids);

        private partial Task SaveAsIndividual(List<string> guids);

        #endregion

        internal partial Task CheckOutDocument();

        internal partial Task CheckInDocument();

        internal partial Task CancelDocumentEdit();

        internal partial Task ShowDocumentHistory();

        /// <summary>
        /// Prefers the selection of a grid shown inside the main detail view. Only when there is no
        /// such grid, or the grid returns null, does it fall back to the window's selection with
        /// detail. An empty list from the grid is returned as is, without the fallback, and the
        /// result can still be null.
        /// </summary>
        private List<string> FindGridGuids()
        {
            List<string> guids = null;

            var detailView = this.mainWindow.MainContent as VelrinexDetailViewEx;
            // A detail view whose content is not a VelrinexGrid is treated the same as no detail
            // view.
            var grid = (detailView == null ? null : detailView.Content) as VelrinexGrid;

            if (grid != null)
            {
                guids = grid.GetSelectedGUIDS();
            }

            if (guids == null)
            {
                guids = this.mainWindow.GetSelectedGUIDSWithDetail();
            }

            return guids;
        }

        /// <summary>
        /// Shows a single-folder picker that starts in the user's Documents folder and accepts only
        /// existing paths. It returns the chosen folder, or null when the dialog is closed without
        /// OK.
        /// </summary>
        private static string PickSaveFolder()
        {
            var dlg = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog();
            dlg.DefaultDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            dlg.IsFolderPicker = true;
            dlg.EnsurePathExists = true;
            dlg.Multiselect = false;

            if (dlg.ShowDialog() == CommonFileDialogResult.Ok)
            {
                return dlg.FileName;
            }

            return null;
        }

        private static bool IsDocumentObjectName(string objectName)
        {
            return objectName == "" || objectName == "" || objectName == "";
        }

        private static string GetFieldCaption(ServerConnectorDataTable record)
        {
            return ((SafeDictionary<string, cField>)record.Fields)[""].Caption;
        }

        /// <summary>
        /// Adjusts the caller's guid and object name from the window state. With an active detail
        /// view whose object type matches the name compared here (ignoring case), the first
        /// selected grid row becomes the guid if any row is selected, and the object name is
        /// cleared. With no detail view but an active grid whose object name matches, only the
        /// object name is cleared. Otherwise both values stay as passed.
        /// </summary>
        private void ResolveDocumentNames(ref string documentGuid, ref string objectName)
        {
            if (this.mainWindow.ActiveDetailViewEx != null)
            {
                if (string.Equals(this.Connector.GetObjectType(this.mainWindow.GetActiveObjectName()), "", StringComparison.OrdinalIgnoreCase))
                {
                    List<string> guids = this.mainWindow.ActiveGrid.GetSelectedGUIDS();

                    if (guids.Count > 0)
                    {
                        documentGuid = guids[0];
                    }

                    objectName = string.Empty;
                }
            }
            else if (this.mainWindow.ActiveGrid != null)
            {
                if (string.Equals(this.mainWindow.ActiveGrid.ObjectName, "", StringComparison.OrdinalIgnoreCase))
                {
                    objectName = string.Empty;
                }
            }
        }

        #region Implementing parts

        // The bodies of OpenDocument(bool, ...) and LoadDocumentTable stand in the state machines of
        // DataLoader.OpenDocumentStateMachines.cs; these parts start them the way an async method starts its machine. The
        // other parts hand the work to the methods of the other pieces that do it under another name.

        public partial Task<String> OpenDocument(bool openReadonly, String objectName, String guid)
        {
            // Every input is set before Start because Start runs the machine's first step at once
            // on this thread, up to its first await that does not complete, so the inputs must
            // already be in place; state starts at -1.
            OpenDocumentStateMachine stateMachine = default(OpenDocumentStateMachine);
            stateMachine.builder = System.Runtime.CompilerServices.AsyncTaskMethodBuilder<string>.Create();
            stateMachine.owner = this;
            stateMachine.openReadonly = openReadonly;
            stateMachine.objectName = objectName;
            stateMachine.guid = guid;
            stateMachine.state = -1;
            stateMachine.builder.Start(ref stateMachine);
            // This task completes when the machine sets the builder's result or exception.
            return stateMachine.builder.Task;
        }

        public partial Task<String> OpenDocument(DocumentManagement.OpenDocumentDownloadType downloadType, Boolean forceExternalProcess, String objName, String guid)
        {
            // Arguments are reordered: name and guid first, then the download type and the
            // external-process flag.
            return this.OpenOrDownloadDocument(objName, guid, downloadType, forceExternalProcess);
        }

        private partial Task<string> OpenObjectDocument(string objectName, string guid)
        {
            // The object's document is opened for editing, as OpenDocument(false, ...) does.
            return this.OpenDocument(false, objectName, guid);
        }

        private partial Task<ServerConnectorDataTable> LoadDocumentTable(string documentGUID, string objName)
        {
            // Same start sequence as OpenDocument(bool, ...): inputs set before Start, then the
            // builder's task returned.
            ServerTableLoadStateMachine stateMachine = default(ServerTableLoadStateMachine);
            stateMachine.builder = System.Runtime.CompilerServices.AsyncTaskMethodBuilder<ServerConnectorDataTable>.Create();
            stateMachine.owner = this;
            stateMachine.documentGUID = documentGUID;
            stateMachine.objName = objName;
            stateMachine.state = -1;
            stateMachine.builder.Start(ref stateMachine);
            return stateMachine.builder.Task;
        }

        private partial Task SaveAsToFolder(List<string> guids)
        {
            return this.DownloadOpenDocumentsToFilesystemAsync(guids);
        }

        private partial Task SaveAsIndividual(List<string> guids)
        {
            return this.DownloadOpenDocumentsAsync(guids);
        }

        internal partial Task CancelDocumentEdit()
        {
            return this.CancelEditAsync();
        }

        public partial Task SaveAsDocument()
        {
            // One marked document is saved through the save dialog; several go into one chosen
            // folder.
            List<string> guids = this.FindGridGuids();
            // A null or empty selection finishes at once with a completed task, and no dialog is
            // shown.
            if (guids == null || guids.Count == 0)
            {
                return Task.CompletedTask;
            }

            return guids.Count > 1 ? this.SaveAsToFolder(guids) : this.SaveAsIndividual(guids);
        }

        internal partial Task CheckOutDocument()
        {
            // An empty guid and object name check out the selected record of the window's current
            // object.
            return this.CheckOutDocument(string.Empty, string.Empty);
        }

        internal partial Task CheckInDocument()
        {
            return this.CheckInDocumentAsync();
        }

        internal partial Task ShowDocumentHistory()
        {
            return this.ShowDocumentHistoryAsync();
        }

        /// <summary>
        /// Asks for a comment and checks in the selected documents of the window's current object;
        /// a closed dialog or an empty comment checks in nothing.
        /// </summary>
        private async Task CheckInDocumentAsync()
        {
            // Only the window's selection with detail is used here, not a grid inside the main
            // detail view as FindGridGuids would prefer.
            List<string> guids = this.mainWindow.GetSelectedGUIDSWithDetail();
            if (guids == null || guids.Count == 0)
            {
                return;
            }

            var textInput = new WindowTextInput(Velrinex.Client.Windows.Controls.Properties.Resources.CheckInCommentTitle, Velrinex.Client.Windows.Controls.Properties.Resources.CheckInCommentLabel, string.Empty, System.Windows.Visibility.Collapsed, null, false);
            textInput.ShowDialog();
            // DialogResult is a nullable bool, so only an explicit true passes; a comment of only
            // whitespace is rejected as well.
            if (textInput.DialogResult != true || string.IsNullOrWhiteSpace(textInput.InputText))
            {
                return;
            }

            string objectName = this.mainWindow.GetActiveObjectName();
            // Documents are checked in one after another with the same trimmed comment. Any
            // non-blank message returned for one document is shown in a message box and the loop
            // goes on, so a selection of three still tries all three.
            foreach (string guid in guids)
            {
                Tuple<bool, string> result = await Velrinex.Client.Common.Helpers.DocumentManager.CheckInDocument(objectName, guid, textInput.InputText.Trim());
                if (!string.IsNullOrWhiteSpace(result.Item2))
                {
                    Velrinex.Client.VelrinexMessageBox.Show(result.Item2, DevExpress.Xpf.Core.DialogButtons.Ok, null, System.Windows.MessageBoxImage.None, null, null, null, null, null, false);
                }
            }

            // Runs only after every check-in has been awaited: the active grid is refreshed if
            // there is one, then the whole window is reloaded.
            await (this.mainWindow.ActiveGrid?.Refresh() ?? Task.CompletedTask);
            await this.mainWindow.ReloadAsync();
        }

        /// <summary>
        /// Lists the stored versions of the selected document: the server's document table,
        /// filtered by the key of the document's checkout record.
        /// </summary>
        private async Task ShowDocumentHistoryAsync()
        {
            // Only the first selected guid is used; a null selection or an empty guid ends the
            // command here.
            string guid = this.mainWindow.GetSelectedGUIDSWithDetail()?.FirstOrDefault();
            if (string.IsNullOrEmpty(guid))
            {
                return;
            }

            ServerConnectorDataTable dataTable = await this.LoadDocumentTable(guid, this.mainWindow.GetActiveObjectName());
            // With no rows there is no record to take the key from, so nothing is shown.
            if (dataTable.RowCount <= 0)
            {
                return;
            }

            var filter = new cFilter();
            // The key field's value is converted to text for an equality comparison, and the
            // window then opens the document table limited to rows whose filter field holds that
            // text.
            filter.Comparisons.Add(new cFilterComparison(cDocumentFilterField, eFieldComparison.Equal, Convert.ToString(dataTable.Fields[cDocumentKeyField].Value)));
            await this.mainWindow.ShowDatabaseObjectAsync(cDocumentTableName, filter);
        }

        /// <summary>
        /// The record of the object shown in the active detail view holds edits that are not
        /// saved yet.
        /// </summary>
        private bool IsDocumentChanged(string objectName)
        {
            VelrinexDetailViewEx detailView = this.mainWindow.ActiveDetailViewEx;
            // All three must hold: a detail view is active, it is dirty, and the window's active
            // object name equals the given one ignoring case. With no active detail view the
            // result is false.
            return detailView != null && detailView.IsDirty
                && string.Equals(this.mainWindow.GetActiveObjectName(), objectName, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
