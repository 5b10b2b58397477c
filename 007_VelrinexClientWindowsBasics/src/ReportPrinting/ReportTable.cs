using evrilix.Reporting.DataProviders;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics.ReportPrinting;
using Velrinex.Database;
using Velrinex.Types;
using SortingSupport;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static Velrinex.Client.Common.Utils.Utils;

namespace Velrinex.Client.Windows.Basics.ReportPrinting
{
	/// <summary>
	/// A report as table to make it readable for list and label.
	/// </summary>
	public class ReportTable : ITable
	{
		string _name;
		List<ReportRow> _rows = new List<ReportRow>();

		private string _Name { get => _name; set => _name = value; }


		/// <summary>
		/// Creates the table to be used in a report.
		/// </summary>
		/// <param name="tableName">Name for the report</param>
		/// <param name="baseTable">Data to be transferred into the report.</param>
		/// <param name="forDesign">True if called from the LL designer.</param>
		/// <param name="selectedFields">Additional fields to be used. If null, all fields are used.</param>
		public ReportTable(string tableName, IServerConnectorDataTable baseTable, bool forDesign, List<cField>? selectedFields)
		{
			Init(tableName, baseTable, forDesign, selectedFields);
		}


		/// <summary>
		/// Init one report for one Datatable coming from the server.
		/// </summary>
		/// <param name="tableName">Name for the report</param>
		/// <param name="baseTable">Data to be transferred into the report.</param>
		/// <param name="forDesign">True if called from the Designer</param>
		private void Init(string tableName, IServerConnectorDataTable baseTable, bool forDesign, List<cField>? selectedFields)
		{
			_Name = tableName;
			_rows = new List<ReportRow>();

			var lColumns = baseTable.Fields.Select(f => f.Key).ToList();

			foreach (var lRow in baseTable.Rows)
			{
				var lReportColumns = new List<ReportColumn>();
				foreach (var name in lColumns)
				{
					// SingleOrDefault throws if selectedFields holds two fields with the same
					// name. When the name is missing or selectedFields is null, the type stays
					// null.
					var lcType = selectedFields?.SingleOrDefault(f => f.Name == name)?.Type;

					if (!forDesign)
					{
						lReportColumns.Add(MakeColumn(lRow, name, forDesign, lcType));
					}
					else
					{   // only add selected fields in design mode.
						// A column is kept in design mode only when it has a type in
						// selectedFields. With selectedFields null, design rows therefore have no
						// columns.
						if (lcType != null) lReportColumns.Add(MakeColumn(lRow, name, forDesign, lcType));
					}
				}
				var row = new ReportRow(tableName, lReportColumns);
				_rows.Add(row);
			}
		}


		private static ReportColumn MakeColumn(object row, object name, bool forDesign, eFieldType? tFieldType = null)
		{
			// Looks up the row value by column name through a dynamic indexer.
			var lValue = AsDynamic(row)[(string)name];
			var lField = new cField((string)name) { Value = lValue };

			if (tFieldType != null) lField.Type = tFieldType.Value;

			return new ReportColumn(lField, forDesign);
		}


		#region ITable members


		/// <summary>
		/// Apply sorting to table. Daten werden vertauscht, aber noch nichts weggeschmissen.
		/// </summary>
		/// <param name="sortDescription"></param>
		public void ApplySort(string sortDescription)
		{
			string[] sorts = sortDescription.Split('\t');
			// Each entry is a column name followed by a two-character direction suffix, and the
			// last two characters are always cut off whether the entry ends in DESC or not. An
			// entry shorter than two characters makes Substring throw.
			var lSortExpressions = sorts.Select(f => f switch
			{
				_ when f.EndsWith(DESC) => new Tuple<string, string>(f.Substring(0, f.Length - 2), DESC),
				_ => new Tuple<string, string>(f.Substring(0, f.Length - 2), ASC)
			}).ToList();
			// The sort is done over a new list that replaces _rows; the old list is dropped rather
			// than changed in place.
			_rows = _rows.ApplySortExpressions<ReportRow>(lSortExpressions).ToList();
		}


		/// <summary>
		/// Filtering is not supported.
		/// </summary>
		/// <param name="filter"></param>
		/// <exception cref="NotSupportedException"></exception>
		public void ApplyFilter(string filter)
		{
			throw new NotSupportedException();
		}


		///<inheritdoc/>
		public bool SupportsCount { get { return true; } }

		///<inheritdoc/>
		public bool SupportsSorting { get { return true; } }

		///<inheritdoc/>
		public bool SupportsAdvancedSorting { get { return true; } }

		///<inheritdoc/>
		public bool SupportsFiltering { get { return false; } }

		///<inheritdoc/>
		public int Count { get { return _rows.Count; } }

		///<inheritdoc/>
		public string TableName => this._Name;

		///<inheritdoc/>
		public IEnumerable<ITableRow> Rows { get { return _rows.AsReadOnly(); } }


		///<inheritdoc/>
		public ReadOnlyCollection<string> SortDescriptions
		{
			get
			{
				var descriptions = new List<string>();
				// With no rows there is no first row to read the column names from, so an empty
				// list is returned.
				if (_rows.Count <= 0)
					return descriptions.OrderBy(r => r).ToList().AsReadOnly(); // kein Zeilen vorhanden

				// Sort options are taken from the first row only, so every row is expected to have
				// the same columns. Names that contain a dot are never offered for sorting.
				descriptions.AddRange(
					_rows[0].Columns.Where(c => !c.ColumnName.Contains('.')).ToList().ConvertAll<string>(SortingDescriptionAsc));
				descriptions.AddRange(
					_rows[0].Columns.Where(c => !c.ColumnName.Contains('.')).ToList().ConvertAll<string>(SortingDescriptionDesc));

				// Sorting the list puts the ascending and descending entries for a column next to
				// each other.
				return descriptions.OrderBy(r => r).ToList().AsReadOnly();
			}
		}


		///<inheritdoc/>
		public ITableRow? SchemaRow
		{
			get { return null; }
		}
		#endregion

		/// <summary>
		/// Returns the column names for ascending sort direction.
		/// </summary>
		/// <param name="col">The column to create the sorting strings</param>
		/// <returns>Collected sorting columns in ascending order</returns>
		public static string SortingDescriptionAsc(ITableColumn col)
		{
			return $"{col.ColumnName}{ASC}";
		}

		/// <summary>
		/// Returns the column names for descending sort direction.
		/// </summary>
		/// <param name="col">The column to create the sorting strings</param>
		/// <returns>Collected sorting columns in descending order</returns>
		public static string SortingDescriptionDesc(ITableColumn col)
		{
			return $"{col.ColumnName}{DESC}";
		}
	}
}

namespace SortingSupport
{
	internal static class SortingExtensions
	{
		/// <summary>
		/// Implementation of orderby with a dynamic list of columns to sort by.
		/// </summary>
		/// <typeparam name="T">Generic!</typeparam>
		/// <param name="rows">The rows to be sorted</param>
		/// <param name="sortExpressions">The sorted names of the columns to be sorted in the order them to be sorted.</param>
		/// <returns>The sorted rows</returns>
		public static IEnumerable<ReportRow> ApplySortExpressions<T>(this IEnumerable<ReportRow> rows, List<Tuple<string, string>> sortExpressions)
		{
			if (sortExpressions == null || sortExpressions.Count <= 0)
				return rows;

			IEnumerable<ReportRow> res = rows.Select(r => r);
			IOrderedEnumerable<ReportRow>? lSorted = null;

			// The first expression sets the primary order and each later one is applied with
			// ThenBy, so the order of the entries in the description decides priority.
			for (int i = 0; i < sortExpressions.Count; i++)
			{
				// Copies the loop variable so each lambda keeps its own position, because OrderBy
				// and ThenBy run lazily once the result is enumerated.
				var index = i;

				if (sortExpressions[index].Item2 == ASC)
				{
					// First(...) throws if a row has no column with the requested name, for
					// example a field left out in design mode.
					lSorted = index == 0 ? res.OrderBy(r => ((ReportColumn)r.Columns.First(c => c.ColumnName == sortExpressions[index].Item1)).Content)
										: lSorted?.ThenBy(r => ((ReportColumn)r.Columns.First(c => c.ColumnName == sortExpressions[index].Item1)).Content);
				}
				else
				{
					lSorted = index == 0 ? res.OrderByDescending(r => ((ReportColumn)r.Columns.First(c => c.ColumnName == sortExpressions[index].Item1)).Content)
										 : lSorted?.ThenByDescending(r => ((ReportColumn)r.Columns.First(c => c.ColumnName == sortExpressions[index].Item1)).Content);
				}
			}
			// sortExpressions has at least one entry at this point, so lSorted has been set on the
			// first pass.
			res = lSorted!;
			return res;
		}
	}
}
