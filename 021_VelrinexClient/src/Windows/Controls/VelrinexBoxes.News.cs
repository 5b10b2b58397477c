using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBoxes
    {
        /// <summary>
        /// The container's delete: boxes are not deleted from here (DeleteAsync).
        /// </summary>
        public Task<bool> Delete()
        {
            return DeleteAsync();
        }

        public sealed partial class Box
        {
            /// <summary>
            /// A box of panel bp (none while it is only a placeholder) showing its Name.
            /// </summary>
            public Box(BoxesPanel bp, IServerConnector connector, VelrinexDesktop desktop)
            {
                this.desktop = desktop;
                this.connector = connector;
                this.parentPanel = bp;
                this.Width = 120;
                this.Height = 170;
                this.BorderThickness = new Thickness(1);
                this.CornerRadius = new CornerRadius(6);
                this.Padding = new Thickness(4);
                var text = new TextBlock { TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Bottom };
                this.Child = text;
                // Name is set after construction, so the text is taken when the box is shown.
                this.Loaded += (sender, e) => text.Text = this.Name;
            }
        }
    }

    /// <summary>
    /// A column of the news tables: its name and the table it belongs to (db).
    /// </summary>
    public sealed class NewsColumn
    {
        public NewsColumn(string db, string name)
        {
            this.db = db;
            this.Name = name;
        }

        public string db { get; }

        public string Name { get; }

        public static implicit operator string(NewsColumn column) => column.Name;

        public override string ToString() => this.Name;
    }

    /// <summary>
    /// The table of the news boxes and its columns.
    /// </summary>
    public static class BoxNews
    {
        public const string sTBoxNews = "BoxNews";
        public const string sKLevel = "Level";
        public const string sKParentGuid = "ParentGuid";
        public const string sKNewsGuidTArtikel = "NewsGuidTArtikel";
        public const string sKNewsTitel = "NewsTitel";
        public const string sKBoxActive = "BoxActive";
        public static readonly NewsColumn sNewsGuidTArtikel = new NewsColumn(sTBoxNews, sKNewsGuidTArtikel);
        public static readonly NewsColumn sNewsKategorie = new NewsColumn(sTBoxNews, "NewsKategorie");
    }

    /// <summary>
    /// The table of the news posts and its columns.
    /// </summary>
    public static class Tnews
    {
        public const string sTNews = "News";
        public const string sNewsKategorie = "NewsKategorie";
        public const string sNewsAktiv = "NewsAktiv";
        public const string sNewsTitel = "NewsTitel";
        public const string sNewsKurztext = "NewsKurztext";
        public const string sNewsLangtext = "NewsLangtext";
        public const string sNewsImageCrossReference = "NewsImageCrossReference";
    }

    /// <summary>
    /// A field name with the value a filter compares it with.
    /// </summary>
    public class ValuePair
    {
        public ValuePair(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }

    /// <summary>
    /// A value of a record's key column (GUID).
    /// </summary>
    public class cValuePair : ValuePair
    {
        public cValuePair(object value)
            : base("GUID", value)
        {
        }
    }

    /// <summary>
    /// The conditions the news filters add, each joined with AND to those before.
    /// </summary>
    public static class NewsFilterExtensions
    {
        public static void AddLike(this cFilter filter, ValuePair pair)
        {
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, pair.Name, eFieldComparison.Contains, pair.Value));
        }

        public static void AddAND(this cFilter filter, ValuePair pair)
        {
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, pair.Name, eFieldComparison.Equal, pair.Value));
        }

        public static void AddEquals(this cFilter filter, ValuePair pair)
        {
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, pair.Name, eFieldComparison.Equal, pair.Value));
        }

        /// <summary>
        /// The rows of tableName that filter matches (a JTable), or the server's error (a JMessage).
        /// </summary>
        public static async Task<object> GetAsync(this IServerConnector connector, string tableName, cFilter filter)
        {
            var table = new ServerConnectorDataTable(connector, tableName);
            try
            {
                await table.Open(filter);
            }
            catch (Exception ex)
            {
                return new JMessage(ex.Message);
            }

            return new JTable(table);
        }
    }

    /// <summary>
    /// The rows a news request returned.
    /// </summary>
    public class JTable
    {
        private readonly ServerConnectorDataTable table;

        public JTable(ServerConnectorDataTable table)
        {
            this.table = table;
        }

        public IDataRowCollection Rows => this.table.Rows;
    }

    /// <summary>
    /// The error a news request returned instead of rows.
    /// </summary>
    public class JMessage
    {
        public JMessage(string message)
        {
            this.Message = message;
        }

        public string Message { get; }
    }

    /// <summary>
    /// The log the boxes write their errors to (the client log).
    /// </summary>
    public class LogCentral
    {
        public static LogCentral Current { get; } = new LogCentral();

        public Task LogError(string message)
        {
            this.LogError(message, null);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The messages the news panel shows when nothing is found.
    /// </summary>
    public enum FallbackKey
    {
        NoBoxesFound,
        NoNewsFound
    }

    public static class Msg
    {
        public static string Found(FallbackKey key, params object[] args)
        {
            switch (key)
            {
                case FallbackKey.NoNewsFound:
                    return string.Format("No news found for box {0}.", args);
                default:
                    return "No boxes found.";
            }
        }
    }

    /// <summary>
    /// Settings a news frame starts with.
    /// </summary>
    public class InitFrameNews
    {
    }

    /// <summary>
    /// A message shown in a news frame in place of a post.
    /// </summary>
    public class FrameError
    {
        public FrameError(string message)
        {
            this.Message = message;
        }

        public string Message { get; }
    }

    /// <summary>
    /// One news post of the news panel: title, short text, picture and long text; or an error message.
    /// </summary>
    public class FrameNews : Border
    {
        private readonly TextBlock titleText = new TextBlock { FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap };
        private readonly TextBlock shortText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        private readonly Image image = new Image { MaxHeight = 200 };
        private readonly TextBlock longText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        private string imagesSource;

        public FrameNews(InitFrameNews init)
        {
            this.Margin = new Thickness(4);
            this.Padding = new Thickness(4);
            var content = new StackPanel { Orientation = Orientation.Vertical };
            content.Children.Add(this.titleText);
            content.Children.Add(this.shortText);
            content.Children.Add(this.image);
            content.Children.Add(this.longText);
            this.Child = content;
        }

        public FrameNews(InitFrameNews init, FrameError error)
            : this(init)
        {
            this.Title = error?.Message;
        }

        /// <summary>
        /// The row of the post in the news result.
        /// </summary>
        public int TargetRow { get; set; }

        public string Title
        {
            get => this.titleText.Text;
            set => this.titleText.Text = value;
        }

        public string ShortText
        {
            get => this.shortText.Text;
            set => this.shortText.Text = value;
        }

        public string LongtextContent
        {
            get => this.longText.Text;
            set => this.longText.Text = value;
        }

        /// <summary>
        /// The picture, Base64 encoded; an empty value shows none.
        /// </summary>
        public string ImagesSource
        {
            get => this.imagesSource;
            set
            {
                this.imagesSource = value;
                if (string.IsNullOrEmpty(value))
                {
                    this.image.Source = null;
                    return;
                }

                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = new System.IO.MemoryStream(Convert.FromBase64String(value));
                bitmap.EndInit();
                this.image.Source = bitmap;
            }
        }
    }
}
