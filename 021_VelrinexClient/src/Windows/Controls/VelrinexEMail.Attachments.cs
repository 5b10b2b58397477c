/*
 * Manages the attachment area of the e-mail control. Files picked in a multi-select open dialog,
 * single file paths and server documents are each wrapped in an EMailAttachment and added to the
 * wpAttachments panel, and the attachments label is set to its caption text. Removing attachments
 * clears that label once the panel is empty, so the caption shows only while attachments remain.
 * CreateAttachment builds an attachment from MIME data in the same way.
 */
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
        /// <summary>
        /// Holds a display name and address pair that ToMailReceipent copies into a recipient, with
        /// Address going to EMail.
        /// </summary>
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
        /// Attaching happens in FileDlg_FileOk, which runs only when the user confirms the dialog,
        /// so cancelling attaches nothing and the ShowDialog result is not needed.
        /// </summary>
        public void AttachFile()
        {
            var FileDlg = new OpenFileDialog();

            FileDlg.DefaultExt = "*.*";
            FileDlg.Filter = Properties.Resources.AllFilesFilter;
            FileDlg.Title = Properties.Resources.SelectFileTitle;
            FileDlg.FileOk += new System.ComponentModel.CancelEventHandler(FileDlg_FileOk);
            FileDlg.Multiselect = true;
            FileDlg.ShowDialog();
        }

        /// <summary>
        /// Files are attached in selection order; an exception ends the loop, so earlier files stay
        /// attached, later ones are skipped, and the error is shown once.
        /// </summary>
        private void FileDlg_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                var FileDlg = sender as OpenFileDialog;

                if (FileDlg != null)
                {
                    var fileNames = FileDlg.FileNames;

                    for (int i = 0; i < fileNames.Length; i++)
                    {
                        string filename = fileNames[i];

                        this.AttachFile(filename);
                    }
                }
            }
            catch (Exception exp)
            {
                ClientMethods.ShowException(this, exp, Properties.Resources.ErrorOpeningFile, true);
            }
        }

        public void AttachFile(string filename)
        {
            // The full path is used as the caption too.
            AttachFile(filename, filename);
        }

        /// <summary>
        /// The label is reset on every add, which is harmless because RemoveAttachment clears it
        /// only when the panel becomes empty.
        /// </summary>
        public void AttachFile(string filename, string caption)
        {
            EMailAttachment attachment;

            attachment = new EMailAttachment(filename, caption, this, true);

            wpAttachments.Children.Add(attachment);

            LabelAttachments.Text = Properties.Resources.AttachmentsCaption;
        }

        public void AttachDocument(string guid, string objectName, string caption, int size, string realDocument, bool fulltextIndexed, bool revisionSafe, bool compressed, string fileExtension, string file, string name, string documentGroup)
        {
            EMailAttachment attachment =
                new EMailAttachment(guid, objectName, size, realDocument, fulltextIndexed, revisionSafe, compressed, fileExtension, file, name, documentGroup, caption, this, true);

            LabelAttachments.Text = Properties.Resources.AttachmentsCaption;

            wpAttachments.Children.Add(attachment);
        }

        public void RemoveAttachment(EMailAttachment ea)
        {
            wpAttachments.Children.Remove(ea);

            // With two attachments, removing one leaves the caption; removing the second clears
            // it.
            if (wpAttachments.Children.Count == 0)
            {
                LabelAttachments.Text = null;
            }
        }
        
        private EMailAttachment CreateAttachment(MimeData mimeData)
        {
            // The file and caption arguments are built from the same expression over mimeData, and
            // the final flag is false, whereas the file and document paths pass true.
            return new EMailAttachment(
                EventFeeds.anLZAN2gR(InstanceHolder265.anLZAN2gR(mimeData, InstanceHolder265.Slot01), EventFeeds.Shared), 
                EventFeeds.anLZAN2gR(InstanceHolder265.anLZAN2gR(mimeData, InstanceHolder265.Slot01), EventFeeds.Shared), this, false);
        }
    }
}
