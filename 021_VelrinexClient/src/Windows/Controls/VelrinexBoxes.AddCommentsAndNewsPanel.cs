/*
 * Loads a box's stored comments into a comments panel and provides a scrollable news panel for
 * posting announcements. AddComments opens a server-backed table for the box, filtered by box GUID
 * and ordered by zebid, and appends one Comment element per row. NewsPanel is a ScrollViewer
 * around a vertical StackPanel whose first child is a watermark text box. Pressing Enter there
 * sends the typed text as an insert and then clears the box. RefreshNews only raises DoRefresh,
 * leaving reloading to whoever subscribes.
 */
namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using Velrinex.Client.Common.DataLayer;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Database;
    using Velrinex.Forms;
    using Velrinex.Types;

    public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable
    {
        #region Public Classes

        /// <summary>
        /// Holds the Comments for a special ID + Field (Table)
        /// </summary>
        public partial class CommentsPanel : StackPanel
        {
            public async Task AddComments()
            {
                // Only these three columns are requested, and they are exactly the ones read from
                // each row below.
                cFieldNames fields = new cFieldNames()
                {
                    "text",
                    "zebid",
                    "change_by"
                };

                // The table name is built from the panel's DatabaseObjectName, so a panel for
                // object "Box" reads from "Box_Comments".
                ServerConnectorDataTable comments =
                    new ServerConnectorDataTable(Connector, string.Format("{0}_Comments", DatabaseObjectName), fields);

                // Restricts the rows to comments whose bguid equals this panel's BoxGUID.
                var filter = new cFilter()
                {
                    Comparisons = { new cFilterComparison("bguid", Velrinex.Types.eFieldComparison.Equal, BoxGUID) }
                };

                var order = new cOrderBy()
                {
                    OrderByFields = { new cOrderByField("zebid", true) }
                };

                // Open is awaited so Rows is filled before the loop reads it.
                await comments.Open(filter, order, null);

                // Rows are appended after any existing children without clearing them, so each
                // further call adds the same comments again.
                foreach (IDataRow row in comments.Rows)
                {
                    // zebid is converted to DateTime, so a value that cannot convert throws and
                    // stops the remaining rows from being added.
                    Children.Add(new Comment(Connector,
                        this.newsPanel, this.newsBox,
                        Convert.ToString(row["text"]),
                        Convert.ToDateTime(row["zebid"]),
                        Convert.ToString(row["change_by"])));
                }
            }
        }

        public partial class NewsPanel : ScrollViewer
        {
            /// <summary>
            /// Text box that is child zero of ItemsPanel, so every element added through Children
            /// appears below it.
            /// </summary>
            private readonly VelrinexTextBoxWatermark Watermark;
            private readonly StackPanel ItemsPanel;
            private readonly Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector;
            private string boxGuid;

            private Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector Connector
            {
                get { return this.connector; }
            }

            /// <summary>
            /// Read when each announcement is built, so setting it after construction changes where
            /// later posts go.
            /// </summary>
            public string BoxGUID
            {
                get
                {
                    return this.boxGuid;
                }

                set
                {
                    this.boxGuid = value;
                }
            }

            /// <summary>
            /// Returns the inner StackPanel's collection rather than the ScrollViewer's, so added
            /// items scroll with the text box.
            /// </summary>
            public UIElementCollection Children
            {
                get
                {
                    return this.ItemsPanel.Children;
                }
            }

            public Users StoredUsers;
            public NewsPanel(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector, string boxGuid)
            {
                this.StoredUsers = new Users();

                this.connector = connector;
                this.BoxGUID = boxGuid;
                this.ItemsPanel = new StackPanel();
                // The StackPanel becomes the scrollable content and holds the text box and all
                // later items.
                this.Content = this.ItemsPanel;
                this.ItemsPanel.Orientation = Orientation.Vertical;
                this.Background = Brushes.Transparent;

                this.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                this.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

                this.Watermark = new VelrinexTextBoxWatermark();
                this.Watermark.TextWrapping = TextWrapping.Wrap;
                this.Watermark.TextBlockWatermark.FontSize = 12;
                this.Watermark.Margin = new Thickness(4, 4, 4, 4);
                this.Watermark.Width = 470;
                this.Watermark.MinHeight = 30;
                // Both foregrounds copy this panel's Foreground once, so a later change to
                // Foreground does not reach the text box.
                this.Watermark.WatermarkForeground = this.Foreground;
                this.Watermark.WatermarkValueForeground = this.Foreground;

                this.Watermark.Unloaded += this.OnPanelUnloaded;
                this.Watermark.Loaded += this.OnPanelLoaded;
                this.Watermark.KeyDown += this.OnSearchKeyDown;

                this.Watermark.TextWatermark = "Write your Announcement (Enter to Post)...";

                this.ItemsPanel.Children.Add(this.Watermark);
            }

            #region Public Events

            /// <summary>
            /// Triggers Refresh
            /// </summary>
            public event EventHandler DoRefresh;

            #endregion Public Events

            private void OnSearchKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
            {
                // Only a plain Enter posts. Any other key, or Enter with Shift, Ctrl or Alt held,
                // returns without posting.
                if (e.Key != Key.Enter)
                    return;
                if (Keyboard.Modifiers != ModifierKeys.None)
                    return;
                // Empty text is ignored, but whitespace-only text is not empty and is still
                // posted.
                if (this.Watermark.Text != string.Empty)
                {
                    this.AddAnnouncement(this.Watermark.Text);
                    // The box is cleared right after the insert is started, not after it
                    // completes.
                    this.Watermark.Text = string.Empty;
                }
            }

            /// <summary>
            /// Returns without waiting for the insert, and does not add the new item to the panel
            /// itself.
            /// </summary>
            public void AddAnnouncement(string text)
            {
                cFields comment = new cFields();
                comment.Add("bguid").Value = this.BoxGUID;
                comment.Add("type").Value = "announcement";
                comment.Add("text").Value = text;
                // The insert goes to "mb_comments" with type "announcement", while AddComments
                // reads from a table named after the comments panel's database object.
                _ = this.Connector.InsertRecord("mb_comments", comment);
                this.Focus();
            }

            public void RefreshNews()
            {
                // With no subscribers the event is null, so nothing is raised. Otherwise the panel
                // is passed as sender.
                if (this.DoRefresh != null)
                    this.DoRefresh(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
