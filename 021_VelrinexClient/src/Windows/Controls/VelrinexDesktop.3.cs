using ActiproSoftware.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Controls.DatabaseObjectSelector;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2;
using Velrinex.Client.Windows.Controls.LuaContainer;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region Public

        /// <summary>
        /// Returnes the object name of the currently selected object.
        /// </summary>
        /// <returns>The object name of the currently selected object.</returns>
        [UsedByPlugins]
        public string GetActiveObjectName(bool returnMainObjectInDetailViewOP)
        {
            if (this.MainContent == null)
                return string.Empty;

            if (this.MainContent is VelrinexEMail)
                return string.Empty;

            if (this.MainContent is DatabaseObjectSelector.DatabaseObjectSelector)
            {
                var selector = (DatabaseObjectSelector.DatabaseObjectSelector) this.MainContent;
                return selector.ObjectName;
            }

            if (this.MainContent is VelrinexCalendarV2.CalendarV2)
                return "Calendar";

            if (this.MainContent is VelrinexBoxes)
                return "Box";

            VelrinexDashboardOld DashBoard = this.MainContent as VelrinexDashboardOld;
            if (DashBoard != null)
                return this.DatabaseLayer.GetDashboardObjectName(DashBoard.DashboardName);

            VelrinexLLViewer llViewer = this.MainContent as VelrinexLLViewer;
            if (llViewer != null)
                return llViewer.ReportDefinition.ReportName;

            VelrinexXPSViewer xpsViewer = this.MainContent as VelrinexXPSViewer;
            if (xpsViewer != null)
                return xpsViewer.XPSDefinition.ReportName;

            VelrinexGrid velrinexGrid = this.MainContent as VelrinexGrid;
            if (velrinexGrid != null)
            {
                if (velrinexGrid.Lurch == null)
                    return string.Empty;

                return velrinexGrid.Lurch.Name;
            }

            VelrinexDetailViewEx velrinexDetailView = this.MainContent as VelrinexDetailViewEx;
            // Embedded detail views are skipped here and fall through to the later checks, which
            // usually end in an empty string.
            if (velrinexDetailView != null && !velrinexDetailView.IsEmbedded)
            {
                // Inside a detail view the name comes from the sub-grid currently selected in
                // DetailView, not from the root control, so a selected child grid reports the
                // child object.
                VelrinexGrid currentGrid = this.ActiveDetailViewEx.CurrentlySelected as VelrinexGrid;

                if (currentGrid == null)
                    return velrinexDetailView.Lurch.Name;

                // A selected grid without a Lurch falls back to its parent grid's object name, or
                // an empty string when there is no parent grid.
                if (currentGrid.Lurch == null)
                    return currentGrid.ParentGrid?.ObjectName ?? string.Empty;

                return currentGrid.Lurch.Name;
            }

			//ruft Hauptobjekt des ESS wenn aktiv ab
			LuaContainer.LuaContainer luaContainer = this.MainContent as LuaContainer.LuaContainer;

            if (luaContainer != null)
            {
                VelrinexGrid luaContainerGrid = luaContainer.Content as VelrinexGrid;

                // Unlike the plain grid branch, this reads Lurch.Name without a null check on
                // Lurch.
                if (luaContainerGrid != null)                    
                    return luaContainerGrid.Lurch.Name;

                VelrinexDetailViewEx luaContainerDetailViewEx = luaContainer.Content as VelrinexDetailViewEx;

                if (luaContainerDetailViewEx != null)
                    return luaContainerDetailViewEx.Lurch.Name;

                return string.Empty;
            }

            DesktopMenu menu = this.MainContent as DesktopMenu;

            if (menu != null)
            {
                VelrinexObject menuRoot = menu.SelectedItem?.Tag as VelrinexObject;

                if (menuRoot != null)
                    return menuRoot.ObjectName;

                return string.Empty;
            }

            VelrinexBI bi = this.MainContent as VelrinexBI;

            if (bi != null)
            {
                var activeSubObject = bi.CurrentlySelected;

                if (activeSubObject != null)
                {
                    // The cast throws if the selected BI item is not a VelrinexBIObject.
                    return ((VelrinexBIObject) activeSubObject).ObjectName;
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// Returns the object name with details of the currently selected object.
        /// </summary>
        /// <returns>The object name with details of the currently selected object.</returns>
        [UsedByPlugins]
        [Obsolete("Use GetActiveObjectName instead.")]
        public string GetActiveObjectNameWithDetail()
        {
           // Passing true keeps the old behaviour identical to the current method.
           return this.GetActiveObjectName(true);
        }

        /// <summary>
        /// Each permission check passes the active object name to MindestensViewAllowed. When no
        /// object is active, that name is an empty string.
        /// </summary>
        public bool GetActiveObjectAllowAddNew()
        {
            return VelrinexDatabaseAccessRights.MindestensViewAllowed(VelrinexDatabaseLayer.CurrentUser.UserCode, this.GetActiveObjectName(true),
                ePowerSet.AddNew);
        }


        public bool GetActiveObjectAllowEdit()
        {
            return VelrinexDatabaseAccessRights.MindestensViewAllowed(VelrinexDatabaseLayer.CurrentUser.UserCode, this.GetActiveObjectName(true),
                ePowerSet.Edit);
        }


        public bool GetActiveObjectAllowDelete()
        {
            return VelrinexDatabaseAccessRights.MindestensViewAllowed(VelrinexDatabaseLayer.CurrentUser.UserCode, this.GetActiveObjectName(true),
                ePowerSet.Delete);
        }


        public bool GetActiveObjectAllowShow()
        {
            return VelrinexDatabaseAccessRights.MindestensViewAllowed(VelrinexDatabaseLayer.CurrentUser.UserCode, this.GetActiveObjectName(true),
                ePowerSet.View);
        }


        /// <summary>
        /// Returns the GUIDS of the objects that are currently selected.
        /// </summary>
        /// <returns>A list of GUIDS.</returns>
        [UsedByPlugins]
        public List<string> GetSelectedGUIDS()
        {
            var retVal = new List<string>();

            if (this.MainContent == null)
            {
                return retVal;
            }

            VelrinexLLViewer lLViewer = this.MainContent as VelrinexLLViewer;

            if (lLViewer != null)
            {
                return lLViewer.GetSelectedGUIDS();
            }

            VelrinexXPSViewer mxpsViewer = this.MainContent as VelrinexXPSViewer;

            if (mxpsViewer != null)
            {
                return mxpsViewer.GetSelectedGUIDS();
            }

            VelrinexGrid grid = this.MainContent as VelrinexGrid;

            if (grid != null)
            {
                // Grids shown as reports return an empty list, so report rows are never reported
                // as selected records.
                if (grid.ShownAs != GridType.Report)
                {
                    retVal = grid.GetSelectedGUIDS();
                }

                return retVal;
            }

            // Any root control that is not a detail view falls through to the desktop menu, which
            // yields at most one GUID, that of the selected group item.
            if (this.MainContent is VelrinexDetailViewEx)
            {
                if (this.DetailGrid != null)
                {
                    // The detail grid is used only for objects that are not of type "MainObject";
                    // a main object reports just its own GUID even when a detail grid is present.
                    if (string.Equals(this.DatabaseLayer.GetObjectType(this.ActiveDetailViewEx.Lurch.Name), "MainObject", StringComparison.OrdinalIgnoreCase))
                    {
                        retVal.Add(this.ActiveDetailViewEx.ActiveGUID);
                    }
                    else
                    {
                        retVal = this.DetailGrid.GetSelectedGUIDS();
                    }
                }
                else
                {
                    retVal.Add(this.ActiveDetailViewEx.ActiveGUID);
                }
            }
            else
            {
                var menu = DesktopMenu;
                var group = menu?.SelectedItem;
                // The pattern test guards the cast below, so a group item whose object is not a
                // VelrinexObject adds nothing.
                if (group?.Tag is VelrinexObject)
                {
                    VelrinexObject selectedObject = (VelrinexObject) this.DesktopMenu.SelectedItem.Tag;
                    retVal.Add(selectedObject.GUID);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Mirrors GetSelectedGUIDS but returns key-value sets. It also supports
        /// DatabaseObjectSelector, which GetSelectedGUIDS does not.
        /// </summary>
        public List<UniqueFieldValues> GetSelectedUniqueFieldValues()
        {
            var retVal = new List<UniqueFieldValues>();

            if (this.MainContent == null)
            {
                return retVal;
            }

            DatabaseObjectSelector.DatabaseObjectSelector selector = this.MainContent as DatabaseObjectSelector.DatabaseObjectSelector;

            if (selector != null)
            {
                return selector.SelectedUniqueFieldValues;
            }

            VelrinexLLViewer lLViewer = this.MainContent as VelrinexLLViewer;

            if (lLViewer != null)
            {
                return lLViewer.GetSelectedUniqueFieldValues();
            }

            VelrinexXPSViewer xpsViewer = this.MainContent as VelrinexXPSViewer;

            if (xpsViewer != null)
            {
                return xpsViewer.GetSelectedUniqueFieldValues();
            }

            VelrinexGrid grid = this.MainContent as VelrinexGrid;

            if (grid != null)
            {
                // Same rule as GetSelectedGUIDS: a grid shown as a report gives no selection.
                if (grid.ShownAs != GridType.Report)
                {
                    retVal = grid.GetSelectedUniqueFieldValues();
                }

                return retVal;
            }

            if (this.MainContent is VelrinexDetailViewEx)
            {
                if (this.DetailGrid != null)
                {
                    // Unlike GetSelectedGUIDS, there is no MainObject check here, so a detail grid
                    // always supplies the keys when present.
                    retVal = this.DetailGrid.GetSelectedUniqueFieldValues();
                }
                else
                {
                    // With no detail grid, the detail object is identified by a single "GUID"
                    // field holding its ObjectGuid.
                    var ufv = new UniqueFieldValue
                    {
                        FieldName = "GUID",
                        Value = this.ActiveDetailViewEx.ActiveGUID
                    };
                    var uniq = new UniqueFieldValues { ufv };
                    retVal.Add(uniq);
                }
            }
            else
            {
                var menu = DesktopMenu;
                var group = menu?.SelectedItem;

                if (group != null)
                {
                    VelrinexObject selectedObject = group.Tag as VelrinexObject;
                    // A selected group item whose control is not a VelrinexObject returns the
                    // empty list early.
                    if (selectedObject == null) return retVal;

                    var ufv = new UniqueFieldValue
                    {
                        FieldName = "GUID",
                        Value = selectedObject.GUID
                    };
                    var uniq = new UniqueFieldValues { ufv };
                    retVal.Add(uniq);
                }
            }

            return retVal;
        }

		#endregion Public

	}
}
