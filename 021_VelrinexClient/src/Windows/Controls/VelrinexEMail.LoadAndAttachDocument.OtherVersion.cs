/*
 * Connects this mail control to the desktop menu and attaches database documents to the message.
 * Load gets the desktop menu, subscribes the object handler only when GetDesktopMenu reports true,
 * and sets this control as the menu's caller. Documents arrive either through a search dialog or
 * through a menu DesktopDoObject event that looks the object up by database name and guid. Both
 * paths end in the twelve-argument AttachDocument overload. Two helpers test whether an attachment
 * with a given file name is already shown and whether an address differs from the active client
 * info.
 */
using Limilabs.Mail;
using Limilabs.Mail.Headers;
using Limilabs.Mail.MIME;
using Microsoft.Win32;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Windows;
using System.Windows.Controls;
using static Velrinex.Common.ControlLayer.Overloads;

namespace Velrinex.Client.Windows.Controls {
    using Image = System.Windows.Controls.Image;

    /// <summary>
    /// Interaction logic for VelrinexEMail.xaml
    /// </summary>
    public partial class VelrinexEMail : UserControl, IDisposable {

        public async void Load(VelrinexDesktop desktop) {
            if (desktopMenu == null) {
                var result = await desktop.GetDesktopMenu();

                desktopMenu = result.Item1;
                // The handler is added only on the first load, while desktopMenu is still null,
                // and only when the second tuple item is true. Later loads just refresh the menu,
                // so repeated calls never add a second subscription.
                if (result.Item2) {
                    desktopMenu.MenuControl.DesktopMenuDoObject += Desktop_DesktopMenuDoObject;
                }
            } else {
                desktopMenu = (await desktop.GetDesktopMenu()).Item1;
            }
            // This runs on every load, so the menu always targets this control.
            desktopMenu.MenuControl.SetCaller(this);
        }

        public async void AttachDocument(VelrinexDesktop desktop)
        {
            var search = new VelrinexSearch.VelrinexSearchCtrl(desktop, "Datei in die E-Mail einfügen", AppStateHelper.CurrentState.UserSettings.EMail.LastSearch);

            // The result is compared with true so that a false or missing dialog result attaches
            // nothing.
            if (await search.ShowSearchDialogAsync() == true)
            {
                // Without a selected database there is nothing to look up, and the dialog result
                // is ignored.
                if (search.SelectedDb != null)
                {
                    DatabaseObject dbo = await desktop.Database.GetObject(search.SelectedDb.name, search.SelectedSearchObject.guid);

                    // Name, guid and size come from the search hit, while the description and
                    // realDocument come from the object fetched by that guid.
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

            // Once the container is closed, nothing is looked up or attached.
            if (_containerClosed)
                return;

            System.Diagnostics.Debug.WriteLine("searching: " + databaseObjectName + " attach_gui:" + guid);

            if (VelrinexComponent != null)
            {
                // If VelrinexComponent is null, dbo stays null and the call ends without attaching
                // anything.
                dbo = await VelrinexComponent.Database.GetObject(databaseObjectName, guid);
            }

            if (dbo != null)
            {
                // Unlike the search path, this passes an empty string for the document content,
                // false for all three flags, and the stored size cast to int.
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

        private async void Desktop_DesktopMenuDoObject(object sender, DesktopDoObject e)
        {
            // This async void handler awaits the Task overload, so menu events follow the same
            // closed-container and null checks.
            await AttachDocument(e.DatabaseObjectName, e.Guid);
        }


        /// <summary>
        /// Returns the file-name pattern paired with whether any EMailAttachment child of
        /// wpAttachments passes IsMatchingAttachment. The result is false when the panel has no
        /// attachments.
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

        private bool IsNotActiveClientAddress(EMailAdress address)
        {
            // Returns true when the two strings differ, compared case-insensitively under the
            // current culture.
            return 
                !AddressReader.anLZAN2gR(address, AddressReader.xuHZRjxAxRk).Equals(
                    SingletonHolder755.anLZAN2gR(activeClientInfo, SingletonHolder755.SharedInstance4),
                    System.StringComparison.CurrentCultureIgnoreCase
                );
        }
    }
}
