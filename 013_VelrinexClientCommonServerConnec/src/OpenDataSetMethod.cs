/*
 * Requests a table's rows from the server and returns them as TableData. The constructor fixes
 * table, session, fields, filter and order. Only MaxRecords stays settable, and it must be set
 * before GetMethodCallParams builds the request. The reply passes through the inherited Execute
 * into ProcessResult and then to AfterAction. CreateWithTableResult wires a subclass whose
 * AfterAction stores the table in Result, so a caller can read it after Execute instead of
 * supplying its own callback.
 */
using System;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Database;

namespace Velrinex.Client.Common.ServerConnector
{
  public class OpenDataSetMethod : ServerMethod<TableData>
  {
    private string tableName;
    private string sessionGuid;
    private cFieldNames fieldNames;
    private cFilter filter;
    private cOrderBy orderBy;
    /// <summary>
    /// Stays 0 when never set, and the value is sent unchanged in the request.
    /// </summary>
    private int maxRecords;
    private Action<TableData> afterAction;
    public OpenDataSetMethod(string tableName, string sessionGuid, cFieldNames fieldNames, cFilter filter, cOrderBy orderBy)
    {
      TableName = tableName;
      SessionGuid = sessionGuid;
      FieldNames = fieldNames;
      Filter = filter;
      OrderBy = orderBy;
    }

    #region Properties

    public string TableName
    {
      get => tableName;
      private set
      {
        tableName = value;
      }
    }

    public string SessionGuid
    {
      get => sessionGuid;
      private set
      {
        sessionGuid = value;
      }
    }

    public cFieldNames FieldNames
    {
      get => fieldNames;
      private set
      {
        fieldNames = value;
      }
    }

    public cFilter Filter
    {
      get => filter;
      private set
      {
        filter = value;
      }
    }

    public cOrderBy OrderBy
    {
      get => orderBy;
      private set
      {
        orderBy = value;
      }
    }

    public int MaxRecords
    {
      get => maxRecords;
      set
      {
        maxRecords = value;
      }
    }

    #endregion

    #region methods
    public override Action<TableData> AfterAction
    {
      get => afterAction;
      set => afterAction = value;
    }

    /// <summary>
    /// Copies both the table and its field descriptions out of the parsed reply, so callers get
    /// column metadata as well as rows.
    /// </summary>
    public override TableData ProcessResult(string resultJsonString)
    {
      var res = new TableData();
      var element = new JsonElement(resultJsonString);

      element.CreateDataTable(SessionGuid, TableName, null, true);
      res.Table = element.Table;
      res.Fields = element.Fields;
      return res;
    }

    public override MethodCallParams GetMethodCallParams()
    {
      var json = new Json.Json();
      return json.GetMethodOpenDataSet(1, TableName, FieldNames, null, null, null, Filter, OrderBy, MaxRecords, 0, false, null, null, null, false, false, false, false).ToMethodCallParams();
    }
    #endregion


    public static OpenDataSetMethodWithResult<TableData> CreateWithTableResult(string tableName, string sessionGuid, cFieldNames fieldNames, cFilter filter, cOrderBy orderBy)
    {
      var res = new OpenDataSetMethodWithResult<TableData>(tableName, sessionGuid, fieldNames, filter, orderBy);
      // The lambda captures res itself, so Result is filled only once Execute runs and holds its
      // default until then. Assigning another AfterAction later means Result is no longer filled.
      res.AfterAction = td => { res.Result = td; };
      return res;
    }

  }
}
