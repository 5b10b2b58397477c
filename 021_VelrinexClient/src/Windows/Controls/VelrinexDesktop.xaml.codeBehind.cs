/*
 * Holds the per-desktop state of the VelrinexDesktop control and exposes it through properties.
 * Most properties simply read or write a private field. A few derive their answer from the current
 * MainContent or from ExtraElements, such as whether a hierarchy is shown, which title is active,
 * and whether a dashboard sits at the root. Instance fields belong to one desktop, while
 * defaultState is shared by all desktops.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Controls;


namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : UserControl, IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, IDisposable, ISpinningWheelContainer
	{
        #region PRIVATE VARIABLES

        private readonly ListBox _listBox;
        private readonly TextBlock measureTextBlock;
        private readonly DataLoading.DataLoader contentLoader;
        private readonly Desktop.DesktopPrintManager.DesktopPrintManager desktopPrinter;
        private readonly DesktopSettingsManager _settingsManager;
        private readonly FrameworkElement _mainWindow;
        private bool fullScreenFlag;
        private bool isInitialized;
        /// <summary>
        /// Read and written through BackAndForwardIndex. No bounds check is made against
        /// BackAndForwardElements, so the value can point past the list.
        /// </summary>
        private int _backAndForwardIndex;
        private bool isBusy;
        private Button quickButton;
        private Velrinex.Forms.VelrinexPopupMenu _headerContextMenu;
        private Button clearButton;
        private TextBox inputBox;
        private DispatcherTimer refreshTimer;
        private DesktopMenu activeMenu;
        private VelrinexGrid DataGrid;
        private Grid backgroundGrid;
        private bool focusRequested;
        private ToolButtonsViewModel toolButtons;
        private HierarchicalObjectManager hierarchyManager;
        private IAppLinkNavigator linkNavigator;
        private ImageSource taskbarIcon;
        private bool returnToParent;
        private object attachment;
        private bool _variablesVisible;
        private DocumentPanel docPanel;
        private readonly ObservableCollection<DesktopExtensionViewModel> extensions;
        private ObjectSelectionData selectionData;
        private Action<object, StartAppEventArgs> startAppHandler;
        private IServerConnector serverConnector;
        private ILuaFactory luaFactory;
        private DesktopMenuDoObjectEventHandler desktopMenuDoObjectHandler;
        private CloseDesktopEventHandler closeDesktopHandler;
        private DoChangeClientEventHandler changeClientHandler;
        private RoutedEventHandler backClickHandler;
        private RoutedEventHandler backgroundPictureChangedHandler;
        private RoutedEventHandler backgroundIntervalChangedHandler;
        private RoutedEventHandler dismissHandler;
        private EventHandler _changedHandler;
        private EventHandler activeControlChangedHandler;
        private AfterSelectRowEventHandler afterSelectRowHandler;
        private RoutedEventHandler _routedHandler;
        private bool isSearchActive;
        private RoutedEventHandler designClickHandler;
        public VelrinexApp ActionsApp;
        private RoutedEventHandler changeFilterHandler;
        /// <summary>
        /// Fields without an access modifier default to private. These start as null and stay null
        /// until other code assigns them.
        /// </summary>
        List<ToolButtonViewModel> toolButtonList = null;
        List<DesktopExtensionModel> extensionModels = null;
        string SelectedDesignLogoFilePath = null;
        IconSetProperties currentIconSetProperties = null;
        private bool hideEditFlag;
        private bool isRefreshing;
        /// <summary>
        /// Shared by every VelrinexDesktop instance because it is static. Changing it affects all
        /// open desktops.
        /// </summary>
        internal static readonly DesktopStateHolder defaultState;
        private RoutedEventHandler embeddedControlChanged;
        private RoutedEventHandler actionHandler;
        private RoutedEventHandler navigateHandler;
        private bool hasViewLoaded;
        private List<string> pathSegments;

        SearchWaiter<VelrinexGrid> _timer;

        /// <summary>
        /// Created together with the instance and marked readonly, so the reference is never null
        /// and never replaced. Its contents can still change.
        /// </summary>
        private readonly List<FrameworkElement> ChildElements = new List<FrameworkElement>();
        FrameworkElement focusTarget = null;
        bool isSelectionLocked = false;

        ChangeTabItemHeaderEventHandler changeTabItemHeaderHandler = null;

        private RoutedEventHandler loadedHandler;
        private RoutedEventHandler hideTabLoadingHandler;
        /// <summary>
        /// Starts at zero for each desktop instance.
        /// </summary>
        private int loadingCount = 0;
        private bool isDragging;
        private bool isAttached;

        /// <summary>
        /// A private readonly lock object, so only this class can lock on it. Every lock on it
        /// refers to the same object for the life of the instance.
        /// </summary>
        private readonly object _renderFormularLocker = new object();

        private readonly SolidColorBrush _searchFontColorBrush;

        private bool isTemplateApplied;

        private string breadCrumbText = null;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Returns the ExtraElements list itself rather than a copy. A caller that adds or removes
        /// items changes the list this desktop uses.
        /// </summary>
        public List<UIElement> BackAndForwardElements
        {
            get { return ExtraElements; }
        }

        public Desktop.DesktopPrintManager.DesktopPrintManager PrintManager
        {
            get
            {
                return desktopPrinter;
            }
        }

        public DesktopSettingsManager SettingsManager
        {
            get
            {
                return _settingsManager;
            }
        }

        /// <summary>
        /// The "as" cast gives null when _mainWindow is null or does not implement IMainWindowV2,
        /// so callers must check the result.
        /// </summary>
        public Velrinex.Client.Windows.Controls.Desktop.IMainWindowV2 MainWindow
        {
            get
            {
                return this._mainWindow as Velrinex.Client.Windows.Controls.Desktop.IMainWindowV2;
            }
        }

        public ToolButtonsViewModel IconsVisibility
        {
            get { return toolButtons; }
            set
            {
                toolButtons = value;
            }
        }

        public HierarchicalObjectManager HierarchicalObjectManager
        {
            get { return hierarchyManager; }
            set
            {
                hierarchyManager = value;
            }
        }

        public IAppLinkNavigator AppLinkNavigator
        {
            get { return linkNavigator; }
            set
            {
                linkNavigator = value;
            }
        }

        /// <summary>
        /// Calls through MainWindow without a null check, so it throws if the main window is not an
        /// IMainWindowV2.
        /// </summary>
        public void ShowDesktopTab()
        {
            this.MainWindow.GoToDesktop(this);
        }

        public ImageSource TaskbarImage
        {
            get { return taskbarIcon; }
            set
            {
                taskbarIcon = value;
            }
        }

        public bool GoBackToParent
        {
            get { return returnToParent; }
            set
            {
                returnToParent = value;
            }
        }

        public DesktopMenu DesktopMenu
        {
            get
            {
                return activeMenu;
            }

            set
            {
                activeMenu = value;
            }
        }

        public Velrinex.Forms.VelrinexPopupMenu HeaderContextMenu
        {
            get
            {
                return this._headerContextMenu;
            }
        }

        /// <summary>
        /// Full-screen mode hides the search box and normal mode shows it again.
        /// </summary>
        public bool FullScreen
        {
            get
            {
                return this.fullScreenFlag;
            }
            set
			{
				// Returns early when the value is unchanged, so assigning the same value twice
				// leaves the search box's visibility untouched. Setting true from false collapses
				// the box, and setting false afterwards makes it visible again.
				if (this.fullScreenFlag == value)
				{
					return;
				}
				this.fullScreenFlag = value;
				this.StackPanelSearchBoxV2.Visibility = (value ? Visibility.Collapsed : Visibility.Visible);
			}
		}

		public object AttachmentObject
		{
			get
			{
				return this.attachment;
			}
			set
			{
				this.attachment = value;
			}
		}

		public bool VariablesVisible
		{
			get
			{
				return this._variablesVisible;
			}
			set
			{
				this._variablesVisible = value;
			}
		}

		public DocumentPanel DocumentPanel
		{
			get
			{
				return this.docPanel;
			}
			// Private setter, so only this class can replace the panel, while any caller can read
			// it.
			private set
			{
				this.docPanel = value;
			}
		}

		/// <summary>
		/// Checks the detail view's IsHierarchical flag first, then the grid's flag, then whether
		/// MainContent is itself a HierarchicalObjectManager. Any other content, including null,
		/// gives false.
		/// </summary>
		internal bool IsHierarchyContainer()
		{
			VelrinexDetailViewEx detailView = this.MainContent as VelrinexDetailViewEx;
			VelrinexGrid grid = this.MainContent as VelrinexGrid;
			if (detailView != null && detailView.IsHierarchical)
			{
				return true;
			}
			if (grid != null && grid.IsHierarchical)
			{
				return true;
			}
			return this.MainContent is HierarchicalObjectManager;
		}

		/// <summary>
		/// True only when the first entry of ExtraElements is a VelrinexDashboard. Later entries
		/// are ignored.
		/// </summary>
		public bool IsDashboardTheRootElement
		{
			get
			{
				// The count check keeps an empty list from throwing on index zero and makes it
				// return false.
				if (this.ExtraElements.Count >= 1)
				{
					return this.ExtraElements[0] is VelrinexDashboard;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Gives the detail view's TabCaption or the grid's ObjectCaption when that content is
		/// hierarchical, and null otherwise. A HierarchicalObjectManager as MainContent also yields
		/// null, even though IsHierarchyContainer returns true for it.
		/// </summary>
		internal string GetActiveTitle()
		{
			VelrinexDetailViewEx detailView = this.MainContent as VelrinexDetailViewEx;
			if (detailView != null && detailView.IsHierarchical)
			{
				return detailView.TabCaption;
			}
			VelrinexGrid grid = this.MainContent as VelrinexGrid;
			if (grid != null && grid.IsHierarchical)
			{
				return grid.ObjectCaption;
			}
			return null;
		}

		/// <summary>
		/// Returns the single readonly ObservableCollection created for this desktop. Anyone bound
		/// to it sees later additions and removals.
		/// </summary>
		public ObservableCollection<DesktopExtensionViewModel> DesktopExtensions
		{
			get
			{
				return this.extensions;
			}
		}


        /// <summary>
        /// A plain pass-through with no validation. The caller decides which values are meaningful
        /// for BackAndForwardElements.
        /// </summary>
        public int BackAndForwardIndex
        {
            get { return _backAndForwardIndex; }
            set { _backAndForwardIndex = value; }
        }

        /// <summary>
        /// Stores whatever selection object is assigned, null included, without copying it.
        /// </summary>
        public ObjectSelectionData ObjectSelection
        {
            get { return selectionData; }
            set { selectionData = value; }
        }

        #endregion
    }
}
