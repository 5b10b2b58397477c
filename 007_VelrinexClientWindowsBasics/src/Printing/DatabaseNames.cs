namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// The database objects that hold the print designs.
    /// </summary>
    public static class DatabaseNames
    {
        public const string Designs = "Designs";
        public const string DesignsListView = "DesignsListView";
    }
}
