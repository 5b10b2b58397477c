/*
 * Adds to the News box a relative timestamp formatter, a like action and an expandable comment box
 * that posts comments. Liking and commenting both ask the connector to create an object for a
 * named database object and record, await the returned string, then write a LogEvent record
 * linking it to NewsGuid and refresh newsPanel. The comment box is created on demand in row 5 of
 * contentGrid. It grows while focused and shrinks when focus leaves. After an Enter press posts
 * non-empty text, the box is removed and searchBox is set to null.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Localization;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using String = System.String;


namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer, IDesktop
    {

        public sealed partial class News : Border
        {
            /// <summary>
            /// Adding and removing combine handlers into, and detach them from, the clickHandler
            /// delegate field.
            /// </summary>
            public event RoutedEventHandler Click
            {
                add => clickHandler += value;
                remove => clickHandler -= value;
            }


            public String GetDateTimeText(System.DateTime value)
            {
                // Only calendar dates are compared because the time of day is dropped from value,
                // so 23:59 yesterday and 00:01 today are one day apart.
                TimeSpan timeSpan = DateTime.Today - new System.DateTime(value.Year, value.Month, value.Day);
                // Zero or negative means value falls on today or later, which takes the
                // elapsed-time branch.
                if (timeSpan <= new System.TimeSpan(0))
                {
                    TimeSpan elapsed = DateTime.Now - value;
                    // Hours and Minutes are components, not totals; for example, value 09:15 and
                    // now 11:40 give 2 and 25 for HoursMinutesAgo.
                    if (elapsed.Hours != 0)
                    {
                        return String.Format(Langauge.HoursMinutesAgo, elapsed.Hours, elapsed.Minutes);
                    }

                    if (elapsed.Minutes != 0)
                    {
                        return String.Format(Langauge.MinutesAgo, elapsed.Minutes);
                    }

                    return Langauge.JustNow;
                }

                switch (timeSpan.Days)
                {

                    case 1:
                        return ClientResources.Global___Yesterday;

                    case 2:
                        return ClientResources.Global___DayBeforeYesterday;

                    default:
                        // Three or more days back shows the short date in the current culture.
                        return String.Format(Langauge.OnDate, value.ToShortDateString());
                }

            }

            private void BuildSearchBox(object sender, RoutedEventArgs e)
            {
                // Each call creates a new box and overwrites the field, so the handlers below are
                // attached to this instance only.
                searchBox = new TextBox
                {
                    TextWrapping = System.Windows.TextWrapping.Wrap,
                    Margin = new System.Windows.Thickness(4, 4, 4, 4),

                    Height = 25.0d,
                    Width = 380,
                };

                contentGrid.Children.Add(searchBox);
                // The box is added to the grid, placed in row 5 and starts in the collapsed grey
                // look.
                searchBox.SetValue(Grid.RowProperty, 5);

                searchBox.Background = Brushes.WhiteSmoke;
                searchBox.Foreground = Brushes.Gray;
                searchBox.GotFocus += ExpandSearchBox;
                searchBox.LostFocus += OnSearchBoxChanged;
                searchBox.KeyDown += OnSearchKeyDown;
                // Focusing on Loaded raises GotFocus, so the box appears already expanded for
                // typing.
                searchBox.Loaded += FocusSearchBox;
            }

            private void FocusSearchBox(object sender, RoutedEventArgs e)
            {
                searchBox.Focus();
            }

            private void OpenNewsItem(object sender, RoutedEventArgs e)
            {
                LikeObject("LogEvent", ObjectGuid);
            }

            private void OnSearchKeyDown(object sender, KeyEventArgs e)
            {
                // Only a bare Enter submits; Enter with any modifier does not post.
                if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Return)
                {
                    if (searchBox.Text != "")
                    {
                        // The text is read before the box is cleared, so clearing does not change
                        // the posted comment.
                        CommentObject("LogEvent", ObjectGuid, searchBox.Text);
                        searchBox.Text = String.Empty;

                        // Removing the box and nulling the field means the next BuildSearchBox
                        // call starts fresh.
                        contentGrid.Children.Remove(searchBox);
                        searchBox = null;
                    }
                }
            }
            /// <summary>
            /// As async void, callers such as OpenNewsItem return at the first await, before the
            /// LogEvent record is written.
            /// </summary>
            public async void LikeObject(string databaseObjectName, string recordGuid)
            {
                #region Create task
                // The request starts before the fields are built, so it runs while they are filled
                // in, and awaiting it later supplies ObjectGuid.
                System.Threading.Tasks.Task<string> task = connector.CreateNewObject(databaseObjectName, recordGuid);
                #endregion
                #region Create fields
                cFields fields = new cFields();
                fields["NewsGuid"].Value = NewsGuid;
                fields["EventType"].Value = "Creation";
                // ObjectName stores the GUID the connector maps databaseObjectName to, not the
                // name itself.
                fields["ObjectName"].Value = connector.GetDatabaseObjectGuid(databaseObjectName);
                // The field is given the string the task produces once it completes.
                fields["ObjectGuid"].Value = await task;
                #endregion
                #region Create log event
                connector.CreateNewRecord("LogEvent", fields);
                #endregion
                // Refreshes right after issuing the log event call, once the task has
                // completed.
                newsPanel.Refresh();
            }
            public async void CommentObject(string databaseObjectName, string recordGuid, string comment)
            {
                #region Create task
                // Follows the same flow as LikeObject, but also passes the comment text to the
                // connector and sets EventType to Comment.
                System.Threading.Tasks.Task<string> task = connector.CreateNewObject(databaseObjectName, recordGuid, comment);
                #endregion
                #region Create fields
                cFields fields = new cFields();
                fields["NewsGuid"].Value = NewsGuid;
                fields["EventType"].Value = "Comment";
                fields["ObjectName"].Value = connector.GetDatabaseObjectGuid(databaseObjectName);
                fields["ObjectGuid"].Value = await task;
                #endregion
                #region Create log event
                connector.CreateNewRecord("LogEvent", fields);
                #endregion

                this.newsPanel.Refresh();
            }
            private void OnSearchBoxChanged(object sender, RoutedEventArgs e)
            {
                // Returns when OnSearchKeyDown has already removed the box and cleared the field.
                if (searchBox == null)
                {
                    return;
                }
                searchBox.Background = Brushes.WhiteSmoke;
                searchBox.Foreground = Brushes.Gray;
                searchBox.Height = 25;
            }
            /// <summary>
            /// Runs on GotFocus and gives a 60-high white box with black text until focus leaves.
            /// </summary>
            private void ExpandSearchBox(object sender, RoutedEventArgs e)
            {
                searchBox.Background = Brushes.White;
                searchBox.Foreground = Brushes.Black;
                searchBox.Height = 60;
            }
        }
    }
}
