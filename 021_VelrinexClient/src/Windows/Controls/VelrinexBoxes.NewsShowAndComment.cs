/*
 * Opens a news post's linked record in a detail view, and builds the visual for one comment of a
 * post. Show first asks the server connector about the post's database object. It then opens a
 * VelrinexObject built from the object name, its singular caption and LinkRecordGUID. Comment
 * looks up the author through the news panel's stored users and stacks a header line above the
 * wrapped text.
 */
using System;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBoxes : UserControl, IDesktop, IDatabaseObjectContainer
    {

        public sealed partial class News : Border
        {
            /// <summary>
            /// Being async void, its callers cannot await it or catch its exceptions.
            /// </summary>
            private async void Show()
            {
                // The server's answer only decides which ShowDetailAsync call follows.
                IServerObject serverObject = await this.connector.GetObjectInfo(this.DatabaseObjectName);
                if (serverObject.IsEmpty)
                {
                    // When the object info is empty, the same VelrinexObject is shown as in the
                    // else branch, but the call passes the extra flags false and true.
                    await this.desktop.ShowDetailAsync(new VelrinexObject(this.DatabaseObjectName, this.DatabaseObjectName, this.connector.GetDatabaseObjectCaptionSingular(this.DatabaseObjectName), true, this.LinkRecordGUID), false, true);
                }
                else
                {
                    VelrinexObject databaseObject = new(this.DatabaseObjectName, this.DatabaseObjectName,
                        this.connector.GetDatabaseObjectCaptionSingular(this.DatabaseObjectName), true, this.LinkRecordGUID);
                    // Uses the overload without the extra flags.
                    await this.desktop.ShowDetailAsync(databaseObject);
                }
            }
        }

        public sealed class Comment : Border
        {
            /// <summary>
            /// One comment of a news post: its author (read through the panel's user cache), time and text.
            /// </summary>
            public Comment(IServerConnector connector, NewsPanel newsPanel, News news, string text, DateTime time, string changeBy)
            {
                // The author is found by changeBy, and the connector is passed along to the
                // lookup.
                NewsPanel.User user = newsPanel.StoredUsers.Item(connector, changeBy);
                var content = new StackPanel { Orientation = Orientation.Vertical, Margin = new System.Windows.Thickness(4) };
                // Header such as "Ann Lee, " plus the time, formatted by DateTime.ToString in the
                // current culture; font size 10 sets it apart from the body.
                content.Children.Add(new TextBlock { Text = string.Concat(user.FirstName, " ", user.LastName, ", ", time.ToString()), FontSize = 10 });
                content.Children.Add(new TextBlock { Text = text, TextWrapping = System.Windows.TextWrapping.Wrap });
                // The stack becomes the Border's single child.
                this.Child = content;
            }
        }
    }
}
