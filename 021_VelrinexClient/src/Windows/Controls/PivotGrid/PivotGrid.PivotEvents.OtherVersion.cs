/*
 * Wires the pivot grid's control and toolbar events and builds fields at runtime. ConnectEvents
 * attaches the handlers: a field being hidden moves the settings bar selection, loading best-fits
 * the grid, and the toolbar button flips grand totals on the field held in its Tag.
 * AddSummaryFields turns a summary model into an unbound data-area field. IsEligibleField filters
 * field dictionary entries by type, editor and, for database-object tiles, footer role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Database;
using Velrinex.Types;
using System.Windows;


namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    /// <summary>
    /// Interaction logic for PivotGrid.xaml
    /// </summary>
    public partial class PivotGrid : IReportUIGrid
    {
        /// <summary>
        /// Handlers are attached with +=, so each call adds another subscription to all three
        /// events.
        /// </summary>
        private void ConnectEvents()
        {
            this.PivotGridControl.FieldAreaChanged += new DevExpress.Xpf.PivotGrid.PivotFieldEventHandler(this.OnPivotFieldChanged);
            this.PivotGridControl.Loaded += new System.Windows.RoutedEventHandler(this.OnPivotGridLoaded);
            this.btnToggleColumnTotal.ItemClick += new DevExpress.Xpf.Bars.ItemClickEventHandler(this.OnToggleColumnTotalClick);
        }

        private void OnPivotFieldChanged(object sender, PivotFieldEventArgs e)
        {  
            // Only hidden fields go on: a null field or one that is still visible returns early.
            if (e.Field == null || e.Field.Visible)
            {
                return;
            }

            // The selection follows the hidden field only while the settings bar is expanded.
            if (PivotGridSettingsBar.ViewModel.IsExpanded)
            {
                PivotGridSettingsBar.ViewModel.SelectedFieldName = e.Field.FieldName;
            }
        }

        private void OnPivotGridLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is PivotGridControl pivotGridControl)
            {
                pivotGridControl.BestFit();
            }
        }

        private void OnToggleColumnTotalClick(object sender, ItemClickEventArgs e)
        {
            // The data refresh runs before the flag is toggled.
            this.PivotGridControl.RefreshData();
            // The cast expects a PivotGridField in the button's Tag and throws if the Tag holds
            // another type.
            DevExpress.Xpf.PivotGrid.PivotGridField pivotGridField = (DevExpress.Xpf.PivotGrid.PivotGridField)this.btnToggleColumnTotal.Tag;
            pivotGridField.ShowGrandTotals = !pivotGridField.ShowGrandTotals;
        }

        private void RefreshLayout()
        {
            this.UpdateLayout();
        }

        private void AddSummaryFields(SummaryExtensionModel calcField)
        {
            // The caption is built from the summary name with one fixed substring removed.
            var unboundField = new PivotGridField(calcField.SummaryName, FieldArea.DataArea)
            {
                Caption = string.Format("<unreadable-1>", calcField.SummaryName.Replace("<unreadable-2>", string.Empty, StringComparison.Ordinal)),
                UnboundExpression = calcField.Expression,
                Visible = false,
                FilterEnabled = true,
                ShowValues = true,
                AllowHide = true,
                AllowSort = true
            };


            // A non-default display type sets the summary display and a grand total. The default
            // type instead takes the model's cell format and an Object unbound type.
            if (calcField.SummaryDisplayType != FieldSummaryDisplayType.Default)
            {
                unboundField.SummaryDisplayType = calcField.SummaryDisplayType;
                unboundField.ShowGrandTotal = true;
            }
            else
            {
                unboundField.CellFormat = calcField.FormatValue;
                unboundField.UnboundType = FieldUnboundColumnType.Object;
            }

            // The field starts hidden in its initializer and is made visible only after these
            // settings are applied.
            unboundField.Visible = true;

            // Removing any field with the same name in the same area first keeps repeated calls
            // from adding duplicates.
            this.PivotGridControl.Fields.RemoveAll(q => q.FieldName == unboundField.FieldName && q.Area == unboundField.Area);
            this.PivotGridControl.Fields.Add(unboundField);
        }

        private bool IsEligibleField(KeyValuePair<string, cField> q)
        {
            // Blob and None field types, and DateTimeOffset editor fields, are never eligible.
            if (q.Value.FieldType.IsNot(new[]{eFieldType.Blob, eFieldType.None}) &&
                q.Value.Control != eControlType.DateTimeOffSetEditor)
                        {
                            // If ReportViewModel is null, the comparison is false and the else
                            // branch returns true.
                            if (this.ReportViewModel?.TileModel.Type == ListTileSource.DatabaseObject)
                                        {
                                            // For database-object tiles, a field qualifies only if
                                            // a footer tile field with the same name has the value
                                            // data member type. No match gives false.
                                            var ff = this.ReportViewModel?.TileModel.Fields.FirstOrDefault(fd =>
                                                    fd.Alignment == TileFieldAlignment.Footer 
                                                    && fd.FieldName == q.Key);

                                            if (ff?.Type == ChartAxis.VALUE_DATA_MEMBER)
                                            {
                                                return true;
                                            }

                                            return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return false;
                        }
        }
    }
}
