using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Controls.Desktop;
using VelrinexDesktop = Velrinex.Client.Windows.Controls.VelrinexDesktop;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : Window, IMainWindowV2
    {
        /// <summary>
        /// Opens a new closable tab with a desktop (with the menu when asked) and returns that
        /// desktop; the edit options are not used by this window.
        /// </summary>
        public async Task<VelrinexDesktop> CreateNewTabAndDesktop(bool bShowMenu = false, Velrinex.Client.Common.DataLayer.EditOptions editOptions = null)
        {
            DocumentPanel panel = await this.ShowControl(true, bShowMenu);
            return panel?.Content as VelrinexDesktop;
        }

        /// <summary>
        /// Async void handler: e.Cancel is only read synchronously by the docking manager, so a
        /// cancel set after the first await may arrive after the close has already been decided.
        /// A desktop's panel is therefore kept open before the await and removed by CloseTabItem
        /// once the desktop may close.
        /// </summary>
        private async void DockingManager_OnDockItemClosing(object sender, ItemCancelEventArgs e)
        {
            this.LogDebug("Dock item closing started.", null, "Docking");

            if (e.Item is DocumentPanel documentPanel)
            {
                if (documentPanel.Content is VelrinexDesktop desktop)
                {
                    e.Cancel = true;
                    if (await desktop.DesktopCanBeClosed())
                    {
                        // Content is detached before the desktop closes so the panel no longer
                        // references it while it shuts down.
                        documentPanel.Content = null;
                        await desktop.CloseAllElements();
                        await CloseTabItem(documentPanel);
                        GC.Collect();
                    }
                }
            }
            else if (e.Item is FloatGroup)
            {
                // Assumes a float group wraps one layout group whose first item is a document
                // group; any other shape throws here.
                var documentGroup = ((e.Item as FloatGroup)!.Items[0] as LayoutGroup)!.Items[0] as DocumentGroup;
                var rois          = documentGroup!.Items.Count;
                var confirmed = VelrinexMessageBox.Show($"In dieser Gruppe sind noch {rois} Dokumente, kann die Gruppe trotzdem " +
                                                    "geschlossen werden? Die Dokumente würden dabei geschlossen werden.",
                                                    DialogButtons.YesNo, null, MessageBoxImage.None, null, null, null, null,
                                                    null, false) == MessageBoxResult.Yes;
                // The panels are closed only when the user answered Yes;
                // the result only decides whether closing the group is cancelled.
                var disbleEditValidate =
                    confirmed && await CloseDocumentPanels(documentGroup.Items.OfType<DocumentPanel>().ToList());
                e.Cancel = !disbleEditValidate;
            }

            this.LogDebug("Dock item closing finished.", null, "Docking");
        }

        /// <summary>
        /// Closes the desktops of the given panels the way closing a single panel does (a desktop
        /// that cannot be closed stays); true when every desktop was closed.
        /// </summary>
        private async Task<bool> CloseDocumentPanels(List<DocumentPanel> panels)
        {
            var allClosed = true;
            foreach (var documentPanel in panels)
            {
                if (documentPanel.Content is not VelrinexDesktop desktop)
                    continue;

                if (!await desktop.DesktopCanBeClosed())
                {
                    allClosed = false;
                    continue;
                }

                documentPanel.Content = null;
                await desktop.CloseAllElements();
                await CloseTabItem(documentPanel);
            }

            return allClosed;
        }
    }
}
