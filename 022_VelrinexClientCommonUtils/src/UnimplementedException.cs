namespace Velrinex.Client.Common.Utils
{
    using System;

    /// <summary>
    /// An exception for features that are not implemented.
    /// </summary>
    public class UnimplementedException : NotImplementedException
    {
        /// <summary>
        /// The source (an instance or a type) tells where the missing feature is.
        /// </summary>
        public UnimplementedException(object source, Exception innerException = null, string details = null)
            : base($"Not implemented in {(source as Type ?? source?.GetType())?.FullName}{(details == null ? "" : ": " + details)}", innerException)
        {
        }
    }
}
