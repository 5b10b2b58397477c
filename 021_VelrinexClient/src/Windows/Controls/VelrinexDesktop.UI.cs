/*
 * Wires the desktop's UI events (grid clicks, key presses, toolbar and menu clicks) to detail
 * loading, object methods, settings reads and tab navigation, and keeps the toolbar command flags
 * in line with whatever MainContent or Content holds. The element navigation methods find the
 * owning TabItem and delegate to it, passing this desktop first. The synchronous ones walk the
 * Parent chain from TabControl or use its SelectedItem, while the async ones ask BreadCrumb and
 * return false when no tab is found. Several members share state: DataGrid is set on a grid click,
 * isSelectionLocked and Resetting are raised around refreshes, and BreadCrumb.TagList's count
 * bounds the part of ExtraElements used to build a copied path. Refresh clicks go through
 * InputLocked and CallWithLockIfFree. Handler failures are logged or shown in message boxes rather
 * than rethrown, since async void handlers cannot hand exceptions to a caller.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop
	{
		/// <summary>
		/// Loads the details for a clicked grid row, then logs how many server calls the load made
		/// and how long it took. The sender is stored in DataGrid only when it is a VelrinexGrid;
		/// any other sender leaves DataGrid with its previous value.
		/// </summary>
		private async void DocumentItemGrid_Click(object sender, GridDetailObjectEventArgs e)
		{
			var thisView = this;

			Stopwatch stopwatch=null;
			var numberOfServerCalls = 0;
			if (sender is VelrinexGrid)
			{
				DataGrid = sender as VelrinexGrid;
			}
			try
			{
				stopwatch = new System.Diagnostics.Stopwatch();
				// Snapshots the static server call counter so the difference after loading can be
				// logged. For example, 120 before and 127 after logs 7. The counter is static and
				// shared, so calls made by other work in the same window are counted as well.
				numberOfServerCalls = Velrinex.Client.Common.ServerConnector.ServerConnector.serverCalls;
				stopwatch.Start();
				// Dispatcher.Invoke with a Func<Task> returns the Task produced by the lambda, so
				// this await waits for ShowDetails to finish and not only for the delegate to
				// start. The stopwatch therefore covers the whole load.
				await this.Dispatcher.Invoke(new Func<Task>(async () =>
				{
					thisView.Log("Load details");
					await thisView.ShowDetails(sender, e);
				}));
				stopwatch.Stop();
				var serverCallsDuringLoad = Velrinex.Client.Common.ServerConnector.ServerConnector.serverCalls - numberOfServerCalls;
				this.Log($"Details UI: {serverCallsDuringLoad} in {stopwatch.ElapsedMilliseconds}", null, "Load details");
			}
			catch (Exception ex)
			{
				// Any failure during the load is logged and then shown with its message and stack
				// trace. Nothing propagates further because the handler is async void.
				this.LogError(ex, "Load details");
				VelrinexMessageBox.Show(string.Concat(ex.Message, Environment.NewLine, ex.StackTrace), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
			}
		}
		public async Task PrintToMail(string mailAdress)
		{
			await desktopPrinter.PrepareMailAsync(mailAdress);
		}
		/// <summary>
		/// F12 opens the actions menu only when no earlier handler took the key, the actions tool
		/// button is visible, and Content is a grid or an extended detail view. The key is marked
		/// handled only in that case, after the menu call has been awaited.
		/// </summary>
		private async void DocumentItemGrid_OnKeyDown(object sender, KeyEventArgs keyEventArgs)
		{
			if (keyEventArgs.Handled)
			{
				return;
			}
			if (keyEventArgs.Key == Key.F12)
			{
				if (ToolButtonActions.Visibility == Visibility.Visible)
				{
					if (Content is VelrinexGrid || Content is VelrinexDetailViewEx)
					{
						await OpenActionsMenu();
						keyEventArgs.Handled = true;
					}
				}
			}
		}

        /// <summary>
        /// Looks up the element's parent desktop element and the element's own entry in elementMap.
        /// The assigned value is the OR of the call's result for the element and, only when a
        /// parent was found, for the parent. Because || short-circuits, the parent is not queried
        /// when the element's own result is true, and a null parent contributes false.
        /// </summary>
        private async void ScheduleElementRefresh(UIElement element)
        {
            var parentElement = GetDesktopElement(element);

            DesktopElement desktopElement = elementMap[element];

            desktopElement.e9eipJw0so = (bool)OYjoA6lUfv.e9cehWwBhA(desktopElement) || parentElement != null && (bool)OYjoA6lUfv.e9cehWwBhA(parentElement);
        }

        /// <summary>
        /// Saves the tab page that holds the element when BreadCrumb resolves its header panel to a
        /// VelrinexTabItem; for any other element it does nothing.
        /// </summary>
        internal async Task ShowElement(UIElement element, bool cacheActiveElement = false)
        {
            if (BreadCrumb.GetHeaderPanelFromHierarchy(element) is VelrinexTabItem tabItem)
            {
                await SaveTabPage(tabItem);
            }
        }

        /// <summary>
        /// Builds a grid bound to the data table's SQL, applies the report view model to it, and
        /// only then registers it as a new element under the caption. The grid is also passed as
        /// the third argument, and the same instance is returned to the caller.
        /// </summary>
        public async Task<VelrinexGrid> ShowObjectGridWithDataTable(ServerConnectorDataTable dataTable, ReportViewModel reportViewModel, string caption)
        {
            var gridControl = new VelrinexGrid();
            gridControl.VelrinexDesktop = this;
            gridControl.BindingSqlExtended = dataTable.EEw2XDkchi7;

            await gridControl.zjZs6buDKcW8(reportViewModel);

            await CreateNewElement(gridControl, caption, gridControl);

            return gridControl;
        }

        /// <summary>
        /// Sets toolbar command flags from the current MainContent. A grid is found either directly
        /// or as the content of a LuaContainer. Several flags are only set here in some branches
        /// and never reset. For example, export stays enabled from an earlier grid when the new
        /// content is a grid without rows.
        /// </summary>
        private void RebuildDesktopView()
        {
            var ege = MainContent as VelrinexGrid;
            if (ege == null && MainContent is LuaContainer.LuaContainer)
                ege = ((LuaContainer.LuaContainer)MainContent).Content as VelrinexGrid;

            // When the grid has a current cell, that cell is stored as the ResultParameter of a
            // new setting under the "GenAppLink" key.
            if (ege != null &&
                ege.CurrentCell != null)
            {
                var setting = new Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel();
                setting.ResultParameter = ege.CurrentCell;

                ege.Set(setting, "GenAppLink", false);
            }

            // A grid with at least one row turns on export, print, filter and column chooser, and
            // turns off save and delete, because those detail commands do not apply to a list.
            if (ege != null && ege.View != null && ege.View.HasRows)
            {
                DesktopToolbar.GridCommands.ExportEnabled = true;
                DesktopToolbar.GridCommands.PrintEnabled = true;
                DesktopToolbar.GridCommands.FilterEnabled = true;
                DesktopToolbar.GridCommands.ColumnChooserEnabled = true;
                DesktopToolbar.DetailCommands.SaveEnabled = false;
                DesktopToolbar.DetailCommands.DeleteEnabled = false;
            }

            DesktopToolbar.DetailCommands.IsDetailView = MainContent is VelrinexDetailViewEx;

            var container = MainContent as LuaContainer.LuaContainer;
            // Matches a database object container either directly or wrapped in a LuaContainer.
            // Variable commands are enabled only when the content is also a grid and at least one
            // dashboard variable exists.
            if (MainContent is Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer ||
                container?.Object is Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer)
            {
                UpdateLayout();

                if (DashboardVariables != null && MainContent is VelrinexGrid && DashboardVariables.Count > 0)
                    DesktopToolbar.VariableCommands.IsEnabled = true;
            }

            // True only when the desktop menu is the main content and it has a selected item. With
            // ?., a null DesktopMenu yields false instead of throwing.
            var fFirstLevel = MainContent is DesktopMenu && DesktopMenu?.SelectedItem != null;
            DesktopToolbar.GroupCommands.GroupSelected = fFirstLevel;

            if (fFirstLevel)
            {
                // fFirstLevel being true implies DesktopMenu and its SelectedItem are non-null, so
                // the direct cast below cannot meet a null menu.
                var isObject = DesktopMenu?.SelectedItem.Tag is VelrinexObject;
                DesktopToolbar.GroupCommands.ObjectSelected = isObject;

                if (isObject)
                {
                    var obj = (VelrinexObject)DesktopMenu.SelectedItem.Tag;
                    DesktopToolbar.GroupCommands.EditEnabled = obj.CanEdit;
                    UpdateLayout();
                }
            }

            if (Connector != null)
            {
                var caption = Connector.GetDisplayName(DesktopName);
                DesktopToolbar.DetailCommands.Caption = caption;
            }

            // Send is enabled only when MainContent is an e-mail view that reports it can send;
            // any other content disables it.
            var bEMail = MainContent as VelrinexEMail;
            DesktopToolbar.DetailCommands.SendEnabled = bEMail != null && bEMail.CanSend;
        }

        /// <summary>
        /// Shows the app link grid only when every extra element is one of the three view types.
        /// The code counts each type and compares the sum to the total. For example, 2 grids plus 1
        /// detail view out of 3 elements gives 3 == 3 and the grid is visible; adding one other
        /// control gives 3 != 4 and the grid collapses. An empty list gives 0 == 0, which is
        /// visible.
        /// </summary>
        private void UpdateAppLinkVisibility()
        {
            var found = false;

            if (ExtraElements.Count(n => n is VelrinexDetailViewEx) +
                ExtraElements.Count(n => n is VelrinexGrid) +
                ExtraElements.Count(n => n is VelrinexDetailView) ==
                this.ExtraElements.Count)
                found = true;

            gridGenAppLink.Visibility = found ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Switches the search field between its active brush and its normal font brush, and shows
        /// or collapses the search box to match.
        /// </summary>
        public void FilteringTextboxEnable(bool enable)
        {
            var primBrush = enable ? SearchFieldActiveBrush : _searchFontColorBrush;
            GridSearchField.Background = primBrush;
            SearchBox.Visibility = enable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Wraps the plugin's control in a borderless layout group whose header is the plugin
        /// caption, inside a new LayoutControl. Nothing is awaited, so the task completes
        /// synchronously.
        /// </summary>
        private async Task<object> ProcessPluginObjectAsync(IPluginObject userControl)
        {
            // Create default header
            DevExpress.Xpf.LayoutControl.LayoutGroup group = new DevExpress.Xpf.LayoutControl.LayoutGroup() { View = DevExpress.Xpf.LayoutControl.GroupBoxView.Default, Header = userControl.Caption, };
            group.AddChild(new DevExpress.Xpf.LayoutControl.LayoutItem() { Child = userControl.Control, Label = null });
            group.ShowBorder = false;
            LayoutControl vcForm = new LayoutControl();
            vcForm.AddChild(group);
            return vcForm;
        }

        /// <summary>
        /// Subscribes the start handler and then adds the apps to the button bar in a fixed order:
        /// actions (only when its setting is enabled; it is also kept in ActionsApp), log viewer
        /// (only when the flag is set), then login and recent, which are always added. Each call
        /// adds another subscription and another set of buttons.
        /// </summary>
        public void CreateApps(bool logViewerEnabled) {
            ButtonBarStatic.StartApp += new VelrinexButtonBar.StartAppHandler(OnStartAppRequested);
            if (StartVelrinexAppSettings.IsAppEnabled(ActionsAppConstants.SettingName)) {
                var actionsApp = new VelrinexApp();
                actionsApp.Path = ActionsAppConstants.Path;
                actionsApp.Name = ActionsAppConstants.CommandClassName;
                actionsApp.Header = ActionsAppConstants.DisplayByteStrings;
                ActionsApp = actionsApp;
                ButtonBarStatic.Add(ActionsApp);
            }
            if (logViewerEnabled) {
                var logApp = new VelrinexApp();
                logApp.Path = LogViewerAppConstants.Path;
                logApp.Name = LogViewerAppConstants.CommandClassName;
                logApp.Header = LogViewerAppConstants.DisplayByteStrings;
                ButtonBarStatic.Add(logApp);
            }
            var loginApp = new VelrinexApp();
            loginApp.Path = LoginAppConstants.Path;
            loginApp.Name = LoginAppConstants.CommandClassName;
            loginApp.Header = LoginAppConstants.DisplayByteStrings;
            ButtonBarStatic.Add(loginApp);

            var recentApp = new VelrinexApp();
            recentApp.Path = StartVelrinexAppSettings.RecentAppDll;
            recentApp.Name = StartVelrinexAppSettings.StartCommand;
            recentApp.Header = StartVelrinexAppSettings.LoadByteStrings;
            ButtonBarStatic.Add(recentApp);
        }

        /// <summary>
        /// Shows the lock overlay and polls IsDesktopLocked every UpdateTimeInMs, making the
        /// overlay visible again on each pass. When the lock clears, it collapses the overlay.
        /// Every UI change goes through Dispatcher.Invoke so it runs on the UI thread whatever
        /// thread the loop resumes on. The method returns only once the desktop is no longer
        /// locked.
        /// </summary>
        static async Task DesktopResumeAsync(object state) {
            var desktop = (VelrinexDesktop) state;
            // Task.FromResult(0) is already completed, so this await continues synchronously and
            // the first Invoke runs on the calling context.
            await Task.FromResult(0);
            desktop.Dispatcher.Invoke(() => { desktop.LockBorder.Visibility = System.Windows.Visibility.Visible; });
            while(IsDesktopLocked(desktop)){
                desktop.Dispatcher.Invoke(() => { desktop.LockBorder.Visibility = System.Windows.Visibility.Visible; });
                await Task.Delay(SpinningWheelConstants.UpdateTimeInMs);
            }
            desktop.Dispatcher.Invoke(() => { desktop.LockBorder.Visibility = System.Windows.Visibility.Collapsed; });
        }

    /// <summary>
    /// Opens the inline input row at a height of 80 with the caption and default text filled in.
    /// Focus is moved to the input box only when inputBox exists; otherwise the row is shown
    /// without focus.
    /// </summary>
    public void GetInputText(string textInputMethod, string caption, string defaultText,
        string captionOk, string captionCancel)
    {
        this.RowTextInput.Height = new GridLength(80);
        this.GridTextInput.Visibility = Visibility.Visible;
        this.TextBoxInputCaption.Content = caption;
        this.TextBoxInput.Text = defaultText;

        if (this.inputBox == null)
            return;

        this.inputBox.Focus();
    }

    /// <summary>
    /// Collects the selected GUIDs according to the type of MainContent, checked in a fixed order.
    /// The two viewers return their own lists. Boxes and grids return their selections. An extended
    /// detail view uses the grid in the split container's second panel if there is one, else its
    /// own active GUID. The fallback is the GUID of the current menu element when that element is a
    /// VelrinexObject. A null or unmatched MainContent yields an empty list.
    /// </summary>
    [UsedByPlugins]
    public List<string> GetSelectedGUIDSWithDetail()
    {
        var ret = new List<string>();
        if (this.MainContent == null)
            return ret;

        if (this.MainContent is VelrinexLLViewer viewer)
            return viewer.GetSelectedGUIDsWithDetail();

        if (this.MainContent is VelrinexXPSViewer mxv)
            return mxv.GetSelectedGUIDsWithDetail();
        if (this.MainContent is VelrinexBoxes)
            ret = ((VelrinexBoxes)this.MainContent).GetSelectedGUIDS();
        else if (this.MainContent is VelrinexGrid)
            ret = ((VelrinexGrid)this.MainContent).GetSelectedGUIDS();
        else if (this.MainContent is VelrinexDetailViewEx)
        {
            if (this.splitContainerControl.Panel2.Content is VelrinexGrid)
                ret = (this.splitContainerControl.Panel2.Content as VelrinexGrid).GetSelectedGUIDS();
            else
                ret.Add(((VelrinexDetailViewEx)this.MainContent).ActiveGUID);
        }
        else if (this.DesktopMenu?.DesktopContentElements?.CurrElement?.UIElement is VelrinexObject)
        {
            var obj = this.DesktopMenu.DesktopContentElements.CurrElement
                .UIElement as VelrinexObject;
            // The is-check on the same chain above proved this is a non-null VelrinexObject, which
            // the ! operator asserts.
            ret.Add(obj!.GUID);
        }

        return ret;
    }

    /// <summary>
    /// Applies visibility and help captions from a JSON design string to the tool buttons. Each
    /// visible icon entry is matched to the first tool button with the same caption. A name with no
    /// matching button is logged as a warning and skipped. A help caption replaces the button's
    /// Model only when it is non-empty. A null or empty settings string changes nothing.
    /// </summary>
    public void LoadVisibleButtons(string currSettings, string objectName = null)
    {
        if (string.IsNullOrEmpty(currSettings))
            return;

        this.LogDebug("", null, "");
        var listDesign = new ListDesignJson(currSettings);
        var visibleHandler = new BoolToVisibilityConverter();
        foreach (var visibleIcon in listDesign.VisibleIcons)
        {

            var findIcon = this.IconsVisibility.ToolButtons.FirstOrDefault(x => x.Caption == visibleIcon.Name);
            if (findIcon == null)
            {
                this.LogWarning("" + visibleIcon.Name + "", null, "");
                continue;
            }

            findIcon.Visible = (Visibility)visibleHandler.ConvertBack(visibleIcon.IsVisible, typeof(Visibility), null, null);
            if (string.IsNullOrEmpty(visibleIcon.HelpCaption))
                continue;

            var findModel = new SettingObjectModel();
            findModel.HelpCaption = visibleIcon.HelpCaption;
            findIcon.Model = findModel;
        }
    }

        /// <summary>
        /// Builds a path from a prefix, the active client's short name (when there is one), the
        /// server URL with two tokens removed, the database name, and then one segment per
        /// breadcrumb element from a chosen start element. The path is copied to the clipboard.
        /// Only the first TagList.Count entries of ExtraElements are considered. The start is the
        /// last grid, else the last app link, else the first element if it is an extended detail
        /// view. Otherwise nothing is copied.
        /// </summary>
        private void CopySelectionToClipboard(object sender, RoutedEventArgs e)
        {
            bool startsWithDetailView = false;
            string paste = "LINK_PREFIX";

            IActiveClientInfo clientInfo = Connector.GetActiveClientData();
            if (clientInfo != null)
            {
                paste += clientInfo.ShortName + "CLIENT_SEPARATOR";
            }

            string server = Connector.ConnectionInfo.ServerUrl
                .Replace("REMOVE_TOKEN_1", string.Empty, StringComparison.Ordinal)
                .Replace("REMOVE_TOKEN_2", string.Empty, StringComparison.Ordinal);
            paste += server + "SERVER_SEPARATOR";
            paste += Connector.ConnectionInfo.DatabaseName + "/";

            int nIndex = this.BreadCrumb.TagList.Count;

            List<UIElement> breadcrumberLoaded = this.ExtraElements.GetRange(0, nIndex);
            UIElement topElement = breadcrumberLoaded.LastOrDefault(control => control is VelrinexGrid);

            if (topElement == null)
            {
                topElement = breadcrumberLoaded.LastOrDefault(control => control is AppLinkUIElement);
            }

            if (topElement == null)
            {
                VelrinexDetailViewEx firstDetailView = breadcrumberLoaded[0] as VelrinexDetailViewEx;
                if (firstDetailView == null)
                {
                    return;
                }
                topElement = firstDetailView;
                startsWithDetailView = true;
            }

            // The first range starts at index 0, so an index in it equals the index in
            // ExtraElements. For example, with nIndex 5 and the last grid at 2, the new range is
            // GetRange(2, 3), which covers elements 2 to 4.
            int startIndex = breadcrumberLoaded.LastIndexOf(topElement);
            breadcrumberLoaded = this.ExtraElements.GetRange(startIndex, nIndex - startIndex);

            int pos = 0;
            while (pos < breadcrumberLoaded.Count)
            {
                if (breadcrumberLoaded[pos] is VelrinexGrid velrinexGrid)
                {
                    paste += velrinexGrid.TableView.Name + "/";
                }
                else if (breadcrumberLoaded[pos] is VelrinexDetailViewEx muiDetailView)
                {
                    // The single | evaluates both bool operands and ORs them. A detail view at
                    // position 0 or 1 after a grid or link writes only its root entity name, for
                    // example "Grid/Entity/". A detail view at a later position, or any detail
                    // view when the path starts with one, also writes the view name, for example
                    // "View/Entity/".
                    if (pos > 1 | startsWithDetailView)
                    {
                        paste += muiDetailView.View.Name + "/" + muiDetailView.RootEntityName + "/";
                    }
                    else
                    {
                        paste += muiDetailView.RootEntityName + "/";
                    }
                }
                else if (breadcrumberLoaded[pos] is AppLinkUIElement appLinkElement)
                {
                    // An app link with no stored GUID writes only its object name. Past position 1
                    // it writes the name and the GUID. At position 0 or 1 it writes only the GUID.
                    if (String.IsNullOrEmpty(appLinkElement.StoredGuid))
                    {
                        paste += appLinkElement.DatabaseObjectName + "/";
                    }
                    else if (pos > 1)
                    {
                        paste += appLinkElement.DatabaseObjectName + "/" + appLinkElement.StoredGuid + "/";
                    }
                    else
                    {
                        paste += appLinkElement.StoredGuid + "/";
                    }
                }
                pos++;
            }

            // Only Ctrl held alone copies the raw text. No modifier, or any other combination such
            // as Ctrl+Shift, escapes the path with Uri.EscapeUriString before copying.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                paste = Uri.EscapeUriString(paste);
            }

            Clipboard.SetData(DataFormats.Text, paste);
            VelrinexMessageBox.Show("Der Pfad wurde kopiert.", DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
        }

		/// <summary>
		/// Returns the first VelrinexBoxes child of the desktop grid after setting its container's
		/// owner, registering it and loading it. The loop returns on its first pass, so any later
		/// boxes are untouched. The result is null when there are none; no boxes are created here.
		/// </summary>
		public async Task<VelrinexBoxes?> GetBoxes()
		{
			foreach(var item in GridDesktop.Children.OfType<VelrinexBoxes>())
			{
				GetBoxesContainer(item).Owner = ParentWindow;
				RegisterBoxes(item);
				await LoadBoxes(item, false);
				return item;
			}
			return null;
		}

		/// <summary>
		/// Returns the first existing old-style dashboard child. When there is none, a new one is
		/// created in the main editor.
		/// </summary>
		public async Task<VelrinexDashboardOld?> GetDashboard()
		{
			foreach(var item in GridDesktop.Children.OfType<VelrinexDashboardOld>())
			{
				return item;
			}
			return await CreateDashboardInMainEditor(true);
		}

		/// <summary>
		/// The "DESKTOP_KEY" field returns the key itself without a server call. Any other field
		/// name reads the "Setting" column of the desktop row with this desktop's key, so fieldName
		/// does not pick the column. The first row's value is returned, or an empty string when no
		/// row matches.
		/// </summary>
		public async Task<string> getSettings(string fieldName)
		{
			if (fieldName == "DESKTOP_KEY")
			{
				return GetDesktopKey(null);
			}
			cFieldNames fields = new ();
			fields.Add("Setting");
			var dtSetting  = new ServerConnectorDataTable(SERVERCONNECTOR_Desktop, DB_DESKTOP, fields);
			var filter = new cFilter();
			filter.Comparisons.Add(new cFilterComparison("DESKTOP_KEY", eFieldComparison.Equal, GetDesktopKey(null)));
			await dtSetting.Open(filter, null);
			if(dtSetting.Rows.Count > 0)
			{
				var setting = dtSetting.Rows[0][0, "Setting"].ToString()!;
				return setting;
			}
			return string.Empty;
		}

    /// <summary>
    /// is raised when the refresh button is clicked.
    /// </summary>
    private async void ButtonRefresh_Click(object sender, RoutedEventArgs e)
    {
        // Raises the client change handler when one is set, and then lets an enclosing
        // NodeEditorControl, if any, run its own refresh.
        if (changeClientHandler is not null)
        {
            changeClientHandler?.Invoke(this, EventArgs.Empty);
        }

        if (this.FindVisualParent<NodeEditorControl>() is not null and var nodeEditorControl)
        {
            await nodeEditorControl.OnButtonRefresh();
        }
    }

    /// <summary>
    /// is raised when a key is pressed, currently only the keyboard shortcuts are implemented to show to
    /// show the action menu by using shift A or to show a dialog with all shortcut actions by using the f1 key
    /// </summary>
    private async void Desktop_KeyDown(object sender, KeyEventArgs e)
    {
        // Forwards the key to the node editor's shared key handling, the same routine the preview
        // handler below calls.
        await NodeEditorControl.HandleKeyDown(e);
    }

    /// <summary>
    /// is raised when the preview key down is invoked.
    /// </summary>
    private async void VelrinexDesktop_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        await NodeEditorControl.HandleKeyDown(e);
    }

        /// <summary>
        /// Klappt die SearchBox auf oder setzt nur den Filtertyp zurück
        /// </summary>
        /// <param name="a"></param>
        private void SetSearchBoxExpanded(bool a)
        {
            // Only expanding touches the row height; the 44 minimum keeps the expanded row tall
            // enough for the search box. Passing false resets the filter type and the grid flag
            // but leaves the row height as it is.
            if (a)
            {
                RowSearchBox.Height = GridLength.Auto;
                RowSearchBox.MinHeight = 44;
            }

            ToolSearch.SetFilterType(this, a);

            // With no active grid the full-text flag is skipped, and the layout is still updated.
            if (ActiveGrid != null)
                ActiveGrid.FullTextSearchShow = a;

            UpdateLayout();
        }

        /// <summary>
        /// Sets the full-text filter state, focuses the search box only when turning it on, and
        /// finally sets the grid's own flag.
        /// </summary>
        public void ShowFullTextFilter(VelrinexGrid grid, bool value)
        {
            ToolSearch.SetFullTextFilter(this, value);

            if (value == true)
            {
                SearchBox.Focus();
            }

            grid.FullTextSearchShow = value;
        }

        /// <summary>
        /// Deletes a grid design only when the method name is non-empty and the user answers Yes. A
        /// failure while showing the question is reported and counts as a refusal. A failure in the
        /// deletion itself is reported and then shown in a second message with its text.
        /// </summary>
        private void DesignMenu_DoDelete(object sender, PopupMenuDoMethodEventArgs e)
        {
            try
            {
                if (e.MethodName != string.Empty)
                {
                    bool doit = true;
                    try
                    {
                        if (VelrinexMessageBox.Show(string.Format(Properties.Resources.DeleteDesignQuestion, e.MethodHeader), MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
                            doit = false;
                    }
                    catch (Exception ex)
                    {
                        ClientMethods.ShowException(this, ex, NameLookup.Get(76298));
                        doit = false;
                    }
                    if (doit)
                        CurrentDatabase.DeleteGridDesign(e.MethodName);
                }
            }
            catch (Exception ex)
            {
                ClientMethods.ShowException(this, ex, NameLookup.Get(76298));
                VelrinexMessageBox.Show(string.Format(Properties.Resources.DeleteDesignFailed, ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }

        }

        /// <summary>
        /// Loads the subdesigns for the method name and searches them in order for the first one
        /// whose SubDesign equals the menu tag, recording its properties and index. suds_found
        /// stays -1 when nothing matches or the name is empty. Errors from loading are shown
        /// through ClientMethods.
        /// </summary>
        private async void DesignMenu_DoMethod(object sender, PopupMenuDoMethodEventArgs e)
        {
            int suds_found = -1;
            try
            {
                List<ExtendedClient.ChangeProperty> properties = null;
                if (e.MethodName != string.Empty)
                {
                    List<SubdesignInstance> suds = await e.MethodName.GetSubDesigns();

                    int i = 0;
                    foreach (SubdesignInstance sud in suds)
                    {
                        if (sud.SubDesign == e.MethodTag)
                        {
                            this.Log("Found Subdesign");
                            properties = sud.Properties;
                            suds_found = i;
                            break;
                        }
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                ClientMethods.ShowException(this, ex, NameLookup.Get(41397));
            }
        }

        /// <summary>
        /// Rebuilds the global intellisense list from the master objects. Kept items are valid, are
        /// system rows, and have an interpolated string that differs from their primary key string.
        /// Each item uses the key and the interpolated text. Offline, the method returns and
        /// PopupIntellisenseItems.Current keeps its old list.
        /// </summary>
        private void LoadIntellisenseItems()
        {
            if (CurrentDatabase.IsOffline)
                return;

            PopupIntellisenseItems popupIntellisenseItems = new();
            popupIntellisenseItems.AddRange(CurrentDatabase.MasterTables.MasterObjects.Select(x => x as IDataRow).Where(x => x.Status >= eDataStatus.Valid && x.FullInterpolatedString != x.PrimaryKeyString && (x is ISystemRow)).Where(x => x.Status >= eDataStatus.Valid).Select(x => new PopupIntellisenseItem(x.PrimaryKeyString, x.FullInterpolatedString, string.Empty, x.FullInterpolatedString, x.PrimaryKeyString, x)));
            PopupIntellisenseItems.Current = popupIntellisenseItems;
        }

        public void ShowFilter(VelrinexGrid grid, cFilter filter)
        {
            // A null filter only re-enables the search box. Any real filter disables it and goes
            // on to the designer.
            if (filter == null)
            {
                IsSearchEnabled = true;
                return;
            }
            IsSearchEnabled = false;
            // Walks backwards so RemoveAt does not shift the indexes still to be visited. The
            // first check skips the last index, so a trailing ExternalContextFilter comparison
            // stays in the filter.
            for (int ii = filter.Comparisons.Count - 1; ii >= 0; ii--)
            {
                if (ii >= filter.Comparisons.Count - 1)
                    continue;
                if (filter.Comparisons[ii].Comparison == eFieldComparison.ExternalContextFilter)
                    filter.Comparisons.RemoveAt(ii);
            }
            // The designer is opened with the filter only when the grid does not already have one.
            if (grid.FilterDesigner != null)
                return;
            grid.ShowFilterDesigner(filter);
        }

        /// <summary>
        /// Forwards the cached design update to the active extended detail view, and does nothing
        /// when none is active.
        /// </summary>
        public void UpdateCachedDetailGridDesignInDetailView(string gridName, string objectName, string designValue, string designName, string designGuid = null)
        {
            if (ActiveDetailViewEx == null)
                return;
            ActiveDetailViewEx.UpdateCachedDetailGridDesign(gridName, objectName, designValue, designName, designGuid);
        }

        /// <summary>
        /// Resetting is true while the variables return to their defaults, then the normal search
        /// runs with the same arguments.
        /// </summary>
        private async void Dashboard_ResetRequested(SearchWaiter<VelrinexGrid>.RoutedEventArgsWithNewValue<VelrinexGrid> e)
        {
            Resetting = true;
            await VariableList.ResetToDefaultAsync();
            Resetting = false;
            await Dashboard_SearchRequested(e);
        }

        [UsedByPlugins]
        public void AddActionMenuMethodGroup(string name, string caption)
        {
            actionMenu.DoAddMenuGroup(name, caption);
        }

        /// <summary>
        /// Runs the detail action for the object name and GUID read from the dynamic tag. Both
        /// members are bound at run time, so a null tag throws RuntimeBinderException.
        /// </summary>
        public async Task DoDetailMethod(dynamic? itemTag, bool fromMouse)
        {
            var container = await ObjectController.DoObjectMethod(this, itemTag.ObjectName, Constants.DETAIL_ACTION_ID, true, itemTag.GUID);

            var object_ = container.DynamicObject;
        }

        /// <summary>
        /// Opens the detail of the database error object for the GUID taken from the key event. The
        /// cast throws InvalidCastException if the returned object is not an
        /// ErrorLogDetailViewModel.
        /// </summary>
        internal async Task DoKeyEnter(System.Windows.Input.KeyEventArgs e)
        {
            var container = await ObjectController.DoObjectMethod(this, Constants.DATABASE_ERROR_OBJECT_NAME, Constants.DETAIL_ACTION_ID, true, e.DoGetStringData("GUID"));

            var object_ = (ErrorLogDetailViewModel)container.DynamicObject;
        }

        /// <summary>
        /// Opens the detail action for a single GUID. With closeParent, it walks the whole
        /// parentNoWpf chain and closes the active popup of every popup ancestor whose WPF parent
        /// is a VelrinexDesktop; it does not stop at the first one.
        /// </summary>
        public async Task DoObject(string objectName, string guid, bool closeParent)
        {
            var object_ = await ObjectController.DoObjectsMethod(this, objectName, Constants.DETAIL_ACTION_ID, true, new List<string> { guid });

            if (closeParent)
            {
                var parent = parentNoWpf;

                while (parent != null)
                {
                    if (parent.IsPopup)
                    {
                        if (parent is IParentWpf wpf && wpf.GetParentWpf is VelrinexDesktop desktop)
                        {
                            await desktop.CloseActualPopup();
                        }
                    }

                    parent = parent.parentNoWpf;
                }
            }
        }

        /// <summary>
        /// Runs the edit action of the desktop object with the database object name as its only
        /// entry.
        /// </summary>
        private async Task TransferPositions(string databaseObjectName)
        {
            await ObjectController.DoObjectMethod(this, Constants.DESKTOP_OBJECT_NAME, Constants.EDIT_ACTION_ID, true, new List<string> { databaseObjectName });
        }

        /// <summary>
        /// Closes the main content first, then moves the toolbox selection back to the desktop.
        /// </summary>
        private async void BackOnDesktop(object sender, DesktopMenuClickEventArgs e)
        {
            await CloseElement(MainContent);
            MainToolbox.SelectBackOnDesktop();
        }

        public async Task InvokeObject(object cObj, bool newWindow = true, bool appLink = false) =>
            await ObjectInvoker.Invoke(cObj, null, newWindow, appLink);

        /// <summary>
        /// Restarts the application with the given navigation points, then awaits the application
        /// exit.
        /// </summary>
        public async Task OpenNavPoints(string[] navPoints)
        {
            App.Restart(navPoints);
            await UiExceptionCatcher.ApplicationExit();
        }

        /// <summary>
        /// Sets the basic btn properties
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="Clicked"></param>
        private void AddExtensionButton(ToolButtonViewModel viewModel, Action Clicked)
        {
            if (viewModel.Name == null
                || extensionModels.All(i => i.Button != viewModel)
                || this.GetParentOfType<ILuaExtensionContainer>() is not ILuaExtensionContainer parent)
            {
                Clicked.Invoke();
                return;
            }

            DesktopExtensionModel extension = extensionModels.First(i => i.Button == viewModel);

            var vm = new DesktopExtensionViewModel(extension);
            vm.SetupLuaCallbacksFor(parent, extension);

            vm.ClickAction.Invoke();
        }

        [UsedByPlugins]
        public async Task ShowStart()
        {
            // Slides the start element to the right and completes when the animation has finished.
            SlideHelper slideHelper = new SlideHelper(CogkTj6osK);
            await slideHelper.AnimateToRight();
        }

        public async Task ShowStart(bool doClose)
        {
            SlideHelper slideHelper = new SlideHelper(CogkTj6osK);
            await slideHelper.AnimateToRight();

            if (doClose)
            {
                // Dispatcher.Invoke with an async lambda returns its Task, so the close finishes
                // before this method returns.
                await Dispatcher.Invoke(async () => await CloseAnyHowElement(CogkTj6osK));
            }
        }

        /// <summary>
        /// Nothing is awaited, so the work menu is shown synchronously and the returned task is
        /// already complete.
        /// </summary>
        public async System.Threading.Tasks.Task ShowWorkMenu()
        {
            this.DesktopMenu.DetailView.ShowWorkMenu();
        }

		/// <summary>
		/// Runs the forward refresh through a run context under the desktop lock, or only logs when
		/// input is locked, and always logs the elapsed time. Stop is called in both catch and
		/// finally; stopping an already stopped Stopwatch has no effect. The logged time is
		/// whatever the context's stopwatch recorded.
		/// </summary>
		private async void ForwardClick()
		{
			var context = new DesktopRunContext();
			context.Owner = this;
			context.Stopwatch = new Stopwatch();
			try
			{
				if (InputLocked())
				{
					this.LogInfo("Desktop is locked", null, nameof(ForwardClick));
				}
				else
				{
					await CallWithLockIfFree(context.RunRefreshAsync, true);
				}
			}
			catch (Exception ex)
			{
				context.Stopwatch.Stop();
				this.LogException(ex, null, true, LogLevel.Error, nameof(ForwardClick));
			}
			finally
			{
				context.Stopwatch.Stop();
				this.LogDebug($"Desktop refreshed in {context.Stopwatch.ElapsedMilliseconds}ms", null, nameof(ForwardClick));
			}
		}

		/// <summary>
		/// Same lock pattern as ForwardClick, reading the stream instead, with no timing. Failures
		/// are logged with the method name.
		/// </summary>
		private async void RefreshClick()
		{
			try
			{
				if (InputLocked())
				{
					this.LogInfo("Desktop is locked", null, nameof(RefreshClick));
				}
				else
				{
					await CallWithLockIfFree(ReadStreamAsync, true);
				}
			}
			catch (Exception ex)
			{
				this.LogException(ex, null, true, LogLevel.Error, nameof(RefreshClick));
			}
		}

	/// <summary>
	/// Returns null unless the control is a UserControl that implements one of the two desktop user
	/// control interfaces. Unless it is a database object selector or caching is disabled, a cached
	/// instance is reused, and then no new element and no breadcrumb tag are created. A new tab
	/// registers the element, focuses it and adds a tag. Any exception is shown and null is
	/// returned.
	/// </summary>
	[UsedByPlugins]
	public async Task<IPluginObject> ShowIPluginObjectInTab(IPluginObject userControl, String caption, Boolean disableCache)
	{
		var that = this;
		IPluginObject result = userControl;
		if (!(userControl is UserControl) || ((userControl is IDesktopUserControl) == false && (userControl is IDesktopUserControlV2) == false))
			return null;

		var isNewTab = true;
		try
		{
			if (!(userControl is DatabaseObjectSelector.DatabaseObjectSelector) && !disableCache)
			{
				var cachedUserControl = await that.GetCachedUserControl(userControl) as IPluginObject;
				if (cachedUserControl != null)
				{
					isNewTab = false;
					result = cachedUserControl;
				}
			}

			if (isNewTab)
			{
				await that.CreateNewElement(result as UIElement, caption, null, true);
			}

			if (result is IDesktopUserControl desktopUserControl)
			{
				desktopUserControl.Focus();
			}
			else if (result is IDesktopUserControlV2 desktopUserControlV2)
			{
				desktopUserControlV2.Focus();
			}

			if (isNewTab)
			{
				// The caption argument was used for the new element. For the breadcrumb tag it is
				// replaced by this desktop's ToString(), and the tag is added only when that
				// string is non-null.
				caption = that.ToString();
				if (caption != null)
				{
					that.BreadCrumb.TagList.Add(new TagViewModel()
					{
						Identifier = that._backAndForwardIndex,
						Caption = caption
					});
				}
			}

			return result;
		}
		catch (Exception e)
		{
			var message = $"{that.GetType().Name}.ShowIPluginObjectInTab => Exception while creating user control clone";
			ClientMethods.ShowException(that, e, message);
			// Only ServerExceptionReinitialize is also written to the log; every failure is
			// shown and returns null.
			if (e is ServerExceptionReinitialize)
			{
				that.Log(e, message, false, LogLevel.Error);
			}
			return null;
		}
	}

    /// <summary>
    /// Opens the actions menu, this method is not invoked by a keyboard shortcut, the event has to be raised
    /// manually by a method.
    /// </summary>
    /// <returns></returns>
    public async Task OpenActionsMenu()
    {
        await DesktopMenu.OpenActionsMenu(this);
    }

    /// <summary>
    /// tries to dispose the current client, this is important since many plugins can be loaded and therefore
    /// there could be a limited amount of clients to be created without memory exceptions.
    /// </summary>
    /// <returns>a task that can be awaited to determine if the dialog was canceled or not</returns>
    public async Task<bool> TryDispose()
    {
        return await NodeEditorControl.TryDispose();
    }

        /// <summary>
        /// Shorter overload that passes fromDetailView as false.
        /// </summary>
        public async Task ShowObjectMethods(string objectName, UIElement placementTarget, bool fromMouse,
            bool fromInsert)
        {
            await ShowObjectMethods(objectName, placementTarget, fromMouse, fromInsert, false);
        }

        public async Task ShowObjectMethods(string objectName, UIElement placementTarget, bool fromMouse, bool fromInsert,
            bool fromDetailView)
        {
            await ObjectController.ShowObjectMethods(this, objectName, placementTarget, fromMouse, fromInsert, fromDetailView);
        }

        /// <summary>
        /// Refreshes a grid in Content with isSelectionLocked set during the refresh. The first
        /// variable's value is then refreshed the same way, but only when the variable list is
        /// non-empty, that value is non-null, and Content is an extended detail view.
        /// </summary>
        private async Task Dashboard_SearchRequested(SearchWaiter<VelrinexGrid>.RoutedEventArgsWithNewValue<VelrinexGrid> e)
        {
            if (Content is VelrinexGrid grid)
            {
                isSelectionLocked = true;
                await grid.RefreshAsync(false, null, false);
                isSelectionLocked = false;
            }

            if (!VariableList.Any())
                return;
            if (VariableList.First().Value == null)
                return;
            if (!(Content is VelrinexDetailViewEx))
                return;

            isSelectionLocked = true;
            await VariableList.First().Value.RefreshAsync(null, null, false);
            isSelectionLocked = false;
        }

        public void SwitchElementToPrevious(UIElement element)
        {
            // Climbs logical Parent links from TabControl's parent until an element of type
            // TabControl is found, then casts it to TabItem and delegates with this desktop. The
            // same walk is repeated in the other synchronous navigation methods below.
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).SwitchElementToPrevious(this, element);
        }

        public async Task<bool> SwitchElementToPreviousAsync(UIElement element)
        {
            // Unlike the synchronous overloads, the async ones look up the owning tab through
            // GetTabItemFromChildElement and return false when it finds none, rather than walking the parent
            // chain.
            var tab = BreadCrumb.GetTabItemFromChildElement(this);
            if (tab is null) return false;
            return await ((TabItem) tab).SwitchElementToPreviousAsync(this, element);
        }

        public void SwitchElements(UIElement element, UIElement newElement)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).SwitchElements(this, element, newElement);
        }

        public async Task<bool> SwitchElementsAsync(UIElement element, UIElement newElement)
        {
            var tab = BreadCrumb.GetTabItemFromChildElement(this);
            if (tab is null) return false;
            return await ((TabItem) tab).SwitchElementsAsync(this, element, newElement);
        }

        /// <summary>
        /// Takes the TabItem from the TabControl's selected item rather than walking the parent
        /// chain.
        /// </summary>
        public bool AddElement(UIElement uiElement, bool activateElement, bool dontCloseTab, bool jumpToParent, bool refreshNewElement = true)
        {
            var p = TabControl;

            return ((TabItem)p.SelectedItem).AddElement(this, uiElement, activateElement, dontCloseTab, jumpToParent, refreshNewElement);
        }

        public bool AddElement(UIElement uiElement, UIElement newElement, bool activateElement, bool dontCloseTab, bool jumpToParent, bool refreshNewElement)
        {
            var p = TabControl;
            return ((TabItem) p.SelectedItem).AddElement(this, uiElement, newElement, activateElement, dontCloseTab, jumpToParent, refreshNewElement);
        }

        public async Task<bool> AddElementAsync(UIElement element, bool activateElement, bool dontCloseTab, bool jumpToParent, bool refreshNewElement)
        {
            // Delegates to the full overload with newElement set to null.
            return await AddElementAsync(element, null, activateElement, dontCloseTab, jumpToParent, refreshNewElement);
        }

        /// <summary>
        /// Returns false when BreadCrumb finds no owning tab; otherwise returns the tab's own
        /// result.
        /// </summary>
        public async Task<bool> AddElementAsync(UIElement uiElement, UIElement newElement, bool activateElement, bool dontCloseTab, bool jumpToParent, bool refreshNewElement)
        {
            var tab = BreadCrumb.GetTabItemFromChildElement(this);
            if (tab is null) return false;
            return await ((TabItem) tab).AddElementAsync(this, uiElement, newElement, activateElement, dontCloseTab,
                jumpToParent, refreshNewElement);
        }

        public void RefreshElement(UIElement element)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).RefreshElement(this, element);
        }

        public void SwapElements(UIElement element1,UIElement element2)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).SwapElements(this, element1, element2);
        }

        public void ActivateElement(UIElement element)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).ActivateElement(this, element);
        }

        public bool RemoveElement(UIElement element, UIElement newElement, bool dontCloseTab = false, bool jumpToParentTab = false, bool refreshNewElement = true)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement) p).Parent;
            }

            return ((TabItem) p).RemoveElement(this, element, newElement, dontCloseTab, jumpToParentTab, refreshNewElement);
        }

        public async Task Search()
        {
            YVCv0tJgyQH.AEGBNNIPgv68< VelrinexTabItem>(Qhz4oH7icz, tabItem => (bool)v9OssTBiUR.UrGCsPCyVp(tabItem));
        }

        public async Task AddNew()
        {
            // Starts an edit with the preset options for creating a new object.
            await Edit(EditOptionsHelper.EditOptionsNew);
        }

        /// <summary>
        /// Prepares the options using whether the active object is a document object, applies
        /// forced inline editing, and then checks edit access against those final options. When
        /// access is denied the invoke is skipped; otherwise the object invoker runs with no object
        /// and the prepared options.
        /// </summary>
        public async Task Edit(EditOptions editOptions = null)
        {
            editOptions = await PrepareEdit(editOptions, IsActiveObjectDocumentObject);
            ApplyForceInline(editOptions);
            if (await CheckAccess(AccessFunction.UI, null, AccessRight.Edit, editOptions) == false)
            {
                return;
            }

            await ObjectInvoker.Invoke(null, editOptions);
        }

    private async Task RunNodeEditorScheduledTaskAsync()
    {
        // Only a desktop inside a NodeEditorControl takes part in the scheduled task; otherwise
        // this does nothing.
        if (this.FindVisualParent<NodeEditorControl>() is not null and var nodeEditorControl)
        {
            await nodeEditorControl.OnScheduledTaskTimerElapsed();
        }
    }

    private void SendEMail()
    {
        // Only a desktop whose Content is a VelrinexEMail can send; the as-cast yields null for
        // any other content or for no content.
        var detailView = (Content as VelrinexEMail);
        if (detailView is null)
            return;

        Sender.Send(detailView, this);
    }

		public bool IsFullTextFilter
		{
			// Without a transformation toggler the filter counts as full-text. With one, the
			// toggler's state is returned.
			get
			{
				if (this.TransformationToggler == null)
				{
					return true;
				}
				else
					return this.TransformationToggler.IsFullTextActive;
			}
			// The filter is applied only when a toggler exists. true expands the search row, while
			// false leaves its height unchanged. The search layout is updated in every case.
			set
			{
				if (this.TransformationToggler != null) 
				{
					this.ApplyFullTextFilter(this.TransformationToggler, value);
				}

				if (value == true)
				{
					this.RowSearchBox.Height = GridLength.Auto;
					this.RowSearchBox.MinHeight = 44;
				}

				this.UpdateSearchLayout();

			}
		}

        /// <summary>
        /// On a thread-pool thread, waits 500 ms, then checks whether the upload for the setting
        /// has finished. If not, it shows the loading state on the UI thread through a synchronous
        /// Invoke and calls the two-argument UploadFinished. The sleep blocks the pool thread, not
        /// the UI thread.
        /// </summary>
        internal async Task LoadSettingsAsync(string dbObjectName, string currentSetting)
        {
            await Task.Run(() =>
            {
                Thread.Sleep(500);

                if (!ApplicationHelper.Instance.Navigation.UploadFinished(currentSetting))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        this.ShowLoadingInTab();
                    });

                    ApplicationHelper.Instance.Navigation.UploadFinished(dbObjectName, currentSetting);
                }
            });
        }

        /// <summary>
        /// Raises MailFormOpenRequest with plain routed args when no address is given, and with
        /// mail args carrying the address otherwise. The handler is copied to a local first so it
        /// cannot become null between the check and the call. With no subscribers nothing happens.
        /// </summary>
        public async Task NewMail(string mailAdress)
        {
            if (mailAdress == null)
            {
                RoutedEventHandler handler = this.MailFormOpenRequest;

                if (handler != null)
                {
                    handler(this, new RoutedEventArgs());
                }
            }
            else
            {
                RoutedEventHandler handler = this.MailFormOpenRequest;

                if (handler != null)
                {
                    handler(this, new RoutedEventArgsMail(mailAdress));
                }
            }
        }

        /// <summary>
        /// Only the first out value from the connector is returned; the other three are discarded.
        /// </summary>
        private string ResolveObjectName(VelrinexObject @object)
        {
            string tmp = "";
            string tmp_intro = "";
            string tmp_object_text = "";
            string tmp_short_user_full = "";
            Connector.GetVelrinexObjectTypeFields(@object.Name, out tmp, out tmp_intro, out tmp_object_text, out tmp_short_user_full);
            return tmp;
        }
	}
}
