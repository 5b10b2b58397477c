/*
 * Shows one entry of a desktop group as a styled button that reports mouse presses as separate
 * single-click and double-click events and, once marked as a document item, stores dropped files
 * as documents on the server. The constructors set the style and tag, and they hook Click and
 * PreviewMouseDown. A DispatcherTimer holds back a single click so that a second press can still
 * become a double click, with clickPending and clickedTag shared between the press handler and the
 * timer tick. SetIsDocumentItem asks the server through IsDocumentTable and wires the drag
 * handlers only when the answer is yes. OnDragEnter records how OnDrop must read the files, and
 * CreateDocuments saves each file. Dispose stops and unhooks the timer.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.Specialized;

using Velrinex.Types;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Basics;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace Velrinex.Client.Windows.Controls
{
    public class DesktopGroupItem : ButtonRecord
    {
        private readonly IServerConnector serverConnector;
        private readonly VelrinexDesktop desktop;
        private DesktopGroupItemFilterState filterState;
        private bool isSelected;
        private bool needsFileExtraction;
        /// <summary>
        /// Tag of the item at the first press, kept so the delayed single click reports the tag
        /// that was current when the user pressed.
        /// </summary>
        private object clickedTag;
        private DispatcherTimer clickTimer;
        /// <summary>
        /// Set by a first press and cleared by a double click or a tick; the tick handler fires the
        /// single click only while it is still set.
        /// </summary>
        private bool clickPending;
        private readonly DesktopGroup group;

        public event DesktopMenuClickEventHandler DesktopMenuClick;

        public event DesktopMenuDoubleClickEventHandler DesktopMenuDoubleClick;

        public String Caption
        {
            get
            {
                // Falls back to an empty string when Content is null; the header-style constructor
                // never assigns Content itself.
                return Content?.ToString() ?? string.Empty;
            }
        }

        public DesktopGroup Group
        {
            get
            {
                return group;
            }
        }

        public Boolean IsSelected
        {
            get
            {
                return isSelected;
            }

            // Selection is shown by painting the template's selection grid. When selecting, a
            // missing grid or template ends in the catch block, so isSelected keeps its old value.
            // When deselecting, a missing grid is skipped and the flag is still cleared.
            set
            {
                try
                {
                    if (value)
                    {
                        Grid selectionGrid = (Grid)Template.FindName(Tools.DesktopItemSelectionGrid, this);
                        selectionGrid.Background = (Brush)Application.Current.Resources[Tools.DesktopItemSelectedBackground];
                    }
                    else
                    {
                        Grid selectionGrid = (Grid)Template.FindName(Tools.DesktopItemSelectionGrid, this);
                        if (selectionGrid != null)
                        {
                            selectionGrid.Background = Brushes.Transparent;
                        }
                    }
                    isSelected = value;
                }
                catch (Exception ExImporter)
                {
                    this.LogWarning("Failed to Invoke SetZIndex", ExImporter);
                    return;
                }
            }
        }
        public DesktopGroupItemFilterState FilterState
        {
            get
            {
                return filterState;
            }

            // NotFiltered collapses the item, while Normal and Filtered keep it visible with
            // different border brushes. A value outside these three cases is only stored and
            // changes nothing visible.
            set
            {
                filterState = value;
                switch (filterState)
                {
                    case DesktopGroupItemFilterState.Normal:
                        BorderBrush = (Brush)Application.Current.Resources[Tools.DesktopItemButtonNormalBackground];
                        Visibility = Visibility.Visible;
                        break;
                    case DesktopGroupItemFilterState.Filtered:
                        BorderBrush = (Brush)Application.Current.Resources[Tools.GroupTextBackgroundIsFilteredColor];
                        Visibility = Visibility.Visible;
                        break;
                    case DesktopGroupItemFilterState.NotFiltered:
                        BorderBrush = (Brush)Application.Current.Resources[Tools.GroupTextBackgroundIsNotFilteredColor];
                        Visibility = Visibility.Collapsed;
                        break;
                }
            }
        }
        /// <summary>
        /// Header-style item: it uses the normal item style and normal font size, and it shows
        /// header fields instead of Content. The description parameter is not read here.
        /// </summary>
        public DesktopGroupItem(VelrinexDesktop saw, IServerConnector connector, DesktopGroup group, string name, string headerHeader, string headerContent, string headerValue, string contentValue, string description, Object tag)
        {
            clickTimer = new DispatcherTimer();

            desktop = saw;
            this.Name = name;
            clickTimer.Tick += new EventHandler(OnDispatcherTimerTick);

            // The header fields are filled only for a VelrinexObject tag that has a name.
            // Otherwise they stay at their defaults.
            if (tag is VelrinexObject velrinexObject && velrinexObject.Name != null)
            {
                this.HeaderHeader = headerHeader;
                this.HeaderContent = headerContent;
                this.HeaderValue = headerValue;
                this.ContentValue = contentValue;
            }

            this.Style = (Style)Application.Current.Resources[Tools.DesktopItemButtonNormal];
            this.Tag = tag;
            this.group = group;
            serverConnector = connector;
            this.Click += new RoutedEventHandler(OnClick);
            this.FontSize = VelrinexFontSizes.Normal;
            this.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(OnMouseDown);
        }

        /// <summary>
        /// Simple item: the caption becomes the button content and the simple style is used.
        /// </summary>
        public DesktopGroupItem(VelrinexDesktop saw, IServerConnector connector, DesktopGroup group, string name, string caption, string description, Object tag)
        {
            clickTimer = new DispatcherTimer();

            desktop = saw;
            this.Name = name;
            clickTimer.Tick += new EventHandler(OnDispatcherTimerTick);
            this.Content = caption;
            this.Style = (Style)Application.Current.Resources[Tools.DesktopItemButtonSimple];
            this.Tag = tag;
            this.group = group;
            serverConnector = connector;
            this.Click += new RoutedEventHandler(OnClick);
            this.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(OnMouseDown);
        }

        /// <summary>
        /// Must be called after construction for the item to accept dropped files; until then
        /// AllowDrop and the drag handlers are not set.
        /// </summary>
        public async Task SetIsDocumentItem()
        {
            await SetIsDocumentItem(Tag, serverConnector, Name);
        }

        /// <summary>
        /// Stops the timer and removes its tick handler so a pending single click can no longer
        /// fire after disposal.
        /// </summary>
        public void Dispose()
        {
            Tag = String.Empty;
            if (clickTimer != null)
            {
                clickTimer.Stop();
                clickTimer.Tick -= new EventHandler(OnDispatcherTimerTick);
                clickTimer = null;
            }
        }

        private async Task SetIsDocumentItem(object tag, IServerConnector connector, String name)
        {
            try
            {
                // Only a VelrinexObject tag can make this a document item. The server is asked
                // only in that case.
                bool notDocumentItem = !(tag is VelrinexObject);
                if (!notDocumentItem)
                {
                    // The server check uses the item's Name as the object name, not the tag's
                    // ObjectName.
                    notDocumentItem = !await IsDocumentTable(connector, name, tag);
                }
                if (notDocumentItem)
                {
                    return;
                }
                // The drag handlers are attached only after both checks pass; any failure in the
                // server calls is logged and leaves the item without drop support.
                this.AllowDrop = true;
                this.DragEnter += new System.Windows.DragEventHandler(OnDragEnter);
                this.Drop += new System.Windows.DragEventHandler(OnDrop);
            }
            catch (Exception ex)
            {
                this.LogWarning("Failed to set document item", ex);
            }
        }

        private static async Task<bool> IsDocumentTable(IServerConnector connector, string objName, object tag)
        {
            // Offline mode answers false without contacting the server.
            if (connector.IsOffline)
            {
                return false;
            }
            IServerObject serverObject = await connector.GetObjectInfo(objName);
            if (serverObject.IsDocumentObject)
            {
                return true;
            }
            // Outside a document table, only a named VelrinexObject can qualify, and only if its
            // table has a non-empty file type field.
            if ((tag as VelrinexObject)?.Name == null)
            {
                return false;
            }
            string fileTypeField = await connector.GetDocumentsChildDatabaseObjectAsync(objName);
            return fileTypeField.Length > 0;
        }

        /// <summary>
        /// Each file is handled on its own. The busy indicator is set for each file and cleared in
        /// finally, and a failure on one file is logged and shown in a dialog before the loop moves
        /// on to the next file.
        /// </summary>
        public async Task CreateDocuments(StringCollection files, bool deleteFiles)
        {
            foreach (string name in files)
            {
                try
                {
                    BusyIndicator.IsBusy = true;
                    // A document object takes the file directly under this item's Name. Other
                    // objects need the child-object path below.
                    IServerObject serverObject = await serverConnector.GetObjectInfo(Name);
                    if (serverObject.IsDocumentObject)
                    {
                        await DocumentManagement.SaveDocument(desktop, serverConnector, Name, name, true);
                        continue;
                    }

                    VelrinexObject velrinexObject = Tag as VelrinexObject;
                    // Without a named VelrinexObject there is no record to link to, so the file is
                    // skipped without a message.
                    if (velrinexObject?.Name == null)
                    {
                        continue;
                    }

                    // The documents field is looked up by the tag's ObjectName. An empty result
                    // means the table holds no documents, so the file is skipped.
                    string documentField = await serverConnector.GetDocumentsChildDatabaseObjectAsync(velrinexObject.ObjectName);
                    // The default link key is the record's GUID. It is used as is when the
                    // document column is unnamed or is the "type" column itself.
                    string key = velrinexObject.GUID;
                    if (documentField.Length <= 0)
                    {
                        continue;
                    }

                    cChildDatabaseObjects columns = await serverConnector.GetObjectChildDatabaseObjects(velrinexObject.ObjectName);
                    cChildDatabaseObject documentColumn = columns.Item(documentField);
                    // For any other column, the table is opened filtered on "type" equal to the
                    // GUID. If at least one row comes back, that column's value replaces the key.
                    // For example, a GUID with no matching row keeps the GUID as the key.
                    if (documentColumn.Name != string.Empty && documentColumn.Name != "type")
                    {
                        ServerConnectorDataTable documentTypeItems = new ServerConnectorDataTable(serverConnector, velrinexObject.ObjectName);
                        cFilter filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison("type", eFieldComparison.Equal, key));
                        await documentTypeItems.Open(filter, null);
                        if (documentTypeItems.RowCount > 0)
                        {
                            key = Convert.ToString(documentTypeItems.Item(documentColumn.Name));
                        }
                    }

                    await DocumentManagement.SaveDocumentChildObject(desktop, serverConnector, key, documentColumn, name, true);
                }
                catch (Exception ex)
                {
                    this.LogWarning("Failed to Create new Document", ex);
                    VelrinexDialog.Show(string.Format(Properties.Resources.CreateDocumentFailed, name, ex.Message), DialogButtons.Ok);
                }
                finally
                {
                    BusyIndicator.IsBusy = false;
                }
            }
        }

        private async void OnDrop(object sender, System.Windows.DragEventArgs e)
        {
            // OnDragEnter has already chosen the path: a DataObject carrying a file drop list is
            // read directly, and other data offering the FileDrop format goes through
            // Tools.ExtractDroppedFiles.
            StringCollection files;
            if (needsFileExtraction)
            {
                files = Tools.ExtractDroppedFiles(e);
            }
            else
            {
                files = ((DataObject)e.Data).GetFileDropList();
            }
            // needsFileExtraction is passed on as the deleteFiles argument, so only files from the
            // extraction path are flagged for deletion.
            await CreateDocuments(files, needsFileExtraction);
            e.Handled = true;
        }

        private void OnDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // The flag is reset on every drag enter so a previous drag cannot decide how this drop
            // is read.
            needsFileExtraction = false;
            DataObject dataObject = e.Data as DataObject;
            if (dataObject != null && dataObject.ContainsFileDropList())
            {
                e.Effects = System.Windows.DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = System.Windows.DragDropEffects.Copy;
                needsFileExtraction = true;
            }
            // When neither check matches, Effects is left unchanged; only the two file cases set
            // Copy.
            e.Handled = true;
        }

        private async void OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DesktopGroupItem senderDesktopGroupItem = sender as DesktopGroupItem;
            if (senderDesktopGroupItem == null)
            {
                return;
            }
            // Without a double-click subscriber, presses raise no menu event here, but the event
            // is still marked handled.
            if (DesktopMenuDoubleClick != null)
            {
                if (e.ClickCount < 2)
                {
                    clickPending = true;
                    // The wait is capped: any configured double-click time above 300 ms becomes
                    // 200 ms. For example, 500 becomes 200, while 250 stays at 250.
                    clickTimer.Interval = new TimeSpan(0, 0, 0, 0, Tools.DoubleClickTime);
                    if (clickTimer.Interval.TotalMilliseconds > 300)
                    {
                        clickTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                    }
                    clickedTag = senderDesktopGroupItem.Tag;
                    if (desktop != null)
                    {
                        // The timer starts only after selection completes. If a second press
                        // arrives during this await, it clears clickPending, so the later tick
                        // returns without raising a single click.
                        await desktop.SelectItem(senderDesktopGroupItem);
                    }
                    clickTimer.Start();
                }
                else if (e.ClickCount == 2)
                {
                    // A second press inside the wait cancels the pending single click, so only the
                    // double click is raised, with the tag read now from the item.
                    clickTimer.Stop();
                    clickPending = false;
                    DesktopMenuDoubleClick(senderDesktopGroupItem, new DesktopMenuClickEventArgs(senderDesktopGroupItem.Tag));
                }
            }
            e.Handled = true;
        }

        private void OnDispatcherTimerTick(object sender, System.EventArgs e)
        {
            if (!clickPending)
            {
                return;
            }
            // The timer is stopped on the first tick that finds a pending click, so a single click
            // fires at most once for each first press.
            clickTimer.Stop();
            clickPending = false;
            DesktopMenuClickEventHandler desktopMenuClickEventHandler = DesktopMenuClick;
            if (desktopMenuClickEventHandler == null)
            {
                return;
            }
            desktopMenuClickEventHandler(this, new DesktopMenuClickEventArgs(clickedTag));
        }

        /// <summary>
        /// Raises the click event at once with the sender's current tag. This path is separate from
        /// the timer-delayed single click raised by OnDispatcherTimerTick.
        /// </summary>
        private void OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            DesktopGroupItem result = sender as DesktopGroupItem;
            if (result == null)
            {
                return;
            }
            DesktopMenuClickEventHandler desktopMenuClickEventHandler = DesktopMenuClick;
            if (desktopMenuClickEventHandler != null)
            {
                desktopMenuClickEventHandler(result, new DesktopMenuClickEventArgs(result.Tag));
            }
            e.Handled = true;
        }
    }
}
