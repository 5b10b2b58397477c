/*
 * Reports which objects the user has selected in whatever the desktop currently shows, and checks
 * what the current user may do with the active object. The four permission checks pass the user
 * code and the detailed active object name to VelrinexDatabaseAccessRights.MindestensViewAllowed,
 * each with a different ePowerSet. The two selection methods test MainContent against viewer, grid
 * and detail-view types in a fixed order and return at the first match. When none matches, they
 * fall back to the VelrinexObject behind the desktop menu's selected item, and a null MainContent
 * yields an empty list.
 */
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
        /// Returns the object name with details of the currently selected object.
        /// </summary>
        /// <returns>The object name with details of the currently selected object.</returns>
        [UsedByPlugins]
        [Obsolete("Use GetActiveObjectName instead.")]
        public string GetActiveObjectNameWithDetail()
        {
           // Passes true, as the permission methods below also do, so all of them work on the same
           // form of the active object name.
           return this.GetActiveObjectName(true);
        }

        /// <summary>
        /// Checks the AddNew power for the current user on the active object; the Edit, Delete and
        /// Show methods below differ only in the ePowerSet value passed.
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


        /// <summary>
        /// Show is checked against ePowerSet.View.
        /// </summary>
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
            // Starts empty so that a null MainContent, a report grid or an unmatched menu item
            // returns an empty list rather than null.
            var retVal = new List<string>();

            if (this.MainContent == null)
            {
                return retVal;
            }

            // Content types are tested in turn, and the first matching type returns its own
            // selection, so later checks are skipped.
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
                // A grid shown as a report contributes no selection, yet it still returns here, so
                // the detail-view and menu fallbacks are never reached for it.
                if (grid.ShownAs != GridType.Report)
                {
                    retVal = grid.GetSelectedGUIDS();
                }

                return retVal;
            }

            if (this.MainContent is VelrinexDetailViewEx)
            {
                if (this.DetailGrid != null)
                {
                    // When the active detail view's object type is MainObject (compared ignoring
                    // case), only its own active record counts even though a detail grid exists;
                    // other object types report the rows selected in the detail grid.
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
                    // Without a detail grid, the active record's GUID is the single selection.
                    retVal.Add(this.ActiveDetailViewEx.ActiveGUID);
                }
            }
            else
            {
                // Content that is none of the known types takes its selection from the desktop
                // menu's selected item, adding at most one GUID.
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
        /// Follows the same dispatch as GetSelectedGUIDS but returns unique field values per
        /// selected row, and it tests for a DatabaseObjectSelector first.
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
                // The selector's own property is returned as is, not copied into retVal.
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
                // As in GetSelectedGUIDS, a report grid yields the empty list and ends the search.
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
                    // Unlike GetSelectedGUIDS, there is no MainObject check here: whenever a
                    // detail grid exists, its selected rows are returned.
                    retVal = this.DetailGrid.GetSelectedUniqueFieldValues();
                }
                else
                {
                    // A single record is wrapped as one UniqueFieldValues holding one field named
                    // GUID; for example, an active GUID of abc gives a list with one entry,
                    // GUID=abc.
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

                // With no selected menu item, the list stays empty.
                if (group != null)
                {
                    VelrinexObject selectedObject = group.Tag as VelrinexObject;
                    // A selected group item whose control is not a VelrinexObject returns the
                    // empty list early.
                    if (selectedObject == null) return retVal;

                    // Builds the same one-field GUID entry as the detail-view case, so callers see
                    // one shape whichever branch supplied the selection.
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
