/*
 * Runs raw SQL text on the server and returns the rows as TableData. The optional
 * DynamicQueryParameters decide which request variant GetMethodCallParams builds. The reply is
 * parsed the same way as in OpenDataSetMethod.
 */
using System;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.ServerConnector
{
  public class SqlQueryMethod : ServerMethod<TableData>
  {
    private string sessionGuid;
    private DynamicQueryParameters dynamicQueryParameters;
    private string sqlText;
    private Action<TableData> afterAction;

    public override Action<TableData> AfterAction { get => afterAction; set => afterAction = value; }

    public SqlQueryMethod(string sessionGuid, string sqlText, DynamicQueryParameters dynamicQueryParameters = null)
    {
      this.sessionGuid = sessionGuid;
      this.dynamicQueryParameters = dynamicQueryParameters;
      this.sqlText = sqlText;
    }

    public override TableData ProcessResult(string resultJsonString)
    {
      var res = new TableData();
      var element = new JsonElement(resultJsonString);

      // A free SQL query has no table name, so an empty name is passed to the table builder.
      element.CreateDataTable(sessionGuid, String.Empty, null, true);
      res.Table = element.Table;
      res.Fields = element.Fields;
      return res;
    }

    public override MethodCallParams GetMethodCallParams()
    {
      var json = new Json.Json();

      JsonMethod jso;

      // With null parameters, the overload without them is used and the SQL is sent on its own.
      // Both variants pass 0 for the two trailing numbers.
      if (dynamicQueryParameters != null)
      {
        jso = json.GetMethodOpenDataSetSQL(1, sqlText, dynamicQueryParameters, 0,0);
      }
      else
      {
        jso = json.GetMethodOpenDataSetSQL(1, sqlText, 0, 0);
      }
      
      return jso.ToMethodCallParams();
    }
  }
}
