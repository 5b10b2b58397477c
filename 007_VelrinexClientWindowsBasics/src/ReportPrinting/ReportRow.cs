/*
 * Presents one report row to the reporting library as a named set of ReportColumn objects. The
 * columns are copied into a private list when the row is built. The row cannot navigate to parent
 * or child tables.
 */
using evrilix.Reporting.DataProviders;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;

namespace Velrinex.Client.Windows.Basics.ReportPrinting
{
	public class ReportRow : ITableRow
	{
		private List<ReportColumn> reportColumns = null!;
		private readonly string tableName;

		#region C´tor
		public ReportRow(string tableName, IEnumerable<ReportColumn> cols)
		{
			this.tableName = tableName;
			ReportColumns = new List<ReportColumn>();
			// The sequence is enumerated once here, so later changes to the caller's collection do
			// not reach this row.
			ReportColumns.AddRange(cols);
		}
		#endregion

		#region Properties
		private List<ReportColumn> ReportColumns
		{
			get => reportColumns;
			set => reportColumns = value;
		}
		#endregion

		#region ITableColumn
		public ITable GetChildTable(ITableRelation relation)
		{
			// Relations are not supported, and SupportsGetParentRow reports false to match.
			throw new NotSupportedException();
		}

		public ITableRow GetParentRow(ITableRelation relation)
		{
			throw new NotSupportedException();
		}

		public bool SupportsGetParentRow
		{
			get => false;
		}

		public string TableName
		{
			get => tableName;
		}

		public ReadOnlyCollection<ITableColumn> Columns
		{
			// Each read builds a new read-only copy of the column list.
			get => ReportColumns.ToList<ITableColumn>().AsReadOnly();
		}
		#endregion
	}
}
