using System.Collections.Generic;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// A logon handed over by a host program, with the parameters it passed, in order.
    /// </summary>
    public class SingleLogon
    {
        public Dictionary<string, string> ParamsForLogon { get; } = new Dictionary<string, string>();
    }
}
