using System;
using System.Collections.Generic;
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
        private readonly VelrinexDesktop mainWindow;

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
        /// Returns the ids selected in the grid of the active detail view; if there is no such
        /// grid, or it returns null, falls back to the edit controls or the active selection. The
        /// result may still be null.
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
        /// Returns the chosen folder path, or null when the dialog is closed without confirming.
        /// </summary>
        private static string PickSaveFolder()
        {
            var dlg = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog();
            dlg.DefaultDirectory = (string)System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            dlg.IsFolderPicker = true;
            // Only an existing folder can be confirmed, so callers do not need to create it.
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

        private static string GetFieldCaption(cObject record)
        {
            return ((SafeDictionary<string, cField>)record.Fields)[""].Caption;
        }

        /// <summary>
        /// Both values are changed only when the active object matches the compared type; otherwise
        /// the caller's values are left as passed in.
        /// </summary>
        private void ResolveDocumentNames(ref string documentGuid, ref string objectName)
        {
            if (this.mainWindow.ActiveDetailViewEx != null)
            {
                // The type check ignores case, so any casing of the name matches.
                if (string.Equals(this.Connector.GetObjectType(this.mainWindow.GetActiveObjectName()), "", StringComparison.OrdinalIgnoreCase))
                {
                    List<string> guids = this.mainWindow.ActiveGrid.GetSelectedGUIDS();

                    // With an empty selection the incoming guid is kept, but the object name is
                    // still cleared.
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
        // DataLoader.5.cs; these parts start them the way an async method starts its machine. The
        // other parts hand the work to the methods of the other pieces that do it under another name.

        public partial Task<String> OpenDocument(bool openReadonly, String objectName, String guid)
        {
            OpenDocumentStateMachine stateMachine = default(OpenDocumentStateMachine);
            stateMachine.builder = System.Runtime.CompilerServices.AsyncTaskMethodBuilder<string>.Create();
            stateMachine.owner = this;
            stateMachine.openReadonly = openReadonly;
            stateMachine.objectName = objectName;
            stateMachine.guid = guid;
            stateMachine.state = -1;
            stateMachine.builder.Start(ref stateMachine);
            return stateMachine.builder.Task;
        }

        public partial Task<String> OpenDocument(DocumentManagement.OpenDocumentDownloadType downloadType, Boolean forceExternalProcess, String objName, String guid)
        {
            return this.OpenOrDownloadDocument(objName, guid, downloadType, forceExternalProcess);
        }

        private partial Task<string> OpenObjectDocument(string objectName, string guid)
        {
            // The object's document is opened for editing, as OpenDocument(false, ...) does.
            return this.OpenDocument(false, objectName, guid);
        }

        private partial Task<ServerConnectorDataTable> LoadDocumentTable(string documentGUID, string objName)
        {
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
            return this.DownloadOpenOpenDocumentsToFilesystemAsync(guids);
        }

        private partial Task SaveAsIndividual(List<string> guids)
        {
            return this.DownloadOpenOpenDocumentsAsync(guids);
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

        #endregion
    }
}
