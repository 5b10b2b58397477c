/*
 * Looks up users on the server by GUID and caches them in a list, and manages a news panel's
 * watermark and items. Users.Item checks the cache first and only calls Add on a miss. Add queries
 * the "User" table, reads the name fields, and turns a Base64 image column into a WPF bitmap. The
 * load and unload handlers switch the watermark between two sizes, and Clear removes only News
 * children.
 */
#nullable disable

namespace Velrinex.Client.Windows.Controls
{
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.ServerConnector;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer, Velrinex.Forms.IDesktop
    {
        public partial class NewsPanel : ScrollViewer
        {
            public class User
            {
                public string GUID { get; set; }
                public string FirstName { get; set; }
                public string LastName { get; set; }
                public System.Windows.Media.ImageSource Image { get; set; }
            }

            public class Users : List<User>
            {
                public User Item(IServerConnector connector, string guid)
                {
                    // This is a linear scan that matches the GUID string exactly and takes the
                    // first hit.
                    var user = this.Where(tmp => tmp.GUID == guid).FirstOrDefault();
                    if (user != null)
                        return user;
                    return Add(connector, guid);
                }

                public User Add(IServerConnector connector, string guid)
                {
                    var user = new User();
                    var sdt = new ServerConnectorDataTable(connector, "User");
                    var filter = new Velrinex.Database.cFilter();
                    filter.Comparisons.Add(new Velrinex.Database.cFilterComparison("GUID", Velrinex.Types.eFieldComparison.Equal, guid));
                    // Wait blocks the caller until the query completes, so the fields below are
                    // read only after the data has arrived.
                    sdt.Open(filter).Wait();
                    // When no row matches, a blank User with a null GUID is returned but not
                    // cached, so the next lookup for that guid queries the server again.
                    if (sdt.RowCount <= 0)
                        return user;
                    user.GUID = guid;
                    var row0 = sdt.Fields;
                    user.FirstName = row0["<unreadable>"].ToString();
                    user.LastName = row0["<unreadable>"].ToString();
                    var imgData = row0["Image"].Value;
                    // A null, DBNull or empty image value leaves Image null; any other value is
                    // decoded from Base64.
                    if (imgData != null && imgData != DBNull.Value && imgData.ToString() != string.Empty)
                    {
                        var bi = new System.Windows.Media.Imaging.BitmapImage();

                        var buffer = Convert.FromBase64String(imgData.ToString());

                        bi.BeginInit();
                        // WPF requires the stream source to be set between BeginInit and EndInit.
                        bi.StreamSource = new System.IO.MemoryStream(buffer);
                        bi.EndInit();

                        user.Image = bi;
                    }
                    else
                    {
                        user.Image = null;
                    }
                    // The user is cached only when the server returned a row.
                    Add(user);
                    return user;
                }
            }

            /// <summary>
            /// The watermark is 30 high and dim gray while the panel is loaded, and 70 high and
            /// gray after it unloads.
            /// </summary>
            private void OnPanelLoaded(object sender, RoutedEventArgs e)
            {
                Watermark.Foreground = Brushes.DimGray;
                Watermark.Background = Brushes.Transparent;
                Watermark.Height = 30d;
            }

            private void OnPanelUnloaded(object sender, RoutedEventArgs e)
            {
                Watermark.Foreground = Brushes.Gray;
                Watermark.Background = Brushes.Transparent;
                Watermark.Height = 70d;
            }

            public void Clear()
            {
                // The loop runs backwards so that removing index i leaves the lower indices still
                // to be visited unchanged.
                for (var i = (ItemsPanel.Children.Count - 1); i >= 0; i--)
                {
                    if (ItemsPanel.Children[i] is News)
                        ItemsPanel.Children.Remove(ItemsPanel.Children[i]);
                }
            }
        }
    }
}
