/*
 * Supplies the reporting library with tables and relations through IDataProvider. The constructor
 * builds the first ReportTable from the given base table and selected fields. AddTable and
 * AddRelation append more tables and relations, which must be added before the library reads the
 * provider. Lookups compare names exactly and return null when nothing matches.
 */
using evrilix.Reporting.DataProviders;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.DataBinding;
using Velrinex.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Velrinex.Client.Windows.Basics.ReportPrinting
{
	public class ReportDataProvider : IDataProvider
	{
		private List<ReportTable> reportTables = null!;
		private List<PrintTableRelation> printTablesRelations = null!;

		#region C´tor
		public ReportDataProvider(string tableName, IServerConnectorDataTable baseTable, bool forDesign, List<cField> selectedFields)
		{
			Init(tableName, baseTable, forDesign, selectedFields);
		}

		private void Init(string tableName, IServerConnectorDataTable baseTable, bool forDesign, List<cField> selectedFields)
		{
			// Both lists are created here, so AddTable and AddRelation can be called right after
			// construction.
			ReportTables = new List<ReportTable>();
			PrintTableRelations = new List<PrintTableRelation>();
			var table = new ReportTable(tableName, baseTable, forDesign, selectedFields);
			ReportTables.Add(table);
		}
		#endregion

		#region Properties
		private List<ReportTable> ReportTables
		{
			get => reportTables;
			set => reportTables = value;
		}

		private List<PrintTableRelation> PrintTableRelations
		{
			get => printTablesRelations;
			set => printTablesRelations = value;
		}
		#endregion

		#region Handling
		public void AddTable(ReportTable newTable)
		{
			ReportTables.Add(newTable);
		}

		public void AddRelation(PrintTableRelation newRelation)
		{
			PrintTableRelations.Add(newRelation);
		}
		#endregion

		#region IDataProvider
		public ITable GetTable(string tableName)
		{
			// Comparison is case-sensitive, and with duplicate names the table added first wins,
			// so the constructor's table shadows a later one of the same name.
			return ReportTables.FirstOrDefault(t => t.TableName == tableName)!;
		}

		public ITableRelation GetRelation(string relationName)
		{
			// Returns null when no relation has this name, for example before any AddRelation
			// call.
			return PrintTableRelations.FirstOrDefault(t => t.RelationName == relationName)!;
		}

		public bool SupportsAnyBaseTable
		{
			get => false;
		}

		public ReadOnlyCollection<ITable> Tables
		{
			// Each read copies the list, so tables added later do not show up in a collection
			// already handed out.
			get => ReportTables.ToList<ITable>().AsReadOnly();
		}

		public ReadOnlyCollection<ITableRelation> Relations
		{
			get => PrintTableRelations.ToList<ITableRelation>().AsReadOnly();
		}
		#endregion
	}
}
