/*
 * Runs a SQL text once through a server connector and keeps the resulting field names, field map
 * and row count. Callers use the static LoadInformations factory, which builds the instance and
 * awaits the query before returning it, so FieldNames, Fields and RowCount are filled once that
 * await completes. The three variable collections go to DatabaseHelper, which turns variable
 * references in the SQL into query parameters before it runs.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Database;

using Dati = System.Data;

namespace Velrinex.Client.Controls.Dashboard.Utility.Helpers
{
	public class SqlQueryInformations
	{
		/// <summary>
		/// Never returns null here; a failure in the query propagates as an exception instead.
		/// </summary>
		public static async Task<SqlQueryInformations?> LoadInformations(IServerConnector connector, string sqlText, IEnumerable<DashboardVariableModel> allVariables, IEnumerable<DashboardVariableWithValueModel> dashboardVariables, IEnumerable<VariableModel> localVariables)
		{
			var sqlInformations = new SqlQueryInformations(connector, sqlText, allVariables, dashboardVariables, localVariables);
			await sqlInformations.LoadSqlInformations();

			return sqlInformations;
		}

		public IEnumerable<DashboardVariableModel> AllVariables { get; set; }

		public IEnumerable<DashboardVariableWithValueModel> DashboardVariables { get; set; }

		public List<string> FieldNames { get; private set; }

		public Dictionary<string, cField> Fields { get; private set; }

		public IEnumerable<VariableModel> LocalVariables { get; set; }

		public int RowCount { get; private set; }

		/// <summary>
		/// Private so instances come only from LoadInformations, which guarantees the load has run.
		/// </summary>
		private SqlQueryInformations(IServerConnector connector, string sqlText, IEnumerable<DashboardVariableModel> allVariables, IEnumerable<DashboardVariableWithValueModel> dashboardVariables, IEnumerable<VariableModel> localVariables)
		{
			this._connector = connector;
			this._sqlText = sqlText;
			this.AllVariables = allVariables;
			this.DashboardVariables = dashboardVariables;
			this.LocalVariables = localVariables;
		}
		private readonly IServerConnector _connector;

		private readonly string _sqlText;

		private async Task LoadSqlInformations()
		{
			var connector = this._connector;
			var sqlText = this._sqlText;

			var resultDataTable = new ServerConnectorDataTable(connector);
			// GetSqlVariables rewrites sqlText through ref, so the executed text below must be
			// this local, not _sqlText; the returned parameters must be set before OpenSQL
			// runs.
			resultDataTable.DynamicQueryParameters = DatabaseHelper.GetSqlVariables(connector, ref sqlText, this.AllVariables, this.DashboardVariables, this.LocalVariables);
			await resultDataTable.OpenSQL(sqlText);
			// FieldNames holds the keys of the same Fields dictionary stored next, in that
			// dictionary's enumeration order.
			this.FieldNames = resultDataTable.Fields.Select(f => f.Key).ToList();
			this.Fields = resultDataTable.Fields;
			this.RowCount = resultDataTable.RowCount;
		}
	}
}
