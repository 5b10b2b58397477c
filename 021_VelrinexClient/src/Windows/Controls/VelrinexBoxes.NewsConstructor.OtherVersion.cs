/*
 * Builds one news entry for a news panel as a rounded, bordered card and registers it with that
 * panel. The constructor stores the desktop, connector and identifiers, resolves the database
 * object and the posting user through the connector, then fills a nested grid: the user image on
 * the left, and on the right the name, body text, timestamp, action buttons and a comments panel.
 * Which body text and which buttons appear depends on the case-insensitive match of typeGuid
 * against resource lookups. A dashed separator closes the card, and the finished instance is
 * appended to the panel's NewsItems.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer, Velrinex.Forms.IDesktop, IDisposable
    {
        public sealed partial class News : Border
        {
            public News(VelrinexDesktop desktop, IServerConnector connector, NewsPanel bp, string boxGuid, string guid, string text, DateTime dateTime, string typeGuid, string databaseObject, string linkRecordGuid, string userGuid)
            {
                this.desktop = desktop;
                this.connector = connector;
                BoxGuid = boxGuid;
                newsPanel = bp;
                NewsGuid = guid;
                Text = text;
                Timestamp = dateTime;
                LinkRecordGuid = linkRecordGuid;
                // The string argument is turned into a database object through the connector here,
                // so any failure of that lookup surfaces before any layout is built.
                DatabaseObject = this.connector.GetDatabaseObject(databaseObject);
                CornerRadius = new CornerRadius(6);
                BorderThickness = new Thickness(1);
                // The user comes from the panel's StoredUsers with the same connector; its image
                // and names feed the first two visible elements below.
                NewsPanel.User user = bp.StoredUsers.Get(connector, userGuid);
                // The outer grid has two auto-height rows: row 0 holds the image-and-content grid
                // and row 1 holds the dashed separator line.
                Grid grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(0, GridUnitType.Auto)
                });
                grid.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(0, GridUnitType.Auto)
                });
                Child = grid;
                // A fixed 50-pixel column holds the user image, and the second column takes the
                // remaining width for the text content.
                Grid grid1 = new Grid();
                grid1.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(50)
                });
                grid1.ColumnDefinitions.Add(new ColumnDefinition());
                grid.Children.Add(grid1);
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                grid1.Children.Add(image);
                image.VerticalAlignment = VerticalAlignment.Top;
                Grid.SetRow(image, 0);
                image.Source = user.Image;
                contentGrid = new Grid();
                // Eight auto-height rows are created, but only rows 0 to 4 get elements, so the
                // unused rows size to zero height.
                for (int row = 0; row < 8; row++)
                {
                    contentGrid.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = new GridLength(0, GridUnitType.Auto)
                    });
                }
                grid1.Children.Add(contentGrid);
                Grid.SetColumn(contentGrid, 1);
                TextBlock textBlock1 = new TextBlock();
                // The display name is first name, a resource string, then last name, all joined
                // into one string.
                textBlock1.Text = user.FirstName + NameLookup.ResourceSet(5330) + user.LastName;
                textBlock1.Margin = new Thickness(8, 2, 2, 2);
                textBlock1.Foreground = Brushes.DimGray;
                contentGrid.Children.Add(textBlock1);
                textBlock1.HorizontalAlignment = HorizontalAlignment.Left;
                Grid.SetRow(textBlock1, 0);
                TextBlock textBlock2 = new TextBlock();
                // Because typeGuid.Equals is called on the argument, a null typeGuid throws here.
                // If it matches none of the compared values, textBlock2 keeps no text but still
                // takes its row and width.
                if (typeGuid.Equals(NameLookup.ResourceSet(213236), StringComparison.OrdinalIgnoreCase))
                {
                    textBlock2.Text = text;
                }
                else if (typeGuid.Equals(NameLookup.ResourceSet(213070), StringComparison.OrdinalIgnoreCase)
                    || typeGuid.Equals(NameLookup.ResourceSet(213312), StringComparison.OrdinalIgnoreCase)
                    || typeGuid.Equals(NameLookup.ResourceSet(213388), StringComparison.OrdinalIgnoreCase))
                {
                    // For these three types the body is a prefix plus the connector's display name
                    // of the linked database object, not the passed text.
                    textBlock2.Text = Orbit.TypePrefix + this.connector.GetDisplayName(this.connector.GetDatabaseObject(databaseObject));
                }
                textBlock2.Margin = new Thickness(8, 2, 2, 2);
                // The fixed 380-pixel width together with wrapping breaks long bodies into several
                // lines instead of widening the card.
                textBlock2.Width = 380;
                contentGrid.Children.Add(textBlock2);
                textBlock2.Foreground = Brushes.Black;
                textBlock2.HorizontalAlignment = HorizontalAlignment.Left;
                textBlock2.TextWrapping = TextWrapping.Wrap;
                Grid.SetRow(textBlock2, 1);
                TextBlock textBlock3 = new TextBlock();
                textBlock3.Margin = new Thickness(8, 2, 2, 2);
                textBlock3.Text = FormatDateTime(dateTime);
                textBlock3.FontSize = 10;
                contentGrid.Children.Add(textBlock3);
                textBlock3.Foreground = Brushes.Black;
                textBlock3.HorizontalAlignment = HorizontalAlignment.Left;
                textBlock3.TextWrapping = TextWrapping.Wrap;
                Grid.SetRow(textBlock3, 2);
                // Three auto-width columns hold the buttons at columns 0, 1 and 2, so a missing
                // first button leaves column 0 at zero width and the others shift left.
                Grid grid2 = new Grid();
                grid2.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(0, GridUnitType.Auto)
                });
                grid2.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(0, GridUnitType.Auto)
                });
                grid2.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(0, GridUnitType.Auto)
                });
                contentGrid.Children.Add(grid2);
                Grid.SetRow(grid2, 3);
                // The first button is added only for the first of the three types matched above;
                // the other two buttons are added for every entry.
                if (typeGuid.Equals(NameLookup.ResourceSet(213070), StringComparison.OrdinalIgnoreCase))
                {
                    Button button1 = new Button();
                    button1.Content = Orbit.Ninth;
                    button1.Margin = new Thickness(4);
                    grid2.Children.Add(button1);
                    Grid.SetColumn(button1, 0);
                    button1.Click += LoadNewsAsync;
                }
                Button button2 = new Button();
                button2.Content = Orbit.Tenth;
                button2.Margin = new Thickness(4);
                grid2.Children.Add(button2);
                Grid.SetColumn(button2, 1);
                button2.Click += OpenNewsItem;
                Button button3 = new Button();
                button3.Content = Orbit.Eleventh;
                button3.Margin = new Thickness(4);
                grid2.Children.Add(button3);
                Grid.SetColumn(button3, 2);
                button3.Click += BuildSearchBox;
                // The comments panel receives this entry and the same box and news identifiers, so
                // its comments are tied to this item.
                CommentsPanel commentsPanel = new CommentsPanel(desktop, connector, bp, this, boxGuid, NameLookup.ResourceSet(213146), guid);
                commentsPanel.Margin = new Thickness(14, 7, 2, 2);
                contentGrid.Children.Add(commentsPanel);
                Grid.SetRow(commentsPanel, 4);
                System.Windows.Shapes.Line line = new System.Windows.Shapes.Line();
                line.X1 = 0.0;
                line.X2 = 470.0;
                line.Y1 = 0.0;
                line.Y2 = 0.0;
                line.Stroke = (Brush)Brushes.Black;
                line.Opacity = 0.5;
                // The dash array is in multiples of stroke thickness; with thickness 1.0 this
                // gives 1-pixel dashes and 4-pixel gaps.
                DoubleCollection doubleCollection = new DoubleCollection();
                doubleCollection.Add(1.0);
                doubleCollection.Add(4.0);
                line.StrokeDashArray = doubleCollection;
                line.StrokeThickness = 1.0;
                System.Windows.Shapes.Line parent = line;
                Grid.SetRow((UIElement)parent, 3);
                parent.Width = 470;
                parent.Margin = new Thickness(0, 4, 0, 4);
                grid.Children.Add((UIElement)parent);
                // This later call sets the row that takes effect, placing the separator in the
                // outer grid's second row under the content.
                Grid.SetRow((UIElement)parent, 1);
                Padding = new Thickness(4);
                // The entry adds itself to the panel only after its layout is complete, so the
                // panel's list never holds a half-built item.
                bp.NewsItems.Add(this);
            }
        }
    }
}
