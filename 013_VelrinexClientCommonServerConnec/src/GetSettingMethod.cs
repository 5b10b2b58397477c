/*
 * Fetches a single setting value from the server. GetMethodCallParams builds an open-data-set
 * request for TableName, limited by FieldNames and Filter. The server's JSON reply goes through
 * the inherited Execute into ProcessResult, which turns it into a table and returns the first
 * row's "Property" column. The constructor fixes every request input, because the property setters
 * are private.
 */
using System;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Database;

namespace Velrinex.Client.Common.ServerConnector
{
  public class GetSettingMethod : ServerMethod<string>
  {
    private string tableName;
    private string sessionGuid;
    private cFieldNames fieldNames;
    private cFilter filter;
    private Action<string> afterAction;
    
    public GetSettingMethod(string tableName, string sessionGuid,
                            cFieldNames fieldNames, cFilter filter)
    {
      TableName = tableName;
      SessionGuid = sessionGuid;
      FieldNames = fieldNames;
      Filter = filter;
    }


    #region properties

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

    #endregion

    #region Methods

    public override Action<string> AfterAction
    {
      get => afterAction;
      set => afterAction = value;
    }

    /// <summary>
    /// Builds a data table from the reply under SessionGuid and TableName. With zero rows it
    /// returns an empty string; with several rows only the first row's value is used.
    /// </summary>
    public override String ProcessResult(String resultJsonString)
    {
      var element = new JsonElement(resultJsonString);

      element.CreateDataTable(SessionGuid, TableName, null, true);
      return element.Table.Rows.Count > 0 ? element.Table.Rows[0]["Property"].ToString() : String.Empty;
    }

    public override MethodCallParams GetMethodCallParams()
    {
      var json = new Json.Json();
      // Unlike OpenDataSetMethod, no sort order is sent, and the record count argument is always
      // the literal 0.
      return json.GetMethodOpenDataSet(1, TableName, FieldNames, null, null, null, Filter, null, 0, 0, false, null, null, null, false, false, false, false).ToMethodCallParams();
    }
    #endregion

  }
}
