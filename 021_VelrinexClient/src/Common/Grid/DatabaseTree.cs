namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// A database object shown as a tree. Its filter condition replaces the default filter of the
    /// list's design setting when the list loads its settings (VelrinexGrid.LoadObjectSettingsAsync).
    /// </summary>
    public class DatabaseTree
    {
        /// <summary>The filter condition of the tree's elements.</summary>
        public string Filterbedingung { get; set; }
    }
}
