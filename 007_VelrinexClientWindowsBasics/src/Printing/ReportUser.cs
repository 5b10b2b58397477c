using System.Collections;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// A user as the reports see them: the name and the parameters by name (company, system, flex
    /// parameters) that become report variables.
    /// </summary>
    public class ReportUser
    {
        public string UserName { get; set; }

        public Hashtable XParameters { get; } = new Hashtable();
    }
}
