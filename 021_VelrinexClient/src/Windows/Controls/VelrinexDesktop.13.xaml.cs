#region Using Directives

using Velrinex.Client.Windows.Basics.Specialized;
using Velrinex.Client.Windows.Basics.Usercontrols.Specialized;
using Velrinex.RestApi.UI.BusinessToolbarItems;
using Velrinex.RestApi.UI.Events;
using Custom.Logic.ScannerExtension;
using Velrinex.Client.Common.ComponentModel;
using Velrinex.Client.Common.Database;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.DynamicForm;
using Velrinex.Client.Common.Debugging;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ObjectWatcher;
using Velrinex.Client.Common.Parsing.MacroParser;
using Velrinex.Client.Common.Parsing.Parser;
using Velrinex.Client.Common.Security;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Types;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Events;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.DevExpress.ReportDesigner;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Basics.Usercontrols;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Desktop.Binaries;
using Velrinex.Client.Windows.Controls.Desktop.Helpers.DevExpress;
using Velrinex.Client.Windows.Controls.Dialogs;
using Velrinex.Client.Windows.Controls.MacroEditing;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Helpers.DataLayer;
using Velrinex.Client.Windows.Widgets;
using Velrinex.Client.Windows.Widgets.Dialog;
using Velrinex.Client.Windows.Widgets.DialogUI;
using Velrinex.Database;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using Velrinex.BusinessLogicLayer.Basics.Droplet;
using Velrinex.BusinessLogicLayer.Extensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Types;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics.Basics;
using Velrinex.Client.Windows.Basics.Fields;
using Velrinex.Client.Windows.Basics.Specialized.UserControls;
using Velrinex.Client.Windows.Basics.Specialized.Windows;
using Velrinex.Client.Windows.Controls.Desktop.Binaries.FieldPopupEditorWindow;
using Velrinex.Client.Windows.Controls.Desktop.Elements;
using Velrinex.Client.Windows.Controls.Desktop.Helpers.Validation;
using Velrinex.Client.Windows.Controls.DynamicForm;
using Velrinex.Client.Windows.Controls.DynamicForm.ObserverLogic;
using Velrinex.Client.Windows.Basics.Specialized.EventArgs;
using Velrinex.Client.Windows.Controls.Desktop.Types;
using Velrinex.Client.Windows.Controls.DialogModules.Dialogs;
using Velrinex.Client.Windows.Controls.Dynamics;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Mapping;
using Velrinex.Client.Common.Time;
using Velrinex.ReportBuilder;
using DevExpress.Xpf.Grid;
using Velrinex.Windows.Docking.Interfaces;
using Velrinex.Client.Common.BusinessLogic.BasicObjects;
using Velrinex.Client.Common.BusinessLogic.MunScript.Runtime;
using Velrinex.Client.Common.Cache;
using Velrinex.Client.Common.Logic;
using Velrinex.Client.Windows.Basics.DevExpress.Ribbon;
using Velrinex.Client.Windows.Basics.Usercontrols.DevExpress;
using Velrinex.BusinessLogicLayer.Resources.Formula.Pages.Configuration.Interfaces;
using Velrinex.DataAccessLayer.Common;
using Velrinex.Client.Common.Conversions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.Economics;
using Velrinex.Client.Common.General.Extensions;
using Velrinex.Client.Common.Localize.Service;
using Velrinex.Client.Common.Localize.Syntax;
using Velrinex.Client.Windows.Basics.Dialogs;
using Velrinex.Client.Windows.Controls.Dialogs.Helpers;
using Velrinex.Client.Windows.Controls.Exceptions;
using Velrinex.Client.Windows.Controls.Exceptions.MacroException;
using Velrinex.Client.Windows.Dialogs;
using Velrinex.Client.Windows.Helpers.Localize;
using Velrinex.Client.Windows.Widgets.Dialog.Customer;
using System.Security.Cryptography;
using Velrinex.Client.Common.Dynamics;
using Velrinex.Client.Windows.Controls.Desktop.Helpers;
using Microsoft.VisualBasic.FileIO;
using Velrinex.Client.Common.Syntax;
using Velrinex.Client.Common.Syntax.Document;
using Velrinex.Client.Windows.Basics.Fields.Popups;
using Velrinex.Client.Windows.Basics.Items;
using Velrinex.Client.Windows.Controls.DialogModules;
using Velrinex.Client.Windows.Controls.Desktop.Helpers.Switchboard;
using Velrinex.Client.Windows.Controls.Extensions.Navigation;
using Velrinex.Client.Windows.Controls.Interfaces;
using Velrinex.Client.Common.BusinessLogicLayer.BusinessLogic.Enums;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {
        /// <summary>
        /// Must run while ActiveElement still refers to the tab being left, because every value
        /// below is stored on that tab's desktop element.
        /// </summary>
        private void CacheActiveElement()
        {
            this.LogDebug("Caching the state of the active element");

            var desktopElement = GetDesktopElement(ActiveElement);
            if (desktopElement == null) return;

            // Keeping the selection alongside the text lets the caret and highlighted range come
            // back exactly as the user left them.
            if (SearchBox != null)
            {
                desktopElement.SearchText = SearchBox.Text;
                desktopElement.SearchSelectionStart = SearchBox.SelectionStart;
                desktopElement.SearchSelectionLength = SearchBox.SelectionLength;
            }

            if (DashboardVariables != null)
            {
                // ToList takes a snapshot first; storing the live collection and then clearing it
                // would leave the cache empty.
                desktopElement.CachedDashboardVariables = DashboardVariables.ToList();
                // Clearing here keeps this tab's variables from showing on the next tab before
                // that tab restores its own.
                DashboardVariables.Clear();
            }

            // Only touches the extensions when there are any, so a tab with none keeps its stored
            // extension items.
            if (DesktopExtensions.Any())
            {
                RefreshDesktopExtensions();
            }
        }

        /// <summary>
        /// Expects the element to map to a desktop element. Returns false, with DashboardVariables
        /// unchanged, when that tab never cached any variables.
        /// </summary>
        public bool RestoreVariables(UIElement element)
        {
            var dashboardVariablesCache = GetDesktopElement(element).CachedDashboardVariables;

            if (dashboardVariablesCache == null) return false;

            // Clear before AddRange so the restored set replaces the current one rather than
            // adding to it.
            DashboardVariables.Clear();
            DashboardVariables.AddRange(dashboardVariablesCache);

            this.LogDebug($"RestoreVariables restored {dashboardVariablesCache.Count} cached variables to DashboardVariables");

            return true;
        }

        /// <summary>
        /// Collapsed also removes the search box from layout, not just from view, while the
        /// background brush marks the state.
        /// </summary>
        public void FilteringTextboxEnable(bool enable)
        {
            var primBrush = enable ? SearchFieldActiveBrush : p1FIottGaF;
            GridSearchField.Background = primBrush;
            SearchBox.Visibility = enable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Hands the current extensions to the active tab's element, then empties the shared list
        /// for the next tab. Does nothing when no desktop element is active.
        /// </summary>
        private void RefreshDesktopExtensions()
        {
            var element = GetDesktopElement(ActiveElement);
            if (element == null) return;

            // A copy is passed so the Clear below cannot empty what the element just received.
            element.GetItems(DesktopExtensions.ToList());
            DesktopExtensions.Clear();
        }

        /// <summary>
        /// Adds to the shared list without clearing, so it relies on RefreshDesktopExtensions
        /// having emptied it when the previous tab was cached.
        /// </summary>
        private void RestoreDesktopExtensions(UIElement element)
        {
            DesktopExtensions.AddRange(GetDesktopElement(element).DesktopExtensionItems);
        }

        /// <summary>
        /// Picks the caption from the first field found in the fixed priority order HeaderField1,
        /// HeaderField2, Name, HeaderField3, HeaderField4, HeaderField5. Presence decides, so a
        /// present field with empty text still ends the search.
        /// </summary>
        public string GetTabHeaderCaptionForConnector(ServerConnectorDataTable m)
        {
            var caption = string.Empty;

            if (m.Fields.ContainsKey("HeaderField1"))
            {
                caption = m.Fields["HeaderField1"].ToString();
            }
            else if (m.Fields.ContainsKey("HeaderField2"))
            {
                caption = m.Fields["HeaderField2"].ToString();
            }
            else if (m.Fields.ContainsKey("Name"))
            {
                caption = m.Fields["Name"].ToString();
            }
            else if (m.Fields.ContainsKey("HeaderField3"))
            {
                caption = m.Fields["HeaderField3"].ToString();
            }
            else if (m.Fields.ContainsKey("HeaderField4"))
            {
                caption = m.Fields["HeaderField4"].ToString();
            }
            else if (m.Fields.ContainsKey("HeaderField5"))
            {
                caption = m.Fields["HeaderField5"].ToString();
            }

            // Covers both no matching field and a matching field whose text is empty; the table
            // caption from the connector then leads the result.
            if (caption == string.Empty)
            {
                caption = Connector.GetTableCaption(m.TableName) + " - " + caption;
            }

            return caption;
        }
    }
}
