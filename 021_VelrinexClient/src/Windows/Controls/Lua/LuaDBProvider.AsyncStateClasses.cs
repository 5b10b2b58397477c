/*
 * Writes a Lua table into a server data table as a new document keyed by its id, and holds the
 * fields for a value query and a data load. The data table must be initialized before any value is
 * set, and saved last.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using System.Linq;
using System.Threading.Tasks;


namespace Velrinex.Client.Windows.Controls.Lua
{
	public partial class LuaDBProvider
	{
		private sealed partial class AddDocumentAsyncState
		{
			internal async Task LoadAsync()
			{
				var dataTable = new ServerConnectorDataTable(this.owner.serverConnector, this.tableName);
				await dataTable.InitializeAsync();

				await dataTable.SetValueAsync(this.fieldKey, this.documentId.ToString());

				// An empty table writes only the id field.
				if (this.table.Values.Count >= 1)
				{
					// A two-entry table starting with a string is one name and value; for example,
					// {"Title", "x"} sets field Title to x.
					if (this.table.Values.Count == 2 && this.table[1] is string)
					{
						await dataTable.SetValueAsync(this.table[1] as string, new cField(this.table[1] as string, this.table[2]));
					}

					// Table entries are taken as rows, each passing the shared string check
					// writing row[1] as name and row[2] as value.
					if (LuaEngine.IsLuaTable(this.table[1]))
					{
						var rows = this.table.Values
							.Where(LuaEngine.IsLuaTable)
							.Select(LuaEngine.ConvertToILuaTable)
							.Where(PredicateCache.Shared.ValidateStringArgument);

						foreach (ILuaTable row in rows)
						{
							await dataTable.SetValueAsync(row[1] as string, row[2]);
						}
					}
				}

				await dataTable.SaveAsync(false, false);
			}
		}

		private sealed class QueryContext
		{
			public IServerConnector Connector;
			public string TableName;
			public string Filter;
			public cFields Fields;

			internal Task<string> FetchStringAsync()
			{
				// Fields must be set before this call.
				return this.Connector.GetValueAsync(this.TableName, this.Filter, this.Fields);
			}
		}

		private sealed partial class DataLoadClosure
		{
			public LuaDBProvider Provider;
			public string Label;
			public string Path;
		}
	}
}
