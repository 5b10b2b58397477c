using Velrinex.Database;

namespace Velrinex.Database
{
    /// <summary>
    /// A print design as the designs table holds it: its record, the object and child object it
    /// prints, its sort order and query, its fields and its kind.
    /// </summary>
    public class cDesign
    {
        public const string DashboardDesignType = "Dashboard";

        public string guid { get; set; }
        public string DisplayName { get; set; }
        public string ObjectName { get; set; }
        public string ChildObject { get; set; }
        public string OrderBy { get; set; }
        public string Querystring { get; set; }
        public cFields cFields { get; set; }
        public string DesignType { get; set; }

        public bool IsDashboard()
        {
            return DesignType == DashboardDesignType;
        }
    }
}
