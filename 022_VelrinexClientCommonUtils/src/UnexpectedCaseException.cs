namespace Velrinex.Client.Common.Utils
{
    using System;

    /// <summary>
    /// An exception for a case (a value, a state) that the code does not expect.
    /// </summary>
    public class UnexpectedCaseException : InvalidOperationException
    {
        /// <summary>
        /// The source (an instance, a type or a class name) tells where the case came up.
        /// </summary>
        public UnexpectedCaseException(object source, string details = null)
            : base($"Unexpected case in {source as string ?? (source as Type ?? source?.GetType())?.FullName}{(details == null ? "" : ": " + details)}")
        {
        }
    }
}
