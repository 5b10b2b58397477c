/*
 * Holds display-mode switches, spinning-wheel helpers, print checks, grid lookup, tool-button
 * discovery and toolbar autosizing for the desktop user control. Most helpers walk GetUIElements
 * and act on either the first or every hosted element of one type, such as VelrinexGrid,
 * DesktopMenu, cGraphShape or ITunixoUIUpdater. Setters store a flag and then push it to child
 * controls (DesktopBar, workspaceScroller, DesktopMenu) or force a layout pass with UpdateLayout,
 * so the new value takes effect at once.
 */
using Velrinex.Client.Common;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Types;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Controls;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Docking;
using System.Drawing;
using Velrinex.Client.Controls.Dashboard.Models;
using System.Windows;
using static Velrinex.Client.Windows.Controls.Desktop.AppLinkUIElement;
using System.Windows.Threading;
using System;
using System.Collections.Generic;
using Common.Logging;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : System.Windows.Controls.UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {

        /// <summary>
        /// Only read in this file; HasRefreshSourceAppLink reports whether it is set.
        /// </summary>
        private IAppLink refreshSourceAppLink;

        public IAppLink RefreshSourceAppLink
        {
            get { return refreshSourceAppLink; }
        }

        public bool IsBorderHidden { get; set; } = false;


        public bool HasRefreshSourceAppLink
        {
            get
            {
                return refreshSourceAppLink != null;
            }
        }

        /// <summary>
        /// Window.GetWindow gives null when the control is not hosted in a window, so callers must
        /// handle null.
        /// </summary>
        public FrameworkElement GetParentWindow()
        {
            return Window.GetWindow(this);
        }

        #region VelrinexDesktop Util

        private bool pinMode = false;

        public bool PinMode
        {
            get { return pinMode; }
            // The field is stored before DesktopBar.SetPinMode reads it back through the getter,
            // then UpdateLayout forces a synchronous layout so the bar change shows immediately.
            set
            {
                pinMode = value;
                this.DesktopBar.SetPinMode(PinMode);
                this.UpdateLayout();
            }
        }
        private bool hasScrollBar = true;
        public bool HasScrollBar
        {
            get { return hasScrollBar; }
            set
            {
                // The flag is kept even when workspaceScroller is still null; in that case only
                // the field changes here.
                hasScrollBar = value;
                if (this.workspaceScroller != null)
                    this.workspaceScroller.CanScroll = value;
            }
        }

        private bool dragDropMode = false;
        public bool DragDropMode
        {
            get { return dragDropMode; }
            set
            {
                dragDropMode = value;
                this.UpdateLayout();
            }

        }

        private bool hasDesktopBar = true;
        public bool HasDesktopBar
        {
            get { return hasDesktopBar; }
            set { hasDesktopBar = value; }
        }


        private bool hasDesktopMenu = true;
        public bool HasDesktopMenu
        {
            get { return hasDesktopMenu; }
            set
            {
                hasDesktopMenu = value;
                // Only menus hosted at the time of the call receive the new HasMenu value.
                foreach (var ue in GetUIElements())
                {
                    if (ue is DesktopMenu)
                        ((DesktopMenu)ue).HasMenu = value;
                }
            }
        }


        /// <summary>
        /// Returns the live Children collection of PPElements, so adding or removing through it
        /// changes the panel directly.
        /// </summary>
        public System.Windows.Controls.UIElementCollection PPUIElements
        {
            get { return this.PPElements.Children; }
        }

        public TBlock GetSpinningWheelHelpBlock()
        {
            return this.spinningWheelHelpBlock;
        }

        public void SetSpinningWheelHelpContent(string content)
        {
            // The text is ignored when the help block does not exist.
            if (this.spinningWheelHelpBlock != null)
                this.spinningWheelHelpBlock.Text = content;
        }
        public void SetSpinningWheelVisibility(Visibility visibility)
        {
            this.SpinningWheelUserControl.Visibility = visibility;
        }
        #endregion

        #region [ "Print command mechanismus" ]

        public static bool IsPrintingCommand(VelrinexCommand command)
        {
            // Matches only Method commands whose argument equals "Print" ignoring case under
            // invariant rules: "PRINT" matches, while "Print " with a trailing space or a null
            // argument does not.
            return (command.Type == CommandType.Method
                && string.Equals(command.CommandArgument, "Print", StringComparison.InvariantCultureIgnoreCase));
        }

        public static bool HasOpenPrintControlInThisApp(VelrinexCommand c)
        {
            return false;
        }

        public static bool HasOpenPrintableDetailView(IEnumerable<UIElement> uiElements)
        {
            return false;
        }

        #endregion

        #region Grid Sort Helpers

        /// <summary>
        /// Returns the first hosted VelrinexGrid in GetUIElements order, or null if none is hosted.
        /// </summary>
        public VelrinexGrid FindCurrentSortableGrid()
        {
            UIElement gridElement = GetUIElements().FirstOrDefault((ue) => ue is VelrinexGrid);
            VelrinexGrid grid = gridElement as VelrinexGrid;
            return grid;
        }


        /// <summary>
        /// This VelrinexServerTable is the source table of the view, which belongs to the view opened on the desktop
        /// </summary>
        /// <value>The velrinex server table.</value>
        public Table VelrinexServerTable
        {
            get
            {
                // Uses the same order as FindCurrentSortableGrid, so the table comes from the
                // first hosted grid, and null is returned when no grid is present.
                foreach (UIElement element in GetUIElements())
                    if (element is VelrinexGrid grid)
                        return grid.GetDataTable();
                return null;
            }
        }

        #endregion

        #region PlugInWorkspace
        private MenuElement cachedEditMenu;




        private void menuButton_Click(Velrinex.Forms.PopupMenuDoMethodEventArgs e)
        {
        }
        #endregion

        #region Toolbuttons
        public List<string> FindToolButtons()
        {
            List<string> toolButtons = new List<string>();

            try
            {
                //Ungülige Leerzeichen aus alle ToolButtons entfernen
                if (this.Resources != null)
                {
                    // Snapshots keys whose trimmed form differs, e.g. " ToolButtonSave "; the
                    // ToList below is needed because the loop removes and adds Resources entries,
                    // which would break live enumeration.
                    var toolButtonsWithInvalidSpaces = this.Resources.Keys.OfType<string>().Where(o => (o.Trim() != o));
                    foreach (var oldToolButton in toolButtonsWithInvalidSpaces.ToList())
                    {
                        var newToolButton = oldToolButton.Trim();
                        // The old resource is dropped, not moved: a fresh ToolButtonViewModel is
                        // built for the trimmed key, and only if that key is absent, so an
                        // existing entry wins.
                        this.Resources.Remove(oldToolButton);
                        if (!this.Resources.Contains(newToolButton))
                            this.Resources.Add(newToolButton, new ToolButtonViewModel(databaseConnector, largeImageProvider, newToolButton));
                    }


                    foreach (string resourceKey in this.Resources.Keys.OfType<string>())
                    {
                        // Keys are matched case-insensitively by prefix, so "ToolButtonSave" and
                        // "toolbuttonPrint" both qualify; values that are not ToolButtonViewModel
                        // are skipped.
                        if (resourceKey.ToLower().Trim().StartsWith("toolbutton"))
                        {
                            object resource = this.Resources[resourceKey];
                            if (resource is ToolButtonViewModel toolButton)
                            {
                                // An ID shared by several keys is added once, keeping first-seen
                                // order.
                                if (!toolButtons.Contains(toolButton.ID))
                                    toolButtons.Add(toolButton.ID);
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and the IDs gathered so far are still returned, so callers
                // get a partial list rather than an exception.
                Log.Fatal(e);
            }
            return toolButtons;
        }

        #endregion

        #region [ "Control-Befehle und GUI-Entfernung" ]
        public static void RemoveCustomControlFrom(TunixoUIControl[] uiElements)
        {
            // Only cGraphShape controls are disposed; others are left untouched and the array
            // itself is not changed. A null array throws on enumeration.
            foreach (TunixoUIControl tmpUIElement in uiElements)
            {
                if (tmpUIElement is cGraphShape)
                    ((cGraphShape)tmpUIElement).Dispose();
            }
        }
        #endregion

        #region Autosize Window

        public void AutoHeightDVToolbar(double maxWindowHeight)
        {
            // 400 is the cutoff: a height of 399 collapses the toolbar to height 0 and hides the
            // tabs, while 400 restores both to the toolbar's MaxHeight and MaxWidth. A NaN height
            // matches neither branch and leaves everything as is.
            if (maxWindowHeight < 400)
            {
                // Nothing changes, tabs included, while the toolbar layout control has not been
                // created.
                if (this.toolbarsLayoutControl != null)
                {
                    this.toolbarsLayoutControl.Height = 0;

                    #region Edit Ribbonbar - Tabs
                    this.DesktopTabsControl.Visibility = Visibility.Collapsed;
                    this.DesktopTabsControl.Width = 0;
                    #endregion

                }
            }
            else if (maxWindowHeight >= 400)
            {
                if (this.toolbarsLayoutControl != null)
                {
                    this.toolbarsLayoutControl.Height = toolbarsLayoutControl.MaxHeight;

                    #region Edit Ribbonbar - Tabs
                    this.DesktopTabsControl.Visibility = Visibility.Visible;
                    this.DesktopTabsControl.Width = toolbarsLayoutControl.MaxWidth;
                    #endregion

                }
            }
        }
        #endregion

        #region Modified Image

        public void UpdateImages()
        {
            foreach (UIElement uie in this.GetUIElements())
            {

                // Each hosted element implementing ITunixoUIUpdater is asked to refresh through
                // UpdateLanguage; other elements are skipped.
                if (uie is ITunixoUIUpdater)
                {
                    ((ITunixoUIUpdater)uie).UpdateLanguage();
                }
            }
        }
        #endregion

    }
}
