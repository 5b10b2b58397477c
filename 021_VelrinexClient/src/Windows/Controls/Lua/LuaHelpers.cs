using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Common.Lua.Utilities;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.Lua;

public static class LuaHelpers
{
	public static IDataRow ToDataRow(this ListRow luaRow, cFieldNames fieldNames, LuaFactory luaFactory)
	{
		return luaRow.ToDataRow(fieldNames.AsEnumerable(), luaFactory);
	}

	public static IDataRow ToDataRow(this ListRow luaRow, List<IColumnModel> columns, LuaFactory luaFactory)
	{
		return luaRow.ToDataRow(columns.Select(c => c.FieldName), luaFactory);
	}

	public static IDataRow ToDataRow(this ListRow luaRow, IEnumerable<string> columnNames, LuaFactory luaFactory)
	{
		Dictionary<string, object> columnObjects = new();
		// We are using a int based index here as this function will often be called when building of an object
		// e.g. from C#. That means the rows that have been added e.g. from C# will always have a int index as
		// key instead of a string
		int indexCounter = 0;
		// Starts true and is cleared once the remark column appears among the names, so the remark
		// is added at the end only when the caller did not list it.
		bool hadRemark = true;
		foreach (var columnName in columnNames)
		{
			if (columnName == cDataLayerDef.C_DotNetRowRemark)
			{
				columnObjects.Add(columnName, luaRow.Remark);
				hadRemark = false;
				continue;
			}

			// The remark column does not consume a position, so names after it still read
			// consecutive script values; a duplicate name would make Add throw.
			columnObjects.Add(columnName, luaRow[indexCounter]);
			indexCounter++;
		}

		if (hadRemark)
		{
			columnObjects.Add(cDataLayerDef.C_DotNetRowRemark, luaRow.Remark);
		}

		return luaFactory.CreateLuaDataRow(columnObjects);
	}

	public static ListRow? ToLuaListRow(this IDataRow? dataRow, IEnumerable<string> fieldNames)
	{
		if (dataRow == null)
		{
			return null;
		}

		// Missing or null values become null strings, and the output order follows fieldNames.
		string[] res = fieldNames.Select(field => dataRow[field]?.ToString()).ToArray();

		// The remark travels separately from the values, so it is read by its column name here.
		var remark = dataRow[cDataLayerDef.C_DotNetRowRemark]?.ToString();
		return new ListRow(remark, res);
	}
}
