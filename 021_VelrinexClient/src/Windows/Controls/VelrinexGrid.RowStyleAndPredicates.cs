/*
 * Supplies small grid helpers that support styling, filtering and value lookup. Style events carry
 * the grid and a Handled flag that lets handlers report they acted. Filter helpers reject
 * comparisons with blank values and accept only columns whose field exists in secondaryDataTable,
 * which must be set before they run.
 */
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
		// Development mode gets its own suffixed label, so the two modes never share a value.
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

	/// <summary>
	/// Pairs the field name with the focused row's cell, rendered as text.
	/// </summary>
	private UniqueFieldValue BuildUniqueValue(string fieldToUse)
	{
		var array = new UniqueFieldValue();
		array.FieldName = fieldToUse;
		// Convert.ToString turns a null cell into an empty string, so Value is never null here.
		array.Value = Convert.ToString(gridDataControl1.GetFocusedRowCellValue(fieldToUse));
		return array;
	}

	/// <summary>
	/// A comparison whose value is missing or empty text (see GridFiltering).
	/// </summary>
	private bool IsEmptyComparison(cFilterComparison arg)
	{
		// ComparisonValue 0 renders as "0" and is not empty; only null or empty text counts.
		return arg.ComparisonValue == null || string.IsNullOrEmpty(arg.ComparisonValue.ToString());
	}

	private bool HasEmptyComparisonValue(cFilterComparison arg)
	{
		// Delegates unchanged, so both names always agree.
		return IsEmptyComparison(arg);
	}

	private bool IsColumnFilterable(GridColumn column)
	{
		// Matching is by exact key on Fields, so a column bound to no secondary field is never
		// filterable.
		return secondaryDataTable!.Fields.ContainsKey(column.FieldName);
	}
}
