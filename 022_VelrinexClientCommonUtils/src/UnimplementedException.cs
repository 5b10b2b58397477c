namespace Velrinex.Client.Common.Utils
{
    using System;

    /// <summary>
    /// An exception for features that are not implemented.
    /// </summary>
    public class UnimplementedException : NotImplementedException
    {
    }
}
