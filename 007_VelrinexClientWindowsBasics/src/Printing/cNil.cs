using System;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// The values that stand for "none": the empty GUID and the cleared bit.
    /// </summary>
    public static class cNil
    {
        public static readonly string sGuid = Guid.Empty.ToString();
        public const string sBit = "0";
    }
}
