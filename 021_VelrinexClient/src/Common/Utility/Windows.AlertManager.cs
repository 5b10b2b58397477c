/*
 * Alert throws UnimplementedException on every call, whatever title and message it gets, passing
 * ClassType to that exception.
 */
using System;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Common.Utility
{

  public abstract class AlertManager
  {
      #region TypeInformation
      public static readonly Type ClassType = typeof(AlertManager);
      #endregion

    public static void Alert(string title, string message)
    {
      throw new UnimplementedException(ClassType);
    }
  }
}
