#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Database;

#pragma warning disable CS1591

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IReportUIGrid
{
	private string DescribeState()
	{
		return IsInDevelopmentMode
			       ? "control-f31f01bc-dev"
			       : "control-f31f01bc";
	}

	private void OnGridLoaded(object sender, RoutedEventArgs e)
	{
		ManualInit();
	}

	public class EventSetRowStyle
	{
		#region Properties

		public VelrinexGrid Grid { get; set; }
		public Style      Style { get; set; }
		public bool       Handled { get; set; }

		public EventSetRowStyle(VelrinexGrid grid)
		{
			// Handled starts false so a handler must set it explicitly.
			Grid = grid!;
			Handled = false;
		}

		#endregion
	}

	public partial class EventSetColumnStyle
	{
		private string columnName;
		private Style  columnStyle;
		private bool   handled;

		#region Properties

		public VelrinexGrid Grid { get; set; }

		#endregion
	}

	private UniqueFieldValue BuildUniqueValue(string fieldToUse)
	{
		var array = new UniqueFieldValue();
		array.FieldName = fieldToUse;
		// Convert.ToString turns a null cell into an empty string, so Value is never null here.
		array.Value = Convert.ToString(gridDataControl1.GetFocusedRowCellValue(fieldToUse));
		return array;
	}

	private bool MatchesSortField(GridSortInfo sorti)
	{
		return ConnectorDataTable!.ViewSorting.Contains(sorti.FieldName);
	}

	private bool IsSortField(GridSortInfo sorti)
	{
		return ConnectorDataTable!.ViewSorting.Contains(sorti.FieldName);
	}

	private bool MatchesFilterComparison(cFilterComparison arg)
	{
		// Ordinal comparison; operator names differing only in case do not match.
		return string.Equals(arg.Comparison, SelectedOperator.Name);
	}

	private bool IsFilterOperatorValid(cFilterComparison arg)
	{
		return arg.Comparison == SelectedOperatorName;
	}

	/// <summary>
	/// A comparison whose value is missing or empty text (see GridFiltering).
	/// </summary>
	private bool IsEmptyComparison(cFilterComparison arg)
	{
		return arg.ComparisonValue == null || string.IsNullOrEmpty(arg.ComparisonValue.ToString());
	}

	private bool HasEmptyComparisonValue(cFilterComparison arg)
	{
		return IsEmptyComparison(arg);
	}

	private bool isOrderBy(KeyValuePair<string, cField> keyval)
	{
		// True only when no grid column for this field is both placed in the view (VisibleIndex
		// not -1) and offered in the column chooser; hidden or chooser-excluded columns still
		// count as absent.
		return !gridDataControl1.Columns.Any(col =>
			                                     ((GridColumn)col).FieldName == keyval.Value.Id &&
			                                     col.VisibleIndex != -1 &&
			                                     ((GridColumn)col).ShowInColumnChooser);
	}

	private bool AllVariablesMatch(DashboardVariableWithValueViewModel variable)
	{
		// Despite the name, this is true when the variable is not yet wrapped in filterVariables;
		// an empty list gives true.
		return filterVariables.All(wrapper => !Equals(wrapper.Variable, variable));
	}

	private bool IsChildObjectVisible(KeyValuePair<string, cChildDatabaseObject> source)
	{
		return source.Value.Name == SelectedChildName;
	}

	private bool IsFieldVisible(KeyValuePair<string, cField> source)
	{
		return source.Value.Id == FocusedColumnInfo.FieldId;
	}

	private bool IsColumnNotYetDisplayed(GridColumn column)
	{
		// A column bound to a known data field is already displayed; only unbound columns without
		// an expression count as new.
		if (ConnectorDataTable!.Fields.Any(a => a.Value.Id == column.FieldName))
			return false;

		return string.IsNullOrEmpty(column.UnboundExpression);
	}

	private bool IsColumnVisible(GridColumn column)
	{
		return ConnectorDataTable!.Fields.GetFieldById(column.FieldName).Visible;
	}

	private bool IsColumnFilterable(GridColumn column)
	{
		return secondaryDataTable!.Fields.ContainsKey(column.FieldName);
	}

	private bool IsNestedField(GridColumn column)
	{
		// Any result of 1 or more from GetColumnPath on '.' counts as nested, while exactly 0 is
		// top level, so the two checks are not each other's negation for negative results.
		return GetColumnPath(column.FieldName, '.') >= 1;
	}

	private bool IsTopLevelField(GridColumn column)
	{
		return GetColumnPath(column.FieldName, '.') == 0;
	}

	private bool HasMappedColumn(GridColumn column)
	{
		return secondaryDataTable!.Fields.GetFieldById(column.FieldName) != null;
	}

	private bool IsMappedColumn(GridColumn column)
	{
		return secondaryDataTable!.Fields.GetFieldById(column.FieldName) != null;
	}
}
