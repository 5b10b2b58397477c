/*
 * Exposes the server database to Lua scripts. It reads the active user's session guids, opens
 * filtered record tables, runs object actions and processes, and edits, inserts and deletes
 * records through an IServerConnector. Lua tables arrive as plain objects and are converted with
 * LuaEngine.ConvertToILuaTable, then turned into field lists, filters, order clauses, process
 * parameters or field sets before the connector is called. Synchronous members block on the server
 * call through Wait or ResultOnUi and return its result. Async members start the same work with
 * Task.Run and hand it to a LuaTask for the calling engine.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Windows.Helpers;
using System.Linq;
using Velrinex.Types;
using System.Data;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public partial class LuaDBProvider
	{
		/// <summary>
		/// Connector used by the session properties and server calls below; it is set once at
		/// construction and never replaced.
		/// </summary>
		private readonly IServerConnector serverConnector;

		internal LuaDBProvider(IServerConnector connector)
		{
			serverConnector = connector;
		}

		/// <summary>
		/// Leaves the provider without a connector, so the session properties and server calls need
		/// an instance made through the internal constructor.
		/// </summary>
		public LuaDBProvider()
		{
			serverConnector = null;
		}

		/// <summary>
		/// Each get calls GetActiveUserData again, so the value follows the connector's current
		/// user; the guid is returned as its ToString text.
		/// </summary>
		public string ActiveUserGuid
		{
			get
			{
				return serverConnector.GetActiveUserData().GUID.ToString();
			}
		}

		/// <summary>
		/// Returns the active user object itself, not a string, so a script can read more than the
		/// single guids exposed beside it.
		/// </summary>
		public IActiveUserInfo ActiveUserInfo
		{
			get
			{
				return serverConnector.GetActiveUserData();
			}
		}

		public string ActiveClientGuid
		{
			get
			{
				return serverConnector.GetActiveUserData().ActiveClient.ToString();
			}
		}

		public string ActiveClientGroupGuid
		{
			get
			{
				return serverConnector.GetActiveUserData().ActiveClientGroup.ToString();
			}
		}

		public string ActiveLocationGuid
		{
			get
			{
				return serverConnector.GetActiveUserData().ActiveLocation.ToString();
			}
		}

		public string ActiveSalesUnitGuid
		{
			get
			{
				return serverConnector.GetActiveUserData().ActiveSalesUnit.ToString();
			}
		}

		public string ActivePurchaseUnitGuid
		{
			get
			{
				return serverConnector.GetActiveUserData().ActivePurchaseUnit.ToString();
			}
		}

		/// <summary>
		/// Entry point that takes a table or a string for the field list: a string goes to the
		/// string overload, and anything else is treated as a Lua table along with filter and
		/// orderby.
		/// </summary>
		public ServerConnectorDataTable Open(string objectName, object fieldNames, object filter, object orderby, int? rowCount)
		{
			// The cast makes overload resolution pick the string overload instead of calling this
			// one again.
			if (fieldNames is string)
				return Open(objectName, (string)fieldNames, filter, orderby, rowCount);

			ServerConnectorDataTable table = new ServerConnectorDataTable(serverConnector, objectName, LuaMethods.ProcessFieldNames(LuaEngine.ConvertToILuaTable(fieldNames)));
			// Top-level filter entries are joined with AND.
			cFilter filt = LuaMethods.ProcessConjunctions(eFieldConjunction.AND, LuaEngine.ConvertToILuaTable(filter));
			cOrderBy ord = LuaMethods.ProcessOrderBy(LuaEngine.ConvertToILuaTable(orderby));
			// A null rowCount keeps the table's default MaxRecords; a rowCount of 50 sets
			// MaxRecords to 50.
			if (rowCount != null)
				table.MaxRecords = rowCount.Value;
			// Blocks until the server has filled the table, so the caller gets a loaded table.
			table.Open(filt, ord, null).Wait();

			return table;
		}

		/// <summary>
		/// Builds the same table, filter and order as Open, but converts fieldNames as a Lua table
		/// in every case, with no string branch.
		/// </summary>
		public LuaTask OpenAsync(ILuaEngine engine, string objectName, object fieldNames, object filter, object orderby, int? rowCount)
		{
			ServerConnectorDataTable table = new ServerConnectorDataTable(serverConnector, objectName, LuaMethods.ProcessFieldNames(LuaEngine.ConvertToILuaTable(fieldNames)));
			cFilter filt = LuaMethods.ProcessConjunctions(eFieldConjunction.AND, LuaEngine.ConvertToILuaTable(filter));
			cOrderBy ord = LuaMethods.ProcessOrderBy(LuaEngine.ConvertToILuaTable(orderby));
			if (rowCount != null)
				table.MaxRecords = rowCount.Value;

			// The open runs on the thread pool, and the task's result is the filled table.
			Task<ServerConnectorDataTable> task = Task.Run(async () =>
			{
				await table.Open(filt, ord, null);
				return table;
			});
			// The as cast passes the engine only when it is a LuaEngine, and null otherwise.
			LuaTask result = new LuaTask(engine as LuaEngine);
			result.Run(task);
			return result;
		}

		/// <summary>
		/// ProcessFieldNames parses the field list from the string here instead of from a table.
		/// </summary>
		public ServerConnectorDataTable Open(string objectName, string fieldNamesString, object filter, object orderby, int? rowCount)
		{
			ServerConnectorDataTable table = new ServerConnectorDataTable(serverConnector, objectName, LuaMethods.ProcessFieldNames(fieldNamesString));
			cFilter filt = LuaMethods.ProcessConjunctions(eFieldConjunction.AND, LuaEngine.ConvertToILuaTable(filter));
			cOrderBy ord = LuaMethods.ProcessOrderBy(LuaEngine.ConvertToILuaTable(orderby));
			if (rowCount != null)
				table.MaxRecords = rowCount.Value;
			table.Open(filt, ord, null).Wait();

			return table;
		}

		/// <summary>
		/// Overloads without rowCount pass null, so MaxRecords stays at the table's default.
		/// </summary>
		public ServerConnectorDataTable Open(string objectName, object fieldNames, object filter, object orderby)
		{
			return Open(objectName, fieldNames, filter, orderby, null);
		}

		public LuaTask OpenAsync(ILuaEngine engine, string objectName, object fieldNames, object filter, object orderby)
		{
			return OpenAsync(engine, objectName, fieldNames, filter, orderby, null);
		}

		/// <summary>
		/// Reads one cell for Lua: anything that is not a ServerConnectorDataTable yields null, and
		/// DBNull is turned into null so the script gets no value instead of a DBNull object.
		/// </summary>
		public object GetTableElement(object table, int index, string fieldName)
		{
			object res;
			if (table is ServerConnectorDataTable)
				res = ((ServerConnectorDataTable)table).Rows[index][fieldName];
			else
				res = null;

			if (res is DBNull)
				return null;
			else
				return res;
		}

		/// <summary>
		/// Runs a named action on one record and returns the connector's result through ResultOnUi.
		/// </summary>
		public object Action(string name, string action, string recordGuid)
		{
			return serverConnector.DatabaseObjectDoAction(name, action, recordGuid).ResultOnUi();
		}

		public LuaTask ActionAsync(ILuaEngine engine, string name, string action, string recordGuid)
		{
			LuaTask result = new LuaTask(engine);
			// Task.Run keeps the server call off the caller's thread, and the LuaTask wraps that
			// call for the engine.
			result.Run(Task.Run(() => serverConnector.DatabaseObjectDoAction(name, action, recordGuid)));
			return result;
		}
		/// <summary>
		/// Builds process parameters from a Lua table and runs the process, returning its string
		/// result. It reads two shapes: one name/value pair, and a list of nested two-value tables
		/// whose first value is the name and second the value.
		/// </summary>
		public string Process(string name, string action, object rawParameters)
		{
			cProcessParameters parameters = new cProcessParameters();

			ILuaTable local = LuaEngine.ConvertToILuaTable(rawParameters);

			// An empty table still runs the process, with an empty parameter list.
			if (local.Values.Count < 1)
				return serverConnector.DoObjectProcess(name, action, parameters).ResultOnUi();

			// Flat pair: exactly two values with a string as the first element become one
			// parameter.
			if (local.Values.Count == 2 && local[0] is string)
			{
				parameters.Add(new cProcessParameter() { Name = (string)local[0], Value = local[1] });
			}
			// List form: each nested table with exactly two values that passes the type test on
			// its second value becomes a parameter, and every other entry is skipped.
			if (LuaEngine.IsLuaTable(local[1]))
			{
				((List<cProcessParameter>)parameters).AddRange((from c in ((IEnumerable<object>)local.Values).Where(LuaEngine.IsLuaTable)
																select LuaEngine.ConvertToILuaTable(c)).Where(delegate (ILuaTable c)
																{
																	if (c.Values.Count == 2)
																	{
																		return c[2] is string;
																	}
																	return false;
																}).Select(delegate (ILuaTable c)
																{
																	cProcessParameter parameter = new cProcessParameter();
																	parameter.Name = (string)c[1];
																	parameter.Value = c[2];
																	return parameter;
																}));
			}
			return serverConnector.DoObjectProcess(name, action, parameters).ResultOnUi();
		}

		/// <summary>
		/// Builds parameters the same way as Process, but starts each server call with Task.Run and
		/// returns it as a LuaTask instead of waiting on it.
		/// </summary>
		public LuaTask ProcessAsync(ILuaEngine engine, string name, string action, object rawParameters)
		{
			LuaTask result = new LuaTask(engine);
			cProcessParameters parameters = new cProcessParameters();

			ILuaTable localTable = LuaEngine.ConvertToILuaTable(rawParameters);

			// An empty table starts the process at once with no parameters.
			if (localTable.Values.Count < 1)
			{
				result.Run(Task.Run(() => serverConnector.DoObjectProcess(name, action, parameters)));
				return result;
			}
			if (localTable.Values.Count == 2 && localTable[0] is string)
			{
				cProcessParameter cProcessParameter = new cProcessParameter();
				cProcessParameter.Name = (string)localTable[0];
				cProcessParameter.Value = localTable[1];
				parameters.Add(cProcessParameter);
			}
			if (LuaEngine.IsLuaTable(localTable[1]))
			{
				((List<cProcessParameter>)parameters).AddRange((from c in ((IEnumerable<object>)localTable.Values).Where(LuaEngine.IsLuaTable)
																select LuaEngine.ConvertToILuaTable(c)).Where(delegate (ILuaTable c)
																{
																	if (c.Values.Count == 2)
																	{
																		return c[2] is string;
																	}
																	return false;
																}).Select(delegate (ILuaTable c)
																{
																	cProcessParameter parameter = new cProcessParameter();
																	parameter.Name = (string)c[1];
																	parameter.Value = c[2];
																	return parameter;
																}));
			}
			result.Run(Task.Run(() => serverConnector.DoObjectProcess(name, action, parameters)));
			return result;
		}

		/// <summary>
		/// Synchronous form of UpdateAsync: writes the fields, given as for Insert (one {name, value}
		/// pair or a list of such pairs), into the record guid of the object name and waits for the
		/// server.
		/// </summary>
		public string SetData(string name, string guid, object rawFields)
		{
			cFields fields = new cFields();

			var fieldsAsTables = LuaEngine.ConvertToILuaTable(rawFields);
			if (fieldsAsTables.Values.Count >= 1)
			{
				// Flat pair: {"Price", 10} has a string name, so it adds one field that writes
				// Price = 10.
				if (fieldsAsTables.Values.Count == 2 && fieldsAsTables[1] is string)
					fields.Add(fieldsAsTables[1] as string, new cField(fieldsAsTables[1] as string, fieldsAsTables[2]));

				// List form: for {{"Price", 10}, {"Qty", 2}}, each nested table with exactly two
				// values adds a field named by its first value. Null conversions and tables of
				// other sizes are dropped.
				if (LuaEngine.IsLuaTable(fieldsAsTables[1]))
				{
					foreach (var fieldAsTable in fieldsAsTables.Values.Where(LuaEngine.IsLuaTable).Select(LuaEngine.ConvertToILuaTable).Where(x => x != null && x.Values.Count == 2))
						fields.Add(fieldAsTable[1] as string, new cField(fieldAsTable[1] as string, fieldAsTable[2]));
				}
			}

			// Returns the connector's string result once ResultOnUi yields it.
			return serverConnector.EditUpdateRecord(name, guid, fields).ResultOnUi<string>();
		}

		/// <summary>
		/// Inserts a record of the object name with the one field fieldName set to value and returns
		/// the new record's guid, like Insert(name, {fieldName, value}).
		/// </summary>
		public string AddData(string name, string fieldName, object value)
		{
			cFields fields = new cFields();
			fields.Add(fieldName, new cField(fieldName, value));

			return serverConnector.InsertRecord(name, fields).ResultOnUi<string>();
		}

		/// <summary>
		/// Deletes every record that Open(objectName, fieldNames, filter, orderby) returns. As with
		/// Delete(tableName, guid), a missing table name, or here a missing filter, makes this a silent
		/// no-op, so a call without a filter never empties the table.
		/// </summary>
		public void Delete(string objectName, object fieldNames, object filter, object orderby)
		{
			if (string.IsNullOrEmpty(objectName) || filter == null)
				return;

			// Reuses Open with rowCount null, so the table's default MaxRecords limits which
			// matching records are read and deleted.
			ServerConnectorDataTable table = Open(objectName, fieldNames, filter, orderby);

			// Deletes records one at a time through the guid overload, passing each GUID cell as
			// text; a null cell passes a null guid.
			foreach (object guid in table.Column("GUID"))
				Delete(objectName, guid?.ToString());
		}
	}
}
