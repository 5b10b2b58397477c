using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl
    {
        /// <summary>
        /// The menu's search results (DesktopMenu.Filter): the database objects the user may show
        /// whose name or caption holds the filter text, as items for the Intellisense group. No
        /// source for the Additionals and Tokens groups is known here, so they stay empty. The
        /// returned list holds the menu's groups already made for the three result kinds.
        /// Runs on the UI thread (the items are controls).
        /// </summary>
        public List<DesktopGroup> RequestIntellisenseResults(string filtertext, cFilter filter,
            out List<DesktopGroupItem> intellisenseItems, out List<DesktopGroupItem> additionalItems, out List<DesktopGroupItem> tokenItems)
        {
            intellisenseItems = new List<DesktopGroupItem>();
            additionalItems = new List<DesktopGroupItem>();
            tokenItems = new List<DesktopGroupItem>();

            string[] groupNames = { "mn_Groups_Intellisense", "mn_Groups_Additionals", "mn_Groups_Tokens" };
            List<DesktopGroup> groups = this.DesktopMenu?.Groups.Where(group => groupNames.Contains(group.Name)).ToList() ?? new List<DesktopGroup>();

            if (string.IsNullOrEmpty(filtertext) || this.Connector == null)
                return groups;

            foreach (Table table in ServerDataCacheManager.GetCache(this.Connector).Tables.Where(table => table.AllowShow))
            {
                if (table.Name.IndexOf(filtertext, StringComparison.OrdinalIgnoreCase) < 0
                    && (table.CaptionPlural ?? string.Empty).IndexOf(filtertext, StringComparison.OrdinalIgnoreCase) < 0)
                    continue;

                VelrinexObject tag = new VelrinexObject(table.Name, table.Name, table.CaptionPlural, null, false);
                intellisenseItems.Add(new DesktopGroupItem(this, this.Connector, null, table.Name, table.CaptionPlural, table.GroupCaption, tag));
            }

            return groups;
        }
    }
}
