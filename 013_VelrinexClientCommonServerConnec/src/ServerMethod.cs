/*
 * Base for server requests. Subclasses build the request in GetMethodCallParams and turn the JSON
 * reply into T in ProcessResult. Execute chains ProcessResult to the optional AfterAction
 * callback.
 */
using System;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector
{
  public abstract class ServerMethod<T> : IServerMethod<T>
  {
    private bool shouldExecute = true;
    public abstract Action<T> AfterAction { get; set; }

    public abstract T ProcessResult(string resultJsonString);
    public abstract MethodCallParams GetMethodCallParams();

    public void Execute(string resultJsonString)
    {
      var result = ProcessResult(resultJsonString);
      // ProcessResult has already run at this point, so the reply is parsed even when no callback
      // consumes it.
      if (AfterAction == null)
        return;
      AfterAction(result);
    }

    public bool ShouldExecute
    {
      get => shouldExecute;
      set
      {
        shouldExecute = value;
      }
    }
  }
}
