/*
 * Adds a Result slot to OpenDataSetMethod, where an AfterAction can store the processed reply, or
 * a value of type R derived from it, for the caller to read after Execute.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Database;

namespace Velrinex.Client.Common.ServerConnector
{
  public class OpenDataSetMethodWithResult<R> : OpenDataSetMethod, IServerMethodWithResult<TableData, R>
  {
    private R result;

    public OpenDataSetMethodWithResult(string tableName, string sessionGuid, cFieldNames fieldNames, cFilter filter, cOrderBy orderBy) : base(tableName, sessionGuid, fieldNames, filter, orderBy)
    {
    }


    public R Result { get => result; set => result = value; }

  }
}
