/*
 * Tracks which control inside the detail view counts as active and supplies the view's record
 * commands and design-mode state. The ActiveControl getter first checks for a focused tab inside a
 * layout group and then falls back to the stored currentContent, going down into a grid's active
 * detail. The setter clears the outgoing control's own active state before storing the new one and
 * raising activeControlChanged. Adding a record goes through ConnectorDataTable, while delete,
 * edit, close and refresh return fixed results without doing any work. Layout group headers are
 * localized in place, with the untranslated header kept in Tag so nested groups can get it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls
{
    using DevExpress.Xpf.Grid;
    using Velrinex.Client.Common.Json;
    using Velrinex.Types;
    using Velrinex.Client.Common;
    using Velrinex.Client.Common.DataLayer;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Windows.Basics;
    using Velrinex.Client.Windows.Basics.Helpers;
    using Velrinex.Client.Windows.Helpers;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.LayoutControl;
    using Velrinex.Client.Common.Models.Grid;
    using Velrinex.Client.Common.Utils.Types;


    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        public object ActiveControl
        {
            get
            {
                var focusedElement = Keyboard.FocusedElement;
                var tabControl = (Keyboard.FocusedElement as DXTabItem)?.Parent as DXTabControl;
                // When focus sits on a tab header of a tab control hosted in a layout group, the
                // active control is the first child of that group's selected tab, if that child is
                // a grid or a detail control.
                if (tabControl != null && (focusedElement as DXTabItem)?.Parent != null && LogicalTreeHelper.GetParent(tabControl) is LayoutGroup)
                {
                    var selectedGroup = ((LogicalTreeHelper.GetParent((DXTabItem)Keyboard.FocusedElement) as DXTabControl)?.Parent as LayoutGroup)?.SelectedTabChild as LayoutGroup;
                    // A missing or empty tab group returns the stored content as it is, skipping
                    // the active-detail check below; a first child of any other type falls through
                    // to that check.
                    if (selectedGroup == null || selectedGroup.Children.Count <= 0)
                        return currentContent;
                    if (selectedGroup.Children[0] is VelrinexGrid)
                        return selectedGroup.Children[0];
                    if (selectedGroup.Children[0] is IDetailViewDetailControl)
                        return selectedGroup.Children[0];
                }

                // A grid reports its active detail grid in place of itself whenever one is set.
                if (currentContent is VelrinexGrid grid && grid.ActiveDetail != null)
                    return grid.ActiveDetail;
                return currentContent;
            }
            set
            {
                // Setting the same control again is skipped unless a search is active, in which
                // case the old control is still deactivated and the change event fires again.
                if (Equals(currentContent, value) && !isSearchActive)
                    return;
                // The outgoing control is deactivated before currentContent is replaced, since
                // afterwards it can no longer be reached; for a nested detail view this recurses
                // through that view's own setter.
                if (currentContent is VelrinexGrid)
                    DeactivateGrid(currentContent);
                DeactivateContent(currentContent);
                currentContent = value;
                // The new control is passed as the event sender and may be null, as when an outer
                // view deactivates this one.
                activeControlChanged?.Invoke(currentContent, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// A grid that stops being the view's active control no longer holds an active detail grid,
        /// so a later look through it does not find the old one.
        /// </summary>
        private static void DeactivateGrid(object content)
        {
            if (content is VelrinexGrid grid)
                grid.ActiveDetail = null;
        }

        /// <summary>
        /// A detail view placed in this view that stops being the active control gives up its own
        /// active control too.
        /// </summary>
        private static void DeactivateContent(object content)
        {
            if (content is VelrinexDetailViewEx innerView)
                innerView.ActiveControl = null;
        }

        public bool DesignChanged { get => designChanged; set => designChanged = value; }

        public string FieldsSearch
        {
            get { return (string)GetValue(FieldsSearchProperty); }
            set { SetValue(FieldsSearchProperty, value); }
        }

        public bool DesignModeRibbonVisible
        {
            get { return (bool)GetValue(DesignModeRibbonVisibleProperty); }
            set { SetValue(DesignModeRibbonVisibleProperty, value); }
        }

        public bool SettingsEnabled { get { return (bool)GetValue(ExtensionFocusProperty); } set { SetValue(ExtensionFocusProperty, value); } }

        public DesignModeRibbon DesignModeRibbonModel
        {
            get { return (DesignModeRibbon)GetValue(DesignModeRibbonModelProperty); }
            set { SetValue(DesignModeRibbonModelProperty, value); }
        }

        public bool DoNotLoadNextTime
        {
            get => doNotLoadNextTime;
            set
            {
                if (doNotLoadNextTime == value)
                    return;
                doNotLoadNextTime = value;
            }
        }

        private List<DetailGridSettingObjectModel> GetDetailGridSettings() => detailGridSettings;

        private void SetDetailGridSettings(List<DetailGridSettingObjectModel> value) { detailGridSettings = value; }

        public bool RemoveForwardHistoryAfterClose
        {
            // Reads and writes the isReadOnly field; the setter is private, so only this class
            // changes the value.
            get => isReadOnly;
            private set
            {
                if (isReadOnly == value)
                    return;
                isReadOnly = value;
            }
        }

#pragma warning restore 1591

        public async Task<bool> AddNew()
        {
            // The new record is added to the server first and is deleted again if it is never
            // saved; the active key is switched only after the add completes.
            await ConnectorDataTable.AddNew();
            // The key is read after the await, so it belongs to the record just added; the method
            // returns true whenever the add does not throw.
            SetActiveGuid(ConnectorDataTable.CurrentGuid);
            return true;
        }

        /// <summary>
        /// Adding is allowed only when no edit is in progress.
        /// </summary>
        public bool CanAddNew => EditMode == eDataSetEditMode.None;

        /// <summary>
        /// Deleting and editing are never offered by this view, and Delete and Edit match this by
        /// returning false.
        /// </summary>
        public bool CanDelete => false;

        public bool CanEdit => false;

        public async Task<bool> Close()
        {
            // Closing never blocks and does no cleanup.
            return true;
        }

        public async Task<bool> Delete()
        {
            return false;
        }

        public bool DesignMode
        {
            get
            {
                // The cached sender decides: a grid reports its own design mode, a dashboard is
                // never in design mode, and anything else uses the layout control's customization
                // state.
                var grid = cachedSender as VelrinexGrid;
                if (grid != null)
                    return grid.DesignMode;
                if (cachedSender is VelrinexDashboard)
                    return false;
                return layoutControl.IsCustomization;
            }
        }

        public async Task SetDesignMode(bool value)
        {
            // Only the design ribbon is toggled, and the task completes without awaiting anything;
            // layout customization is not switched here.
            DesignModeRibbonVisible = value;
        }

        private void UpdateLayoutGroups()
        {
            foreach (var group in this.FindVisualChildren<LayoutGroup>())
            {
                // The untranslated header is stored in Tag before the header is replaced; for
                // example, a header "Address" leaves Tag as "Address" and displays
                // Program.Localized("Address"). Running this twice stores the translated text in
                // Tag.
                group.Tag = group.Header;
                if (group.Header != null)
                    group.Header = Program.Localized(group.Header.ToString());
            }
        }

        private void ApplyGroupFilter()
        {
            // Only nested groups get their header back from Tag, so they show the text stored by
            // UpdateLayoutGroups, which must have run first; top-level groups keep the translated
            // header.
            foreach (var group in this.FindVisualChildren<LayoutGroup>().Where(g => g.Parent is LayoutGroup))
                group.Header = group.Tag;
        }

        public Task<bool> Edit(EditOptions editOptions = null)
        {
            return Task.FromResult(false);
        }

        #region Implementation of ILuaExtensionContainer

        /// <summary>
        /// Does nothing and completes at once.
        /// </summary>
        public async Task Refresh()
        {
        }

        #endregion
    }
}
