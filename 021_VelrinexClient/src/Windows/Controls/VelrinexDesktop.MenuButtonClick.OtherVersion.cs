/*
 * Opens records, runs applications and starts searches in answer to a menu item on the desktop.
 * Records go through the Connector access check, then are built by VelrinexObject's detail or grid
 * search, either in this desktop or in one made by OpenNewDesktop. The mouse path times the load
 * and counts server calls with the shared ServerConnector.serverCalls counter, then hides the
 * menu. The search path clears the menu's popup and selection before calling StartSearch.
 */
using DesktopLabels;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : IWpfParent
    {
        /// <summary>
        /// Routes a menu item's tag by its runtime type: a VelrinexObject opens a record view, a
        /// CallApplication starts its application, a DesktopLabel reopens its object with the
        /// stored filter, and a SearchTerm runs a search. A null tag, or any other type, only
        /// writes the start and end log lines.
        /// </summary>
        private async Task OnMenuButtonClick(object? itemTag, bool fromMouse)
        {
            log($"{nameof(OnMenuButtonClick)} : Start");

            if (itemTag != null)
            {
                var search = itemTag as VelrinexObject;

                if (search != null)
                {
                    // A mouse click opens the record in this desktop after an access check; any
                    // other trigger opens it in a new desktop after the same access check.
                    if (fromMouse)
                    {
                        if (Connector.GetDatabaseObjectAllowShow(search.Name))
                        {
                            var swLoad = new Stopwatch();
                            // The static counter is read before the load so the difference taken
                            // afterwards gives the calls made meanwhile; a value of 40 before and
                            // 43 after logs 3 ServerCalls.
                            var serverCallsBefore = ServerConnector.serverCalls;

                            swLoad.Start();

                            if (search.DetailView)
                            {
                                // The name or its database base name is matched without case, so
                                // "dashboard" matches too. A match reloads the desktop content
                                // instead of building a detail search.
                                if (string.Equals(search.Name, "Dashboard", StringComparison.OrdinalIgnoreCase)
                                    || string.Equals(Connector.GetDatabaseObjectBaseName(search.Name), "Dashboard", StringComparison.OrdinalIgnoreCase))
                                {
                                    await contentLoader.LoadContent(false, string.Empty, string.Empty);
                                }
                                else
                                {
                                    var createDetailView = await VelrinexObject.CreateDetailSearch(this, search, false, false);
                                }
                            }
                            else
                            {
                                var grid = await VelrinexObject.CreateGridSearch(this, search, true, false);
                            }

                            // The stopwatch stops here whichever branch ran, so the logged time
                            // covers only the build step, not the access check or the menu hiding.
                            swLoad.Stop();

                            var serverCallsAfter = ServerConnector.serverCalls - serverCallsBefore;
                            log($"{nameof(OnMenuButtonClick)}({serverCallsAfter} ServerCalls) : {swLoad.ElapsedMilliseconds} ms");
                        }
                        else
                        {
                            VelrinexMessageBox.Show(Properties.Resources.NoAccessRight);
                        }

                        // The menu is hidden on both the allowed and the denied paths of a mouse
                        // activation.
                        HideMenu();
                    }
                    else if (Connector.GetDatabaseObjectAllowShow(search.Name))
                    {
                        // The current menu content is kept before the new desktop opens and is put
                        // back after it has loaded, so this desktop's MenuContent ends up as it
                        // was before.
                        var previousContent = MenuContent;

                        if (search.DetailView)
                        {
                            var desktop = await OpenNewDesktop(null, null);
                            await desktop.ShowDetail(search);
                        }
                        else
                        {
                            var desktop = await OpenNewDesktop(null, null);
                            // The grid is built against the new desktop rather than this one.
                            var grid = await VelrinexObject.CreateGridSearch(desktop, search, true, false);
                        }

                        MenuContent = previousContent;
                    }
                    else
                    {
                        VelrinexMessageBox.Show(Properties.Resources.NoAccessRight);
                    }
                }
                else if (itemTag is CallApplication)
                {
                    ((CallApplication)itemTag).CallApplicationNow();
                }
                else
                {
                    var lastSearch = (itemTag as DesktopLabel);

                    if (lastSearch != null)
                    {
                        // The label's ObjectName fills both name arguments of the new object, and
                        // its saved Filter is passed along so the object reopens with the same
                        // filter.
                        await OpenObject(new VelrinexObject(lastSearch.ObjectName, lastSearch.ObjectName, lastSearch.ObjectType, false), true, lastSearch.Filter);
                    }
                    else if (itemTag is SearchTerm)
                    {
                        var searchText = (itemTag as SearchTerm)!.GetSearchText();
                        // The cast needs MenuContent to be a DesktopMenu whenever a SearchTerm is
                        // activated; any other content throws InvalidCastException.
                        var menu = (DesktopMenu)MenuContent;

                        if (menu.Popup != null)
                        {
                            menu.Popup.IsOpen = false;
                        }

                        // Both the selected and highlighted items are cleared so no menu entry
                        // stays marked while the search runs.
                        menu.SelectedItem = null;
                        menu.HighlightedItem = null;

                        StartSearch(searchText);
                    }
                }
            }

            // This line runs after every branch, including unknown tags, but an exception thrown
            // earlier skips it because there is no finally block.
            log($"{nameof(OnMenuButtonClick)} : End");
        }
    }
}
