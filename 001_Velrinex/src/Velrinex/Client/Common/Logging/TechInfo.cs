using System;

namespace Velrinex.Client.Common.Logging
{
    /// <summary>
    /// Technical notes about the program itself (a member not implemented or not supported where
    /// it was called): written to the log as warnings.
    /// </summary>
    public static class TechInfo
    {
        public static void HandleTechInfo_(object source, string message, Exception ex, string callerMemberName)
        {
            Log.Warn(source, message, ex, null, callerMemberName);
        }
    }
}
