/*
 * Handles opening and deleting one attachment entry shown in the detail view. Deleting first asks
 * the user to confirm. It then removes the attachment on the server through the owner's detail
 * view save wrapper and reloads the owner's attachment list. Opening hands file attachments to the
 * database layer; any other attachment raises the owner's detail-view handler with a new object
 * built from this entry's ids.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls {
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer {

        public partial class Attachment : Grid {

            /// <summary>
            /// Deletes this attachment on the server, then reloads the owner's attachment list; the
            /// refresh waits for the delete so the reloaded list no longer contains the entry.
            /// </summary>
            private async Task LoadContentAsync() {
                await VelrinexDatabase.DeleteAttachmentAsync(this.owner.Connector, this.ObjectId, this.OriginSubsystemId);
                await this.owner.RefreshAttachmentsAsync(false);
            }

            private async Task OpenAttachmentAsync() {
                if (await this.IsFileAttachmentAsync()) {
                    await VelrinexDatabase.OpenFileAttachmentAsync(this.owner.Connector, this.owner.DetailView, this.ObjectId, this.OriginSubsystemId);
                } else {
                    // ObjectId is passed for both id arguments and no field names are given.
                    var objectToOpen = new VelrinexObject(this.ObjectId, this.ObjectId, this.AssemblyId, (cFieldNames)null, true, this.OriginSubsystemId);
                    this.owner.detailViewHandler.Invoke(this, new DetailViewEventArgs(objectToOpen, false, false));
                }
            }

            /// <summary>
            /// As an async void event handler it must catch its own failures, because an exception
            /// escaping it would not reach any caller.
            /// </summary>
            public async void OnDeleteAttachment(object sender, object e) {
                try {
                    // Only Yes deletes; No and Cancel leave the attachment untouched.
                    if (WindowHelperFunctionsV2.ShowMessageBoxFromLocator(PreDefinitions.Modal_Attachment_DeleteCurrentAttachment, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true) == MessageBoxResult.Yes) {
                        await this.owner.DetailView.ExecuteActionWithSaveDataTask(this.LoadContentAsync, true);
                    }
                } catch (Exception ex) {
                    ClientLogExtensions.LogException(this, ex, "Fehler beim Speichern eines Anhanges -> done in Sub-Thread.");
                    // The exception message is appended to the predefined failure text shown to
                    // the user.
                    VelrinexMessageBox.Show(PreDefinitions.Modal_Attachment_DeleteFailed + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                }
            }
        }
    }
}
