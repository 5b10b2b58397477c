/*
 * Handles clicks on the main window's header buttons by matching the clicked element's name
 * against fixed command strings. Four commands first await CreateDocumentPanel. One then opens the
 * new desktop with an argument, while the others wrap it in a calendar, dashboard or spreadsheet
 * that is added as a document panel. Another reloads the window, and "command-7" assembles and
 * shows a popup menu. Names that match no case fall through to default and do nothing.
 */
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2;
using Velrinex.Client.Windows.Controls.Version_2;
using Velrinex.Client.Windows.Controls.Version_2.LogViewer;
using Velrinex.Forms;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
    {
        /// <summary>
        /// Being async void, this handler returns to the caller at its first await. Exceptions from
        /// the awaited calls surface on the synchronization context and are not returned to the
        /// caller.
        /// </summary>
        private async void HeaderButton_Click(object sender, ClickEventArgs e)
        {
            // Matching is an exact, case-sensitive string comparison on the clicked element's
            // name.
            switch (e.Name)
            {
                case "command-1":
                    {
                        VelrinexDesktop velrinexDesktop = await this.CreateDocumentPanel(false, null);
                        await velrinexDesktop.OpenAsync("desktop-argument");
                        break;
                    }
                case "command-2":
                    {
                        VelrinexDesktop velrinexDesktopCalendar = await this.CreateDocumentPanel(false, null);

                        // The calendar gets both the window's button bar and the desktop created
                        // just above. It is then added under the Calendar caption.
                        var newCalendar = new CalendarV2
                        {
                            ButtonBar = this.ButtonBar,
                            Desktop = velrinexDesktopCalendar
                        };
                        this.AddDocumentPanel(StringValues.Calendar, newCalendar);
                        break;
                    }
                case "command-3":
                    {
                        VelrinexDesktop velrinexDesktop = await this.CreateDocumentPanel(false, null);

                        VelrinexDashboard Dashboard = new VelrinexDashboard(velrinexDesktop, this.ButtonBar);
                        this.AddDocumentPanel(StringValues.Dashboard, Dashboard);
                        break;
                    }
                case "command-4":
                    {
                        VelrinexDesktop velrinexDesktop = await this.CreateDocumentPanel(false, null);

                        var velrinexSpreadsheet = new VelrinexSpreadsheet(velrinexDesktop, this.ButtonBar);
                        this.AddDocumentPanel(StringValues.Spreadsheet, velrinexSpreadsheet);
                        break;
                    }
                case "command-5":
                    {
                        await this.CreateDocumentPanel(false, null);

                        var logViewer = new LogViewer();
                        this.AddDocumentPanel(StringValues.LogViewer, logViewer);
                        break;
                    }
                case "command-6":
                    {
                        await this.ReloadAsync();
                        break;
                    }
                case "command-7":
                    {
                        VelrinexPopupMenu velrinexPopupMenu = new VelrinexPopupMenu();
                        velrinexPopupMenu.Width = 250.0;
                        velrinexPopupMenu.UseLocalization = false;
                        velrinexPopupMenu.AddGroup("command-7", "command-7");
                        // Groups[0] is the group created on the previous line, and every item in
                        // this menu goes into it.
                        velrinexPopupMenu.Additem(velrinexPopupMenu.Groups[0], "menu-item-1", MenuIcons.MenuItem1, null);

                        // The modifier test is an equality, so Control alone passes, but
                        // Control+Shift gives a different flag value and fails unless expert mode
                        // is on.
                        if (this.ButtonBar.IsExpertMode || Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            velrinexPopupMenu.Additem(velrinexPopupMenu.Groups[0], "menu-item-2", MenuIcons.MenuItem2, null);
                            velrinexPopupMenu.Additem(velrinexPopupMenu.Groups[0], "menu-item-3", MenuIcons.MenuItem3, null);
                        }

                        // This repeats the condition above, so menu-item-4 appears exactly when
                        // items 2 and 3 do and is placed after them.
                        if (this.ButtonBar.IsExpertMode || Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            velrinexPopupMenu.Additem(velrinexPopupMenu.Groups[0], "menu-item-4", MenuIcons.MenuItem4, null);
                        }

                        if (this.ButtonBar.Fields.ContainsKey("field-key"))
                        {
                            velrinexPopupMenu.Additem(velrinexPopupMenu.Groups[0], "menu-item-5", MenuIcons.MenuItem5, null);
                        }

                        // This handler is subscribed before any contributed items, so it is first
                        // in the DoMethod invocation list.
                        velrinexPopupMenu.DoMethod += this.HeaderBar.HeaderContextMenu_DoMethod;

                        VelrinexButtonBar buttonBar = this.HeaderBar.ButtonBar;
                        VelrinexCommand command = null;
                        if (buttonBar != null)
                        {
                            // SingleOrDefault returns null when no command matches and throws if
                            // more than one does. When the header bar has no button bar, command
                            // stays null and is still passed to Show.
                            command = buttonBar.Commands.OfType<VelrinexCommand>().SingleOrDefault(x => x.Method == "FileMenu_Closed");
                        }

                        ShowGlobalActionMenuEvent eventToSend = new ShowGlobalActionMenuEvent();
                        // The event object is handed to other components, which may fill its MenuItems.
                        // It must be sent before the popup is shown so that their actions end up
                        // in the menu.
                        await this.ButtonBar.SendEventAsync(this, eventToSend, "event-name");

                        // Null and empty MenuItems are handled alike: the menu keeps only its
                        // fixed entries.
                        if (eventToSend.MenuItems != null && eventToSend.MenuItems.Any())
                        {
                            foreach (ActionMenuitem item in eventToSend.MenuItems)
                            {
                                velrinexPopupMenu.Additem(velrinexPopupMenu.Groups[0], item.Name, item.Caption, null);
                                // Each contributed item adds its own handler. A raised DoMethod
                                // therefore runs every subscribed handler, calling
                                // ActionMenuItem_DoMethod once per contributed item with that
                                // item. With three items it runs three times, after the header
                                // handler.
                                velrinexPopupMenu.DoMethod += (s, args) => this.ActionMenuItem_DoMethod(item, args);
                            }
                        }

                        // The cast yields null when sender is not a UIElement. Otherwise the menu
                        // is placed below the clicked button.
                        velrinexPopupMenu.Show(sender as UIElement, command, PlacementMode.Bottom);
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }
    }
}
