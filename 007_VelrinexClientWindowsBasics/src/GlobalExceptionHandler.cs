/*
 * Sorts an exception into one of two outcomes. Cancellation exceptions, and null-reference
 * exceptions when FlagChecker.Check passes, are logged as warnings and return false; every other
 * exception returns true without logging.
 */
using System;
using Velrinex.Types;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Basics
{
    public abstract class GlobalExceptionHandler
    {
        public static bool HandleException(Exception exc)
        {
            switch (exc)
            {
                case System.Threading.Tasks.TaskCanceledException:
                case OperationCanceledException:
                    break;
                case NullReferenceException _:
                    // When this check fails, the null reference is treated like the default case:
                    // it returns true and is not logged.
                    if (!FlagChecker.Check(FlagChecker.Target))
                    {
                        return true;
                    }

                    break;

                default:
                    return true;
            }

            Log.Warn(typeof(GlobalExceptionHandler), exc, "GlobalExceptionHandler.HandleException", "Console");
            return false;
        }
    }
}
