using DevExpress.Xpf.Ribbon;
using DevExpress.XtraRichEdit.API.Native;
using Limilabs.Mail;
using Limilabs.Mail.MIME;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexEMail : System.Windows.Controls.UserControl, System.IDisposable
    {
        public class EMailAdress
        {
            public string Name { get; set; }
            public string Address { get; set; }

            public EMailAdress()
            { }

            /// <summary>
            /// The address as a recipient of the e-mail boxes (address and display name).
            /// </summary>
            public VelrinexMailReceipent ToMailReceipent()
            {
                return new VelrinexMailReceipent { EMail = Address, Name = Name };
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it and exceptions do not reach them. It
        /// attaches only when the dialog returns true and a database was selected.
        /// </summary>
        public async void AttachDocument(VelrinexDesktop desktop)
        {
            var search = new VelrinexSearch.VelrinexSearchCtrl(desktop, "Datei in die E-Mail einfügen", AppStateHelper.CurrentState.UserSettings.EMail.LastSearch);

            if (await search.ShowSearchDialogAsync() == true)
            {
                if (search.SelectedDb != null)
                {
                    DatabaseObject dbo = await desktop.Database.GetObject(search.SelectedDb.name, search.SelectedSearchObject.guid);

                    // Size and flags come from the search result, but the description and real
                    // document come from the freshly loaded object.
                    AttachDocument(
                        search.SelectedSearchObject.guid, 
                        search.SelectedDb.name,
                        dbo.description,
                        search.SelectedSearchObject.size,
                        dbo.realDocument,
                        false,
                        search.SelectedSearchObject.revisionsafe, 
                        search.SelectedSearchObject.compressed, 
                        search.SelectedSearchObject.fileExtension,
                        search.SelectedSearchObject.file,
                        search.SelectedSearchObject.name, 
                        search.SelectedSearchObject.documentGroup
                    );
                }
            }
        }


        public async Task AttachDocument(string databaseObjectName, string guid)
        {
            DatabaseObject dbo = null;

            // Once the container has closed, no lookup is made and no attachment is added, so late
            // menu events are ignored.
            if (_containerClosed)
                return;

            System.Diagnostics.Debug.WriteLine("searching: " + databaseObjectName + " attach_gui:" + guid);

            // Without a component there is no database to ask, so dbo stays null and nothing is
            // attached.
            if (VelrinexComponent != null)
            {
                dbo = await VelrinexComponent.Database.GetObject(databaseObjectName, guid);
            }

            // An object that cannot be found is skipped silently, with no message to the user.
            if (dbo != null)
            {
                // dbo.size must have a value here, because reading Value on an empty nullable
                // throws.
                AttachDocument(
                    guid, 
                    databaseObjectName,
                    dbo.description,
                    (int)dbo.size.Value,
                    "",
                    false, 
                    false, 
                    false, 
                    dbo.fileExtension,
                    dbo.documentGroup, 
                    dbo.name,
                    dbo.description
                    );
            }
        }

        /// <summary>
        /// This handler awaits the lookup so that it runs on the UI thread that owns wpAttachments.
        /// </summary>
        private async void Desktop_DesktopMenuDoObject(object sender, DesktopDoObject e)
        {
            await AttachDocument(e.DatabaseObjectName, e.Guid);
        }

        public void AttachFile()
        {
            var FileDlg = new OpenFileDialog();

            FileDlg.DefaultExt = "*.*";
            FileDlg.Filter = Texts.GetLocDocumentFilter;
            FileDlg.Title = Texts.GetLocSelectFile;
            // FileOk runs while the dialog is still open. Attaching happens there rather than
            // after ShowDialog returns.
            FileDlg.FileOk += new System.ComponentModel.CancelEventHandler(FileDlg_FileOk);
            FileDlg.Multiselect = true;
            FileDlg.ShowDialog();
        }

        private void FileDlg_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                var FileDlg = sender as OpenFileDialog;

                if (FileDlg != null)
                {
                    var fileNames = FileDlg.FileNames;

                    // Files are attached in the order the dialog returns them. If one fails, the
                    // files already added stay attached.
                    for (int i = 0; i < fileNames.Length; i++)
                    {
                        string filename = fileNames[i];

                        this.AttachFile(filename);
                    }
                }
            }
            catch (Exception exp)
            {
                // The error is reported here and not rethrown, so the dialog closes normally.
                ExceptionHelper.HandleException(this, exp, Texts.GetLocErrorOpeningFile);
            }
        }

        public void AttachFile(string filename)
        {
            // With no caption given, the full path is shown as the caption.
            AttachFile(filename, filename);
        }

        public void AttachFile(string filename, string caption)
        {
            EMailAttachment attachment;

            attachment = new EMailAttachment(filename, caption, this, true);

            wpAttachments.Children.Add(attachment);

            // The heading is set on every add, and cleared again only when the last entry is
            // removed.
            LabelAttachments.Text = Texts.GetLocAttachments;
        }

        public void AttachDocument(string guid, string objectName, string caption, int size, string realDocument, bool fulltextIndexed, bool revisionSafe, bool compressed, string fileExtension, string file, string name, string documentGroup)
        {
            EMailAttachment attachment =
                new EMailAttachment(guid, objectName, size, realDocument, fulltextIndexed, revisionSafe, compressed, fileExtension, file, name, documentGroup, caption, this, true);

            LabelAttachments.Text = Texts.GetLocAttachments;

            wpAttachments.Children.Add(attachment);
        }

        public void RemoveAttachment(EMailAttachment ea)
        {
            wpAttachments.Children.Remove(ea);

            // Clearing the heading when the list is empty hides it instead of showing an empty
            // section.
            if (wpAttachments.Children.Count == 0)
            {
                LabelAttachments.Text = null;
            }
        }
        
        /// <summary>
        /// The result pairs the pattern with whether any current attachment matches it. Children
        /// that are not EMailAttachment are ignored.
        /// </summary>
        private MatchResult<string, bool> FindAttachmentMatch(string fileName)
        {
            var filter = new AttachmentFilter();
            filter.FileNamePattern = fileName;

            return new MatchResult<string, bool>(
                filter.FileNamePattern, 
                System.Linq.Enumerable.Any(
                    System.Linq.Enumerable.Select(
                        System.Linq.Enumerable.OfType<EMailAttachment>(wpAttachments.Children), 
                        attachment => attachment),
                    filter.IsMatchingAttachment)
                );
        }

        private EMailAttachment CreateAttachment(MimeData mimeData)
        {
            return new EMailAttachment(
                EventFeeds.anLZAN2gR(InstanceHolder265.anLZAN2gR(mimeData, InstanceHolder265.Slot01), EventFeeds.Shared), 
                EventFeeds.anLZAN2gR(InstanceHolder265.anLZAN2gR(mimeData, InstanceHolder265.Slot01), EventFeeds.Shared), this, false);
        }

        /// <summary>
        /// This returns true when the address differs from the active client's address. The
        /// comparison ignores case under the current culture.
        /// </summary>
        private bool IsNotActiveClientAddress(EMailAdress address)
        {
            return 
                !AddressReader.anLZAN2gR(address, AddressReader.xuHZRjxAxRk).Equals(
                    SingletonHolder755.anLZAN2gR(activeClientInfo, SingletonHolder755.SharedInstance4),
                    System.StringComparison.CurrentCultureIgnoreCase
                );
        }
    }
}
