/*
 * Builds the detail view's attachment list and a few helpers for selected designer controls.
 * CSelectedControls passes italic and visibility settings to every selected control that
 * implements IFormDesignerControlWithFont, and reads them back from the first such control. Each
 * Attachment is a small grid showing a linked record's caption and text. Double-clicking the label
 * resolves a file path through the owner's server connector, trying the stored path first and then
 * the downloaded content, and opens Explorer on it. The delete button asks through the owner's
 * ShowMessageAsync, and the two connector extension methods at the end of the file supply the path
 * and the content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Velrinex.Client.Windows.ControlsV2;
using DevExpress.Xpf.LayoutControl;
using System.Windows.Markup;
using Velrinex.Forms;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Types;
using DevExpress.Xpf.Ribbon;
using Velrinex.Client.Windows.Helpers;
using System.Windows.Threading;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Controls.Dashboard;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer,IDesktopUserControlWithSettings,ILuaExtensionContainer
    {
        #region [Functions]
        public partial class CSelectedControls : List<UIElement>
        {
            /// <summary>
            /// The `as` cast turns elements without font support into null, and the null check
            /// skips them, so mixed selections are allowed.
            /// </summary>
            public void SetFontItalic(string group, bool italic)
            {
                foreach (IFormDesignerControlWithFont element in this.Select(c => { return c as IFormDesignerControlWithFont; }))
                    if (element != null)
                        element.SetFontItalic(group, italic);
            }
            /// <summary>
            /// Only the first font-capable control is read. For a selection of a plain Button
            /// followed by an italic and then a non-italic text box, the result is true. With no
            /// font-capable control, FirstOrDefault gives false.
            /// </summary>
            public bool GetFontItalic(string group)
            {
                return this.OfType<IFormDesignerControlWithFont>().Select(delegate (IFormDesignerControlWithFont element)
                {
                    return element.GetFontItalic(group);
                }).FirstOrDefault();
            }
            /// <summary>
            /// OfType drops both null entries and controls without font support, so no null check
            /// is needed here.
            /// </summary>
            public void SetVisible(string group, bool value)
            {
                foreach (IFormDesignerControlWithFont element in this.OfType<IFormDesignerControlWithFont>())
                        element.SetVisible(group, value);
            }
            /// <summary>
            /// This reads the same way as GetFontItalic: the first font-capable control decides,
            /// and an empty match gives false.
            /// </summary>
            public bool GetVisible(string group)
            {
                return this.OfType<IFormDesignerControlWithFont>().Select(delegate (IFormDesignerControlWithFont element)
                {
                    return element.GetVisible(group);
                }).FirstOrDefault();
            }
        }
        #endregion
        #region [Structures]
        public class AttachmentObject
        {
            public string DatabaseObjectName { get; set; } = null;
            public string RecordGUID { get; set; } = null;
        }
        public partial class Attachment : Grid
        {
            /// <summary>
            /// The owner supplies the server connector, ActiveGUID and the message box that this
            /// attachment uses.
            /// </summary>
            private readonly VelrinexDetailViewEx owner;

            public string DatabaseObjectName { get; set; } = null;
            public string LinkRecordGUID { get; set; } = null;
            /// <summary>
            /// The constructor never sets HeaderHeader or HeaderValue, so they stay null unless a
            /// caller assigns them.
            /// </summary>
            public string HeaderHeader { get; set; } = null;
            public string HeaderContent { get; set; } = null;
            public string HeaderValue { get; set; } = null;
            public string ContentValue { get; set; } = null;        
            public string Caption { get; set; } = null;

            /// <summary>
            /// The scripts of the linked record (see GetAttachmentTexts), kept with the button.
            /// </summary>
            public string OpenScriptCode { get; set; } = null;
            public string LockedScriptCode { get; set; } = null;
            public string LockedScriptCodeParameters { get; set; } = null;

            /// <summary>
            /// One attachment of the record: a label with the linked object's caption and the
            /// record's text (a double click shows its file), and, when it can be removed, a delete
            /// button.
            /// </summary>
            public Attachment(VelrinexDetailViewEx owner, string caption, string databaseObjectName, string linkRecordGuid, string buttonText,
                string openScriptCode, string lockedScriptCode, string lockedScriptCodeParameters, bool canDelete)
            {
                this.owner = owner;
                Caption = caption;
                DatabaseObjectName = databaseObjectName;
                LinkRecordGUID = linkRecordGuid;
                // HeaderContent and Caption both hold the caption, while ContentValue keeps the
                // record text shown after it.
                HeaderContent = caption;
                ContentValue = buttonText;
                OpenScriptCode = openScriptCode;
                LockedScriptCode = lockedScriptCode;
                LockedScriptCodeParameters = lockedScriptCodeParameters;
                Margin = new Thickness(2);

                // Both columns are auto-sized: the label takes column 0 by default and the delete
                // button takes column 1.
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // With caption "Invoice" and text "scan.pdf" the label reads "Invoice: scan.pdf".
                // With null or empty text it reads just "Invoice".
                var l = new Label { Content = string.IsNullOrEmpty(buttonText) ? caption : $"{caption}: {buttonText}" };
                l.MouseDoubleClick += L_MouseDoubleClick;
                Children.Add(l);

                // Without canDelete, column 1 holds nothing and its auto width collapses to zero.
                if (canDelete)
                {
                    var b = new Button { Content = "x", Margin = new Thickness(2, 0, 0, 0) };
                    b.Click += B_Click;
                    SetColumn(b, 1);
                    Children.Add(b);
                }
            }

            /// <summary>
            /// This is async void because it is an event handler, so nothing awaits it.
            /// </summary>
            private async void L_MouseDoubleClick(object sender, MouseButtonEventArgs e)
            {
                // The stored path is tried first. With the extension below it is always null, so
                // the content branch runs.
                string RecordFilePath = await owner.D_Database.GetBlobStoragePath(LinkRecordGUID);

                if (RecordFilePath == null)
                {
                    // The active record's GUID is passed as the owner of the linked record when
                    // its content is requested.
                    Uri tmp = await owner.D_Database.GetBlobContent(LinkRecordGUID, owner.ActiveGUID);

                    RecordFilePath = tmp.LocalPath;
                }

                // Explorer's /select switch opens the containing folder with the file highlighted
                // instead of opening the file.
                System.Diagnostics.Process.Start("explorer.exe", $"/select,{RecordFilePath}");
            }


            private async Task<bool> ConfirmAsync()
            {
                MessageBoxResult res = await owner.ShowMessageAsync(Languages.TranslationVelrinex.Attachments__Delete, Languages.TranslationVelrinex.Attachments__Delete_Message, MessageBoxButton.YesNo);
                // Only Yes counts as consent. No, or closing the box, returns false.
                return res == MessageBoxResult.Yes;
            }

            private async void B_Click(object sender, RoutedEventArgs e)
            {
                // The confirmation comes first, so a refusal returns before the second message is
                // shown.
                if (!await ConfirmAsync())
                {
                    return;
                }
                await owner.ShowMessageAsync("Attachments Delete", "not supporter");
            }
        }
        #endregion

        /// <summary>
        /// The view's access to stored files of records: its server connector.
        /// </summary>
        private IServerConnector D_Database => Connector;

        /// <summary>
        /// A message over the view; the answer is the button the user chose.
        /// </summary>
        public Task<MessageBoxResult> ShowMessageAsync(string title, string message, MessageBoxButton button = MessageBoxButton.OK)
        {
            // The box is shown before the Task is built, so the returned Task is already complete.
            // Note that VelrinexMessageBox.Show takes the message before the title.
            return Task.FromResult(VelrinexMessageBox.Show(Window.GetWindow(this), message, title, button, MessageBoxImage.None));
        }
    }

    /// <summary>
    /// Stored files (blobs) of records as the detail view's attachments ask for them.
    /// </summary>
    internal static class DetailViewBlobExtensions
    {
        /// <summary>
        /// The local path of the record's stored file: the client keeps no local file storage, so
        /// there is none (null) and the content is asked for instead.
        /// </summary>
        internal static Task<string> GetBlobStoragePath(this IServerConnector connector, string recordGuid)
        {
            // Because this always yields null, the double-click handler always falls back to
            // GetBlobContent.
            return Task.FromResult<string>(null);
        }

        /// <summary>
        /// The stored file of a record: the server connector offers no file download, so this
        /// refuses.
        /// </summary>
        internal static Task<Uri> GetBlobContent(this IServerConnector connector, string recordGuid, string ownerRecordGuid)
        {
            // This throws directly instead of returning a faulted Task, so the exception is raised
            // at the call itself.
            throw new NotSupportedException("The server connector offers no download of stored files.");
        }
    }
}
