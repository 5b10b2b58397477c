/*
 * Builds the column summary menu items and turns grid total summaries on and off. It also routes
 * every LoadNew, Refresh and RefreshAsync overload down to a single LoadData call, and re-expands
 * master rows whose keys are kept in ExpandedMasterKeys. The overloads only fill in defaults and
 * pass the call on. The summary items reach the grid's TotalSummary through the column they carry.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Returns a check item wired to toggle a summary only for the "HeaderSumma" entry when a
        /// summary type is given. Every other combination gets a plain button, shown as content
        /// only, whose command is always enabled.
        /// </summary>
        private BarItem CreateSummaryMenuItem(SummaryItemType? summaryType, string columnName, ColumnBase columnBase, GridControlStringId summaryCategory)
        {
            // The caption comes from the active DevExpress grid localizer for the given string id,
            // so it follows the current UI language rather than the column name.
            string localizedString = DevExpress.Utils.Localization.XtraLocalizer<DevExpress.Xpf.Grid.GridControlStringId>.Active.GetLocalizedString(summaryCategory);
            if (columnName == "HeaderSumma" && summaryType.HasValue)
            {
                DevExpress.Xpf.Bars.BarCheckItem barCheckItem = new DevExpress.Xpf.Bars.BarCheckItem();
                barCheckItem.Name = columnName;
                barCheckItem.Hint = columnName;
                barCheckItem.Tag = columnBase;
                barCheckItem.BarItemDisplayMode = BarItemDisplayMode.ContentAndGlyph;
                barCheckItem.Content = localizedString;
                // The command's can-execute delegate asks IsSummaryApplicable, so the item stays
                // disabled for field types the summary type cannot handle.
                barCheckItem.Command = new DelegateCommand(() => UpdateColumnSummary(columnBase, summaryType.Value), () => IsSummaryApplicable(columnBase, summaryType.Value));
                return barCheckItem;
            }
            else
            {
                DevExpress.Xpf.Bars.BarButtonItem barButtonItem = new DevExpress.Xpf.Bars.BarButtonItem();
                barButtonItem.Name = columnName;
                barButtonItem.Tag = columnBase;
                barButtonItem.BarItemDisplayMode = BarItemDisplayMode.Content;
                barButtonItem.Content = localizedString;
                barButtonItem.Command = new DelegateCommand(() =>
                {
                }, () => true);
                return barButtonItem;
            }
        }

        /// <summary>
        /// Defers to DevExpress's SummaryItemTypeHelper, judging only by the column's field type.
        /// </summary>
        private bool IsSummaryApplicable(ColumnBase columnBase, SummaryItemType type)
        {
            return SummaryItemTypeHelper.CanApplySummary(type, columnBase.FieldType);
        }

        private void UpdateColumnSummary(ColumnBase columnBase, SummaryItemType type)
        {
            GridControl gridControl = (GridControl)columnBase.View.DataControl;
            // A total summary matches only when both the field name and the summary type are
            // equal, so a column can hold separate Sum and Count items at once.
            GridSummaryItem gridSummaryItem = gridControl.TotalSummary.OfType<GridSummaryItem>().FirstOrDefault((GridSummaryItem t) => t.FieldName == columnBase.FieldName && t.SummaryType == type);
            if (gridSummaryItem != null)
            {
                // An existing item is toggled, never removed. For example, the first Sum click on
                // a column adds an item, the second hides it and the third shows it again.
                gridSummaryItem.Visible = !gridSummaryItem.Visible;
            }
            else
            {
                GridSummaryItem item = new DevExpress.Xpf.Grid.GridSummaryItem
                {
                    FieldName = columnBase.FieldName,
                    SummaryType = type
                };
                // The new item is built with only FieldName and SummaryType set, and every later
                // click toggles it through the branch above.
                gridControl.TotalSummary.Add(item);
            }
        }

        /// <summary>
        /// Every LoadNew overload ends in RefreshAsync(forceRefresh: true), which means setColumns
        /// is true and selectedGuid is null.
        /// </summary>
        public async System.Threading.Tasks.Task LoadNew(bool bAll, bool bSetFieldNames)
        {
            await LoadNew(bAll, bSetFieldNames, setLastChange: false);
        }

        public async System.Threading.Tasks.Task LoadNew(bool bAll, bool bSetFieldNames, bool setLastChange)
        {
            await LoadNew(bAll, bSetFieldNames, setLastChange, null);
        }

        public async System.Threading.Tasks.Task LoadNew(bool bAll, bool bSetFieldNames, bool setLastChange, ServerConnectorDataTable fromRecord)
        {
            await RefreshAsync(forceRefresh: true);
        }

        public async System.Threading.Tasks.Task RefreshAsync(bool forceRefresh)
        {
            await RefreshAsync(forceRefresh, true);
        }

        public async System.Threading.Tasks.Task RefreshAsync(bool forceRefresh, bool setColumns)
        {
            await RefreshAsync(forceRefresh, null, setColumns);
        }

        /// <summary>
        /// Despite its name, this just forwards to Refresh(forceRefresh, setColumns), which reaches
        /// RefreshAsync with a null selectedGuid.
        /// </summary>
        public async System.Threading.Tasks.Task RefreshMultithreaded(bool forceRefresh, bool setColumns = true)
        {
            await this.Refresh(forceRefresh, setColumns);
        }

        public async System.Threading.Tasks.Task Refresh(bool forceRefresh, bool setColumns)
        {
            await Refresh(forceRefresh, null, setColumns);
        }

        public async System.Threading.Tasks.Task Refresh(bool forceRefresh, string selectedGuid, bool setColumns)
        {
            await RefreshAsync(forceRefresh, selectedGuid, setColumns);
        }

        /// <summary>
        /// The multithreading choice comes from the shared VelrinexGrid.bMultithreadedGridRefresh
        /// setting, not from the caller.
        /// </summary>
        public async System.Threading.Tasks.Task RefreshAsync(bool forceRefresh, string selectedGuid, bool setColumns)
        {
            await Refresh(forceRefresh, selectedGuid, setColumns, VelrinexGrid.bMultithreadedGridRefresh);
        }

        /// <summary>
        /// Reloads the rows (LoadData); the load runs on the calling thread whichever way
        /// bMultihreaded is set.
        /// </summary>
        public async System.Threading.Tasks.Task Refresh(bool forceRefresh, string selectedGuid, bool setColumns, bool bMultihreaded)
        {
            // selectedGuid is passed as it came. It is null on every path through the shorter
            // overloads.
            await LoadData(forceRefresh, setColumns, selectedGuid);
        }

        private void ExpandMasterRows(bool checkExpandability = false)
        {
            this.LogTrace(string.Format("Expanding master rows of {0}", Name), null, "Grid");
            // The loop walks a copy because the check branch removes keys from ExpandedMasterKeys,
            // and removing from the list being enumerated would throw.
            foreach (string item in ExpandedMasterKeys.ToList())
            {
                // Rows are found by their "Key" column value, which must equal the stored key
                // string.
                int rowHandle = Grid.FindRowByValue("Key", item);
                if (!checkExpandability)
                {
                    Grid.ExpandMasterRow(rowHandle);
                    continue;
                }

                DataRowView rowView = Grid.GetRow(rowHandle) as DataRowView;
                // Expandability here means the row's DataRow has at least one child through the
                // "Details" relation.
                if (rowView != null && System.Linq.Enumerable.Count<DataRow>(rowView.Row.GetChildRows("Details")) > 0)
                {
                    Grid.ExpandMasterRow(rowHandle);
                }
                else
                {
                    // The key is dropped so that later calls no longer try to expand a master row
                    // that has no detail rows.
                    ExpandedMasterKeys.Remove(item);
                    this.LogTrace($"Master row {item} has no detail rows and is no longer kept expanded, remaining: {ExpandedMasterKeys.Count}", null, "Grid");
                    Grid.CollapseMasterRow(rowHandle);
                }
            }
        }
    }
}
