/*
 * Opens or downloads documents for objects identified by GUIDs, taken either from an explicit GUID
 * or from the list FindGridGuids returns. ConfirmAndOpenMarkedDocuments asks the user what to do
 * when several GUIDs are marked, then opens the first one or each in turn through
 * OpenOrDownloadDocument. That method hands the work to DocumentManagement.OpenDocument, except in
 * clipboard mode, where the collected paths from all GUIDs end up in one file drop list.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows;
using static Velrinex.Client.Windows.Controls.DocumentManagement;

#nullable disable
namespace DataLoading
{
    internal partial class DataLoader
    {
        public async Task<string> OpenOrDownloadDocument(string objName, string guid, OpenDocumentDownloadType downloadType, bool forceExternalProcess = false)
        {
            string objectClass = null;
            // A null or empty name falls back to the active object name from the main window.
            if (objName != null && objName != "")
            {
                objectClass = objName;
            }
            else
            {
                objectClass = this.mainWindow.GetActiveObjectName();
            }

            List<string> guids = this.FindGridGuids();
            // A non-empty explicit GUID replaces the list, so list ["a","b"] with guid "c" becomes
            // ["c"]; an empty list with no GUID returns an empty string and opens nothing.
            if (guids.Count == 0 || (guid != null && guid != string.Empty))
            {
                if (string.IsNullOrEmpty(guid))
                {
                    return string.Empty;
                }
                guids = new List<string>() { guid };
            }

            if (downloadType == OpenDocumentDownloadType.DownloadAndCopyToClipboard)
            {
                // One path collection is shared by every call, and afterwards the whole collection
                // becomes the clipboard file drop list.
                StringCollection paths = new StringCollection();
                foreach (var g in guids)
                {
                    await DocumentManagement.OpenDocument(this.Connector, this.mainWindow, objectClass, g, downloadType, paths, false);
                }
                Clipboard.SetFileDropList(paths);
                return string.Empty;
            }
            else
            {
                // The other modes use only the first GUID, and only here is forceExternalProcess
                // passed on.
                return await DocumentManagement.OpenDocument(this.Connector, this.mainWindow, objectClass, guids[0], downloadType, forceExternalProcess);
            }
        }

        public async Task ConfirmAndOpenMarkedDocuments()
        {
            List<string> guids = this.FindGridGuids();
            if (guids == null || guids.Count == 0)
            {
                return;
            }

            bool onlyCurrent = true;
            if (guids.Count > 1)
            {
                // Yes opens only the first GUID, No opens all of them, and Cancel stops without
                // opening anything.
                var result = Velrinex.Client.VelrinexMessageBox.Show("Es sind mehrere Objekte markiert. Soll nur das aktuelle Objekt geöffnet werden?", DialogButtons.YesNoCancel, null, null, null, null, null);
                if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
                onlyCurrent = result == MessageBoxResult.Yes;
            }

            if (onlyCurrent)
            {
                await this.OpenCurrentDocument(guids);
            }
            else
            {
                await this.OpenAllDocuments(guids);
            }
        }

        /// <summary>
        /// Opens the document of the current (first) marked object only.
        /// </summary>
        private async Task OpenCurrentDocument(List<string> guids)
        {
            // An empty object name makes OpenOrDownloadDocument use the active object name.
            await this.OpenOrDownloadDocument(string.Empty, guids[0], OpenDocumentDownloadType.DownloadAndOpen);
        }

        /// <summary>
        /// Opens the documents of all marked objects, one after the other.
        /// </summary>
        private async Task OpenAllDocuments(List<string> guids)
        {
            foreach (string guid in guids)
            {
                // Each open is awaited before the next one starts, so the documents open one at a
                // time.
                await this.OpenOrDownloadDocument(string.Empty, guid, OpenDocumentDownloadType.DownloadAndOpen);
            }
        }
    }
}
