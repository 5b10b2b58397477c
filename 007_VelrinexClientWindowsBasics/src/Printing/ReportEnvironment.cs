using System.Collections.Generic;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// What reports print with besides their data: the variables set for the whole session and,
    /// when the client was started by a host program, its single logon.
    /// </summary>
    public class ReportEnvironment
    {
        public Dictionary<string, string> EnvironmentVariables { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Null unless a host program logged the user on.
        /// </summary>
        public SingleLogon SingleLogon { get; set; }
    }
}
