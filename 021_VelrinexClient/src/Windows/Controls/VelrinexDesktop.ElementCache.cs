/*
 * Keeps per-element desktop state: the search box text and selection, dashboard variables and
 * desktop extensions of the active element are saved onto its desktop entry, and the live
 * collections are cleared. When the element is shown again, the variables and extensions are
 * copied back. Both caching methods look up the entry through ActiveElement at the moment they are
 * called. Tab captions for connector data tables are built here too.
 */
#region Using Directives

using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using System.Security.Cryptography;
using Velrinex.Client.Windows.Controls.Desktop.Helpers;
using Microsoft.VisualBasic.FileIO;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {
        /// <summary>
        /// State goes to the entry of whatever ActiveElement is at call time; when that element has
        /// no entry, nothing is stored and no live collection is cleared.
        /// </summary>
        private void CacheActiveElement()
        {
            this.LogDebug("Caching the state of the active element");

            var desktopElement = GetDesktopElement(ActiveElement);
            if (desktopElement == null) return;

            if (SearchBox != null)
            {
                desktopElement.SearchText = SearchBox.Text;
                desktopElement.SearchTextSelectionStart = SearchBox.SelectionStart;
                desktopElement.SearchTextSelectionLength = SearchBox.SelectionLength;
            }

            if (DashboardVariables != null)
            {
                // ToList takes a copy, so clearing the live collection next leaves the cached list
                // intact.
                desktopElement.Variables = DashboardVariables.ToList();
                DashboardVariables.Clear();
            }

            // Extensions are moved only when some are present; otherwise the element keeps its
            // previously cached extension list.
            if (DesktopExtensions.Any())
            {
                RefreshDesktopExtensions();
            }
        }

        /// <summary>
        /// Returns false and leaves the live variables alone when the element has no cached list;
        /// an empty cached list still returns true and empties the live collection.
        /// </summary>
        public bool RestoreVariables(UIElement element)
        {
            var dashboardVariablesCache = GetDesktopElement(element).Variables;

            if (dashboardVariablesCache == null) return false;

            // Clearing first keeps variables of the previously active element from mixing with the
            // restored ones.
            DashboardVariables.Clear();
            DashboardVariables.AddRange(dashboardVariablesCache);

            this.LogDebug($"RestoreVariables restored {dashboardVariablesCache.Count} cached variables to DashboardVariables");

            return true;
        }

        private void RefreshDesktopExtensions()
        {
            var element = GetDesktopElement(ActiveElement);
            if (element == null) return;

            element.DesktopExtensions = DesktopExtensions.ToList();
            DesktopExtensions.Clear();
        }

        /// <summary>
        /// Adds without clearing, so the live collection is expected to be empty already, as
        /// RefreshDesktopExtensions leaves it.
        /// </summary>
        private void RestoreDesktopExtensions(UIElement element)
        {
            DesktopExtensions.AddRange(GetDesktopElement(element).DesktopExtensions);
        }

        /// <summary>
        /// The first field present wins, in the order HeaderField1, HeaderField2, Name,
        /// HeaderField3, HeaderField4, HeaderField5; for example, a table holding Name "Smith" and
        /// HeaderField4 yields "&lt;plural caption&gt; - Smith".
        /// </summary>
        public string GetTabHeaderCaptionForConnector(ServerConnectorDataTable m)
        {
            var caption = string.Empty;

            if (m.Fields.ContainsKey("HeaderField1"))
            {
                caption = m.Fields["HeaderField1"].ValueString;
            }
            else if (m.Fields.ContainsKey("HeaderField2"))
            {
                caption = m.Fields["HeaderField2"].ValueString;
            }
            else if (m.Fields.ContainsKey("Name"))
            {
                caption = m.Fields["Name"].ValueString;
            }
            else if (m.Fields.ContainsKey("HeaderField3"))
            {
                caption = m.Fields["HeaderField3"].ValueString;
            }
            else if (m.Fields.ContainsKey("HeaderField4"))
            {
                caption = m.Fields["HeaderField4"].ValueString;
            }
            else if (m.Fields.ContainsKey("HeaderField5"))
            {
                caption = m.Fields["HeaderField5"].ValueString;
            }

            // A found caption is led by the table caption from the connector; with no matching
            // field, or one whose text is empty, the caption stays empty.
            if (caption != string.Empty)
            {
                caption = Connector.GetDatabaseObjectCaptionPlural(m.ObjectName) + " - " + caption;
            }

            return caption;
        }
    }
}
