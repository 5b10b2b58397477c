using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.DataLayer;
using System;
using Velrinex.Client.Windows.Controls.Desktop;
using System.Windows.Markup;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using System.Windows.Automation;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using System.Threading;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region Events

        /// <summary>
        /// Fires when the close of the settings editview is clicked
        /// </summary>
        [UsedByPlugins]
        public event RoutedEventHandler CloseDesktopSettings
        {
            // Each accessor pair shares its backing field with no other event, so subscribers of
            // one event never receive another's raises.
            add { CombineInto(ref backClickHandler, value); }
            remove { RemoveFrom(ref backClickHandler, value); }
        }

        /// <summary>
        /// Fires when background properties are changed
        /// </summary>
        [UsedByPlugins]
        public event RoutedEventHandler BackgroundPictureChanged
        {
            add { CombineInto(ref backgroundPictureChangedHandler, value); }
            remove { RemoveFrom(ref backgroundPictureChangedHandler, value); }
        }
        /// <summary>
        /// Fires when background properties are changed
        /// </summary>
        [UsedByPlugins]
        public event RoutedEventHandler BackgroundChangeIntervalChanged
        {
            add { CombineInto(ref backgroundIntervalChangedHandler, value); }
            remove { RemoveFrom(ref backgroundIntervalChangedHandler, value); }
        }

        /// <summary>
        /// Fires when tab props change
        /// </summary>
        [UsedByPlugins]
        public event RoutedEventHandler TabWidthChanged
        {
            // TabWidthChanged is stored in dismissHandler; anything raising tab width changes has
            // to invoke that field.
            add { CombineInto(ref dismissHandler, value); }
            remove { RemoveFrom(ref dismissHandler, value); }
        }

        /// <summary>
        /// Occurs when <see cref="ActiveElement"/> has changed
        /// </summary>
        [UsedByPlugins]
        public event EventHandler ActiveElementChanged
        {
            add { CombineInto(ref _changedHandler, value); }
            remove { RemoveFrom(ref _changedHandler, value); }
        }
        /// <summary>
        /// Occurs when <see cref="MainContent"/> has changed
        /// </summary>
        [UsedByPlugins]
        public event EventHandler ActiveControlChanged
        {
            add { CombineInto(ref activeControlChangedHandler, value); }
            remove { RemoveFrom(ref activeControlChangedHandler, value); }
        }

        /// <summary>
        /// A row in the <see cref="SearchResultsPanel"/> was selected by the user
        /// </summary>
        [UsedByPlugins]
        public event AfterSelectRowEventHandler AfterSelectRow
        {
            add { CombineInto(ref afterSelectRowHandler, value); }
            remove { RemoveFrom(ref afterSelectRowHandler, value); }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Thread-safely adds a handler to an event backing field
        /// </summary>
        private static void CombineInto<T>(ref T handlerField, T value) where T : Delegate
        {
            // Lock-free add: read the field, combine, and publish only if no other thread replaced
            // it meanwhile; otherwise retry with the value that won. Delegates are immutable, so a
            // lost race just rebuilds the list.
            T current = handlerField;
            T previous;
            do
            {
                previous = current;
                T combined = (T)Delegate.Combine(previous, value);
                // CompareExchange returns the field's value before the swap; it equals previous
                // only when our combined delegate was stored.
                current = Interlocked.CompareExchange(ref handlerField, combined, previous);
            }
            while (!ReferenceEquals(current, previous));
        }

        /// <summary>
        /// Thread-safely removes a handler from an event backing field
        /// </summary>
        private static void RemoveFrom<T>(ref T handlerField, T value) where T : Delegate
        {
            // Same retry loop as CombineInto. Removing a handler that is not subscribed leaves the
            // list unchanged, and the last removal stores null.
            T current = handlerField;
            T previous;
            do
            {
                previous = current;
                T reduced = (T)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref handlerField, reduced, previous);
            }
            while (!ReferenceEquals(current, previous));
        }

        /// <summary>
        /// Adds the given <see cref="UIElement"/> to the list of all elements
        /// </summary>
        /// <param name="element">the element to add</param>
        private void RegisterElement(UIElement element, DesktopElement desktopElement = null)
        {
            // A missing desktopElement is wrapped from the element itself, so every registered
            // element has a map entry.
            if (desktopElement is null) desktopElement = new DesktopElement(element);
            // Dictionary-style Add: registering the same element twice throws, so each element is
            // registered only once.
            elementMap.Add(element, desktopElement);
        }

        /// <summary>
        /// Runs the action of the desktop extension clicked in the header's extension bar; an
        /// extension without an action only logs a warning.
        /// </summary>
        private void DesktopExtensionClick(object sender, DesktopExtensionViewModel extension)
        {
            if (extension.ClickAction == null)
            {
                this.LogWarning("The desktop extension has no action to execute.", null, nameof(DesktopExtensionClick));
                return;
            }

            extension.ClickAction();
        }
        #endregion

        /// <summary>
        /// Selects a tile of the desktop menu (the menu's tiles call it on a press).
        /// </summary>
        public System.Threading.Tasks.Task SelectItem(DesktopGroupItem item) => SelectGroupItem(item);

        /// <summary>
        /// The detail view the desktop wired last (WireDetailViewEvents).
        /// </summary>
        private VelrinexDetailViewEx CurrentDetailView { get; set; }

        /// <summary>
        /// The box board last built by LoadBoxesAsync; null until built and after it is dropped.
        /// </summary>
        private VelrinexBoxes board;

        /// <summary>
        /// When the home menu was last built (MinValue until the first build); a language or type
        /// controller change after it makes the menu and the box board build again.
        /// </summary>
        private DateTime lastChangeDesktop;

        /// <summary>
        /// Name of the server the desktop works on; the main window sets it when it builds the desktop.
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// False while the main window runs without a server connection (see SetOfflineMode).
        /// </summary>
        public bool IsOnline { get; private set; } = true;

        /// <summary>
        /// Whether the desktop's search field takes input; the desktop turns it off for content
        /// that cannot be searched and while a list shows a filter.
        /// </summary>
        public bool IsSearchEnabled
        {
            get => this.GridSearchField.IsEnabled;
            set => this.GridSearchField.IsEnabled = value;
        }

        public void SetOnlineMode() => IsOnline = true;

        public void SetOfflineMode() => IsOnline = false;

        /// <summary>
        /// A clicked menu tile: a database object opens as a list, unless an extension cancels the
        /// list in EventBeforeShowList. Tiles of other kinds are not opened here.
        /// </summary>
        private async System.Threading.Tasks.Task ObjectSelectedChanged(object tag, bool bOpen, bool isEmbedded)
        {
            if (!(tag is VelrinexObject velrinexObject) || await this.RaiseEventBeforeShowList(velrinexObject.ObjectName))
                return;

            await this.ShowObjectGridAsync(velrinexObject, bOpen, isEmbedded);
        }

        /// <summary>
        /// Show a VelrinexGrid using the filter submitted.
        /// </summary>
        /// <param name="object">VelrinexObject</param>
        /// <param name="bOpen">True: Open object in tab</param>
        /// <param name="filter">Filter for VelrinexGrid</param>
        /// <returns></returns>
        [UsedByPlugins]
        public async System.Threading.Tasks.Task<VelrinexGrid> ShowObjectGridFilterAsync(VelrinexObject @object, bool bOpen, Velrinex.Database.cFilter filter, bool isEmbedded = false)
        {
            return await SetupObjectGridAsync(@object, bOpen, filter, isEmbedded, selectedSetting: null, tabHeaderText: null, variables: null, forDropDownGrid: false, clearExistingFilterText: false, fromRecord: null);
        }

        /// <summary>
        /// Show a VelrinexGrid using the filter submitted.
        /// </summary>
        /// <param name="object">VelrinexObject</param>
        /// <param name="bOpen">True: Open object in tab</param>
        /// <param name="isEmbedded"></param>
        /// <param name="selectedSetting"></param>
        /// <param name="tabHeaderText"></param>
        /// <param name="variables"></param>
        /// <param name="forDropDownGrid"></param>
        /// <param name="clearExistingFilterText"></param>
        /// <param name="fromRecord"></param>
        /// <returns></returns>
        [UsedByPlugins]
        public async System.Threading.Tasks.Task<VelrinexGrid> ShowObjectGridAsync(VelrinexObject obj, bool bOpen,
            bool isEmbedded = false,
            Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel selectedSetting = null,
            string tabHeaderText = null,
            Dictionary<string, object> variables = null,
            bool forDropDownGrid = false,
            bool clearExistingFilterText = false,
            Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable? fromRecord = null)
        {

            // Opens the grid with no filter. forDropDownGrid is always passed as false, whatever
            // the caller gives.
            Velrinex.Database.cFilter filter = null;

            return await SetupObjectGridAsync(obj, bOpen, filter, isEmbedded, selectedSetting, tabHeaderText,
                variables, false, clearExistingFilterText, fromRecord
                );
        }

        /// <summary>
        /// Opens the object's list on the desktop with the filter, design, tab header text and
        /// variables given; a list of the object that is already open is shown again with the new
        /// filter instead of opening a second one.
        /// </summary>
        private async System.Threading.Tasks.Task<VelrinexGrid> SetupObjectGridAsync(VelrinexObject obj, bool bOpen, Velrinex.Database.cFilter filter, bool isEmbedded,
            Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel selectedSetting, string tabHeaderText, Dictionary<string, object> variables,
            bool forDropDownGrid, bool clearExistingFilterText, Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable fromRecord)
        {
            if (!isEmbedded && await this.ActivateExistingGridAsync(obj.ObjectName) && this.MainContent is VelrinexGrid shownGrid)
            {
                if (clearExistingFilterText)
                    shownGrid.SetFilterText(string.Empty);
                shownGrid.SetFilter(filter ?? obj.Filter);
                return shownGrid;
            }

            VelrinexGrid grid = new VelrinexGrid(this);
            grid.IsEmbedded = isEmbedded;
            grid.Loaded += this.OnViewLoaded;
            grid.ShowDetailRecord += this.MyGrid_ShowDetailRecord;
            grid.NewDetailRecord += this.MyGrid_NewDetailRecord;
            grid.CloseMe += this.MyGrid_CloseMe;

            await grid.fillGrid(this.Connector, obj.ObjectName, obj.FieldNames, filter ?? obj.Filter,
                forDropDownGrid ? GridType.DropDown : GridType.Normal, bOpen, fromRecord, false, selectedSetting, tabHeaderText, variables);

            // An embedded list gets no tab of its own.
            if (!isEmbedded)
                await this.CreateNewElement(grid, tabHeaderText ?? obj.Caption, obj);

            return grid;
        }

        /// <summary>
        /// Opens the record a list reports (ShowDetailRecord) in a new detail view on the desktop,
        /// under the caption of the record's object.
        /// </summary>
        private async System.Threading.Tasks.Task ShowDetails(object sender, GridDetailObjectEventArgs e)
        {
            VelrinexObject record = new VelrinexObject(e.Object.Name, e.Object.ObjectName, e.Object.Caption, true, e.RecordGUID);
            VelrinexDetailViewEx detailView = this.CreateDetailView(record);
            this.WireDetailViewEvents(detailView);
            await detailView.LoadObjectAsync(detailView.ActiveGUID, string.Empty);
            await this.CreateNewElement(detailView, record.Caption, record);
        }

        /// <summary>
        /// Shows the list of the object when one is already among the desktop's elements; false
        /// when none is open.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ActivateExistingGridAsync(string objectName)
        {
            VelrinexGrid grid = this.GridDesktop.Children.OfType<VelrinexGrid>().FirstOrDefault(g => g.ObjectName == objectName);
            if (grid == null)
                return false;

            await this.ShowElementAsync(grid, true, false);
            return true;
        }

        /// <summary>
        /// The layouts the desktop's lists saved last, by object name (VelrinexGrid.SaveSetting).
        /// </summary>
        public GridLayoutCache LayoutCache { get; } = new GridLayoutCache();

        /// <summary>
        /// Opens a saved e-mail file (.eml) read-only in a mail view on the desktop (VelrinexEMail.StartShow),
        /// as the mail view does for an attached e-mail.
        /// </summary>
        public async System.Threading.Tasks.Task OpenEMailAsync(string fileName, string mailFrom, string mailTo, string mailCc, string mailBcc)
        {
            var mail = new VelrinexEMail(false);
            mail.StartShow(this, fileName, mailFrom, mailTo, mailCc, mailBcc);
            await this.SetMainContent(mail);
        }

        private DesktopObjectCache? objectCache;

        /// <summary>
        /// Reads the definitions of the objects the desktop's lists load ahead of the load
        /// (VelrinexGrid.LoadData).
        /// </summary>
        public DesktopObjectCache ObjectCache => objectCache ??= new DesktopObjectCache(() => this.Connector);

        /// <summary>
        /// Whether the desktop's search panel is shown (a list that takes its filter from the
        /// dashboard variables closes it, VelrinexGrid.LoadData).
        /// </summary>
        public bool IsFilterPanelOpen
        {
            get => IsFilterBarVisible;
            set => StackPanelSearchBoxV2.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Reads the rows of a list again: the list given, or the list shown when none is given.
        /// </summary>
        public async System.Threading.Tasks.Task RefreshAsync(VelrinexGrid grid, bool forceRefresh)
        {
            grid ??= ActiveGrid;
            if (grid != null)
                await grid.RefreshAsync(forceRefresh);
        }

        /// <summary>
        /// The group of the logged-in user, as the server reports it.
        /// </summary>
        public UserGroupInfo CurrentUserGroup => new UserGroupInfo(this.Connector != null && this.Connector.IsSuperuser());

        public class UserGroupInfo
        {
            public UserGroupInfo(bool superAdmin)
            {
                this.SuperAdmin = superAdmin;
            }

            /// <summary>
            /// The user is a superuser.
            /// </summary>
            public bool SuperAdmin { get; }
        }

        /// <summary>
        /// Shows a failure of a document download or upload (DocumentManagement) to the user.
        /// </summary>
        public System.Threading.Tasks.Task ShowAlertNotificationAsync(string message)
        {
            VelrinexMessageBox.Show(message);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Shows the list of objectName narrowed to filter for the caller to pick a record from:
        /// the list keeps the caller as its SelectRowTag and a given filterText as its filter text. The
        /// list's own selection mode applies; multiSelect changes nothing.
        /// </summary>
        public async System.Threading.Tasks.Task ShowSelectionAsync(object selectRowTag, string objectName, Velrinex.Database.cFilter filter, string filterText, bool multiSelect)
        {
            var grid = await ShowObjectGridFilterAsync(new VelrinexObject(objectName, objectName, objectName, false), true, filter);
            if (grid != null)
            {
                grid.SelectRowTag = selectRowTag;
                if (filterText != null)
                    grid.FilterText = filterText;
            }
        }

        /// <summary>
        /// A selection box that chooses through a view of its object (IsDetailViewSelection):
        /// shows the list of tableName for the box to pick from, narrowed to filter and to the
        /// typed filterText, and brings it to the front when setFocus is set. tableRole names the
        /// table's role for the box; the list is the same for every role.
        /// </summary>
        public async System.Threading.Tasks.Task DisplayDetailViewAsync(object sender, string tableName, Velrinex.Database.cFilter filter, string filterText, string tableRole, bool setFocus)
        {
            await ShowSelectionAsync(sender, tableName, filter, filterText, false);
            if (setFocus)
                ActiveGrid?.Focus();
        }

        private readonly Dictionary<string, object> sharedValues = new Dictionary<string, object>();

        /// <summary>
        /// The desktop's shared object of type T kept under name (such as the plugins' action
        /// controller); it is made on the first request and the same one is given afterwards.
        /// </summary>
        public T GetValueOf<T>(string name) where T : class, new()
        {
            lock (sharedValues)
            {
                if (!sharedValues.TryGetValue(name, out var value) || value is not T)
                {
                    value = new T();
                    sharedValues[name] = value;
                }
                return (T)value;
            }
        }

        /// <summary>
        /// A list that has taken a filter of its own (the dashboard filter, VelrinexGrid.LoadData)
        /// reads its records again with it; the search panel is shown when openFilterPanel is true.
        /// </summary>
        public void ApplyGridFilter(VelrinexGrid grid, bool openFilterPanel)
        {
            IsFilterPanelOpen = openFilterPanel;
            if (grid != null)
                ApplyFilter(grid, grid.CurrentFilter);
        }

        /// <summary>
        /// Runs the extensions of the listed object for a list before its load
        /// (VelrinexGrid.LoadData): the object's buttons and extensions are loaded for the list.
        /// </summary>
        public System.Threading.Tasks.Task RunExtensionAsync(VelrinexGrid grid, string objectName)
        {
            return LoadVisibleButtonsAndExtensions(grid, objectName);
        }
    }
}
