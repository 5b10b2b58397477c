// Stand-in for the report engine (see evrilix.Reporting.csproj): its error type. CheckReturn turns
// a negative return value of the engine's native calls into an exception.
using System;

namespace evrilix.Reporting
{
    public class LLException : ListLabelException
    {
        public LLException(int errorCode)
            : base($"The report engine returned error {errorCode}.")
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }

        public static void CheckReturn(int returnValue)
        {
            if (returnValue < 0)
                throw new LLException(returnValue);
        }
    }

    /// <summary>The error for a job the user cancelled.</summary>
    public class LL_User_Aborted_Exception : LLException
    {
        public LL_User_Aborted_Exception(int errorCode)
            : base(errorCode)
        {
        }
    }
}
