using Velrinex.Client.Windows.Basics;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Database;
namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Container for Velrinex Desktop items
/// </summary>
public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable
{
    #region Public Fields

    /// <summary>
    /// Special Text for filtering [LIKE]
    /// </summary>
    public string StoreFilterText;

    #endregion

    #region Private Fields

    /// <summary>
    /// Newsposts
    /// </summary>
    private NewsPanel newsPanel;


    /// <summary>
    /// GUID for Filter "GUID = 'xyz'" 
    /// </summary>
    private string selectedGuid = string.Empty;

    #endregion

    #region Layout Fields

    /// <summary>
    /// Main layout grid
    /// </summary>
    internal Grid GridMain;

    /// <summary>
    /// Grid holding the boxes
    /// </summary>
    internal Grid GridBoxes;

    /// <summary>
    /// Grid holding the attachments
    /// </summary>
    internal Grid GridAttachments;

    #endregion

    #region Public Constructors

    /// <summary>
    /// Default Ctor
    /// </summary>
    /// <param name="desktop">Actual Desktop</param>
    /// <param name="connector">Actual Connector</param>
    public VelrinexBoxes(VelrinexDesktop desktop, IServerConnector connector)
    {
        StoreFilterText = string.Empty;

        InitializeComponent();
        // Marks the panel as its own focus scope, so WPF tracks a logical focused element for it
        // separately from the rest of the window.
        FocusManager.SetIsFocusScope(this, true);

        Desktop = desktop;
        Connector = connector;
        newsPanel = new NewsPanel(connector, selectedGuid);
        GridMain.Children.Add(newsPanel);

        // Attached once for the lifetime of the control and never detached, not even in Dispose.
        KeyDown += OnKeyDown;
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Call to desktop
    /// </summary>
    private VelrinexDesktop Desktop { get; set; }

    /// <summary>
    /// Connectoroptions
    /// </summary>
    private IServerConnector Connector { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Add a new box
    /// </summary>
    /// <returns></returns>

    public async Task<bool> AddNew()
    {
        // Always reports success once AddBox completes; a failed server read inside ShowBoxes only
        // logs and still returns true here.
        await AddBox();
        return true;
    }

    /// <summary>
    /// Property CanAddNew?
    /// </summary>
    public bool CanAddNew => true;

    /// <summary>
    /// Property CanDelete?
    /// </summary>
    public bool CanDelete => false;

    /// <summary>
    /// Property CanEdit?
    /// </summary>
    public bool CanEdit => false;

    /// <summary>
    /// Close ( not supported by boxes)
    /// </summary>
    /// <returns></returns>
    public Task<bool> Close()
    {
        return Task.FromResult(true);
    }

    /// <summary>
    /// Delete procedure by select a box and delete it
    /// </summary>
    /// <returns></returns>
    public async Task<bool> DeleteAsync()
    {
        return true;
    }

    /// <summary>
    /// Designmode?
    /// </summary>
    public bool DesignMode => false;

    /// <summary>
    /// Set designmode method
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public Task SetDesignMode(bool value)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Edit a selected box manual by overview dialog
    /// </summary>
    /// <param name="editMode"></param>
    /// <returns></returns>
    public async Task<bool> Edit(EditOptions editMode = null)
    {
        return true;
    }

    /// <summary>
    /// Refresh all loaded boxes
    /// </summary>
    /// <returns></returns>
    public async Task Refresh()
    {
        await ShowBoxes();
        // ShowBoxes has already loaded the news for selectedGuid, so a refresh requests the news
        // twice.
        await ShowNews(selectedGuid);
    }

    /// <summary>
    /// Setting Type (undefined)
    /// </summary>
    public List<DatabaseObjectContainerSettingType> SettingTypes => null;

    /// <summary>
    /// Filter an item box
    /// </summary>
    /// <param name="filtertext">Crossreference Text</param>
    /// <param name="filter">Filter Object</param>
    /// <returns></returns>
    public async Task Filter(string filtertext, cFilter filter)
    {
        // The text is kept after this call, so later Refresh and AddBox calls apply the same LIKE
        // filter until another Filter call replaces it.
        StoreFilterText = filtertext;
        await ShowBoxes();
    }

    /// <summary>
    /// Move Down (not supported by boxes)
    /// </summary>
    /// <param name="extendSelection"></param>
    public void MoveDown(bool extendSelection)
    {
        return;
    }

    /// <summary>
    /// Move Left (not supported by boxes)
    /// </summary>
    /// <param name="extendSelection"></param>
    public void MoveLeft(bool extendSelection)
    {
        return;
    }

    /// <summary>
    /// Move Page Down (not supported by boxes)
    /// </summary>
    /// <param name="extendSelection"></param>
    public void MovePageDown(bool extendSelection)
    {
        return;
    }

    /// <summary>
    /// Move Page Up (not supported by boxes)
    /// </summary>
    /// <param name="extendSelection"></param>
    public void MovePageUp(bool extendSelection)
    {
        return;
    }

    /// <summary>
    /// Move Right (not supported by boxes)
    /// </summary>
    /// <param name="extendSelection"></param>
    public void MoveRight(bool extendSelection)
    {
        return;
    }

    /// <summary>
    /// Move Up (not supported by boxes)
    /// </summary>
    /// <param name="extendSelection"></param>
    public void MoveUp(bool extendSelection)
    {
        return;
    }

    /// <summary>
    /// Release desktop and connector
    /// </summary>
    public void Dispose()
    {
        // After Dispose, any ShowBoxes, ShowNews or AddBox call dereferences a null Connector and
        // throws NullReferenceException.
        Desktop = null;
        Connector = null;
        StoreFilterText = string.Empty;
    }

    /// <summary>
    /// Keydown Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        // Escape with any modifier held, and every other key, is left unhandled and keeps routing
        // to outer elements.
        if (Keyboard.Modifiers != ModifierKeys.None) return;

        if (e.Key != Key.Escape) return;

        // Marking a plain Escape as handled stops it from reaching the enclosing desktop or
        // window.
        e.Handled = true;
    }

    /// <summary>
    /// Retrive GUID for selected boxes
    /// </summary>
    /// <returns></returns>
    public List<string> GetSelectedGUIDS()
    {
        var RetVal = new List<string>();

        // An empty guid means nothing is selected, so callers get an empty list rather than a list
        // holding an empty string.
        if (selectedGuid != string.Empty)
            RetVal.Add(selectedGuid);

        return RetVal;
    }
    /// <summary>
    /// Add a new box (just add it and refresh the panel)
    /// </summary>
    /// <returns></returns>
    private async Task AddBox()
    {
        Box nbox = new Box(null, Connector, Desktop);

        // The placeholder stays visible only if the reload finds no rows; when rows come back,
        // ShowBoxes clears the grid and rebuilds it from the server.
        GridBoxes.Children.Add(nbox);

        await ShowBoxes();
    }

    /// <summary>
    /// Show and refresh all boxes
    /// </summary>
    public async Task ShowBoxes()
    {
        // The top level is queried with an empty parent GUID at level 0; the deeper levels are
        // reached by recursion.
        await ShowBoxes(String.Empty, 0);

        await ShowNews(selectedGuid);
    }

    /// <summary>
    /// Show and refresh all boxes (special parent and level)
    /// </summary>
    /// <param name="parentGuid">Parent Box GUID</param>
    /// <param name="level">Level</param>
    /// <returns></returns>
    public async Task ShowBoxes(string parentGuid, int level)
    {
        var myFilter = new cFilter(BoxNews.sNewsGuidTArtikel, BoxNews.sNewsGuidTArtikel.db, null);

        // An empty StoreFilterText is still passed as the LIKE value.
        myFilter.AddLike(new ValuePair(BoxNews.sNewsGuidTArtikel, StoreFilterText));

        // Level and parent are ANDed with the text filter, so a child box that does not match the
        // text is not returned either.
        myFilter.AddAND(new ValuePair(BoxNews.sKLevel, level));
        myFilter.AddAND(new ValuePair(BoxNews.sKParentGuid, parentGuid));

        var Data = await Connector.GetAsync(BoxNews.sTBoxNews, myFilter);

        // The server reports errors as a JMessage instead of a table; the error is logged and the
        // boxes already shown stay as they are.
        if (Data?.GetType() == typeof(JMessage))
        {
            var Msg = (JMessage)Data;

            await LogCentral.Current.LogError(Msg.Message);

            return;
        }

        JTable dtBoxes;

        if (Data != null)
            dtBoxes = (JTable)Data;
        else
            return;

        // An empty result leaves the current boxes in the grid and shows a message in the news
        // panel.
        if (dtBoxes.Rows.Count == 0)
        {
            BuildErrorMessage(Msg.Found(FallbackKey.NoBoxesFound));

            return;
        }
        else if (level == 0)
            GridBoxes.Children.Clear();

        var i = 0;

        if (level == 0)
            GridBoxes.Children.Clear();

        while (i < dtBoxes.Rows.Count)
        {
            // Only rows whose parent column equals parentGuid become boxes; any other row in the
            // result is skipped.
            if (parentGuid == dtBoxes.Rows[i][BoxNews.sKParentGuid].ToString())
            {
                var nbox = new Box(null, Connector, Desktop);

                // This is a direct cast, so the column must hold a string; any other type throws
                // InvalidCastException.
                nbox.GUID = (string)dtBoxes.Rows[i][BoxNews.sKNewsGuidTArtikel];
                nbox.Name = (string)dtBoxes.Rows[i][BoxNews.sKNewsTitel];

                // The column text is parsed with bool.Parse, which accepts "True" or "False" in
                // any letter case; any other text throws FormatException and stops the whole
                // rebuild.
                nbox.Active = bool.Parse(dtBoxes.Rows[i][BoxNews.sKBoxActive].ToString());

                var nid = GridBoxes.Children.Add(nbox);

                // The walk is depth-first: the full subtree of a box is requested, one server call
                // per level, before its next sibling is handled. Each child query uses this row's
                // GUID as parent and level + 1; for example, a box at level 0 queries its children
                // at level 1.
                await ShowBoxes(dtBoxes.Rows[i][BoxNews.sKNewsGuidTArtikel].ToString(), level + 1);
            }

            i++;
        }
    }

    /// <summary>
    /// Refresh Newspost (with xref check)
    /// </summary>
    /// <param name="boxGuid">Box GUID</param>
    public async Task ShowNews(string boxGuid)
    {
        var myFilter = new cFilter(Tnews.sNewsKategorie, BoxNews.sNewsKategorie.db, null);

        myFilter.AddEquals(new ValuePair(Tnews.sNewsKategorie, boxGuid));
        // Only news flagged active is requested, so a box whose posts are all inactive shows the
        // no-news message.
        myFilter.AddAND(new ValuePair(Tnews.sNewsAktiv, true));

        var Data = await Connector.GetAsync(Tnews.sTNews, myFilter);

        // An error reply is only logged, and the previous posts stay in the panel.
        if (Data?.GetType() == typeof(JMessage))
        {
            var Msg = (JMessage)Data;

            await LogCentral.Current.LogError(Msg.Message);

            return;
        }

        JTable dtNews;

        if (Data != null)
            dtNews = (JTable)Data;
        else
            return;

        // An empty result replaces the posts with a message frame that carries selectedGuid.
        if (dtNews.Rows.Count == 0)
        {
            BuildErrorMessage(Msg.Found(FallbackKey.NoNewsFound, selectedGuid));

            return;
        }
        else
            BuildNews(dtNews);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Builds the layout of the container
    /// </summary>
    private void InitializeComponent()
    {
        GridMain = new Grid();
        GridBoxes = new Grid();
        GridAttachments = new Grid();

        GridMain.Children.Add(GridBoxes);
        GridMain.Children.Add(GridAttachments);

        Content = GridMain;
    }

    /// <summary>
    /// Error Message binding builder
    /// </summary>
    /// <param name="Message">Messagetext</param>
    private void BuildErrorMessage(string Message)
    {
        // The panel is cleared first, so the message frame is the only child left.
        newsPanel.Children.Clear();

        var nMessages = new FrameError(Message);

        newsPanel.Children.Add(new FrameNews(null, nMessages));
    }

    /// <summary>
    /// Newspost builder
    /// </summary>
    /// <param name="dtNews">DataTable for data</param>
    private void BuildNews(JTable dtNews)
    {
        // Posts from an earlier box are removed before the new rows are added.
        newsPanel.Children.Clear();

        if (dtNews.Rows.Count > 0)
            selectedGuid = dtNews.Rows[0][new cValuePair(0).Name].ToString();

        var i = 0;

        while (i < dtNews.Rows.Count)
        {
            var nInit = new InitFrameNews();

            var nNews = new FrameNews(nInit);

            // TargetRow holds the row index in this result, so it matches row order only until the
            // next reload.
            nNews.TargetRow = i;
            nNews.Title = dtNews.Rows[i][Tnews.sNewsTitel].ToString();
            nNews.ShortText = dtNews.Rows[i][Tnews.sNewsKurztext].ToString();
            nNews.ImagesSource = dtNews.Rows[i][Tnews.sNewsImageCrossReference].ToString();

            nNews.LongtextContent = dtNews.Rows[i][Tnews.sNewsLangtext].ToString();

            newsPanel.Children.Add(nNews);

            i++;
        }
    }
    #endregion

    /// <summary>
    /// A single news box
    /// </summary>
    public sealed partial class Box : Border
    {
        #region Private Fields

        /// <summary>
        /// Box is active
        /// </summary>
        private bool isActive;

        /// <summary>
        /// Box is busy
        /// </summary>
        private bool isBusy;

        /// <summary>
        /// Panel holding this box
        /// </summary>
        private readonly BoxesPanel parentPanel;

        /// <summary>
        /// Connectoroptions
        /// </summary>
        private readonly IServerConnector connector;

        /// <summary>
        /// Call to desktop
        /// </summary>
        private readonly VelrinexDesktop desktop;

        /// <summary>
        /// Context menu of the box
        /// </summary>
        private DesktopMenu menu;

        /// <summary>
        /// Box GUID
        /// </summary>
        private string guid;

        /// <summary>
        /// Box title
        /// </summary>
        private string name;

        /// <summary>
        /// Click handler of the box
        /// </summary>
        private RoutedEventHandler clickHandler;

        #endregion

        #region Public Properties

        /// <summary>
        /// Box GUID
        /// </summary>
        public string GUID
        {
            get => guid;
            set => guid = value;
        }

        /// <summary>
        /// Box title
        /// </summary>
        public new string Name
        {
            get => name;
            set => name = value;
        }

        /// <summary>
        /// Level of the box, taken from its panel
        /// </summary>
        public int Level => parentPanel.Level;

        /// <summary>
        /// Box is active (changes the appearance)
        /// </summary>
        public bool Active
        {
            get => isActive;
            set
            {
                // The field is stored first, and the brushes are set again on every assignment,
                // even when the value does not change: white for active, light gray with a gray
                // border for inactive.
                isActive = value;

                if (value)
                {
                    Background = Brushes.White;
                    BorderBrush = Brushes.White;
                }
                else
                {
                    Background = Brushes.LightGray;
                    BorderBrush = Brushes.Gray;
                }
            }
        }

        #endregion
    }
}
