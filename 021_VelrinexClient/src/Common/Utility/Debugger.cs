using System;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.Utility;

/// <summary>
/// Reports an error that the caller does not throw: it is logged with the calling type and
/// member, and an attached debugger stops there.
/// </summary>
public static class Debugger
{
    public static void LaunchWithCallerInfo(Type callerType, string callerMemberName, Exception exception, string message)
    {
        Log.Error(callerType, message, exception, null, callerMemberName);
        if (System.Diagnostics.Debugger.IsAttached)
        {
            System.Diagnostics.Debugger.Break();
        }
    }
}
