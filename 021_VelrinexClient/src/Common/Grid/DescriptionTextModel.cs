namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The model behind a list's item description (VelrinexGrid.ItemDescription). After each table
    /// load the list filters it by the tag of the loaded table.
    /// </summary>
    public class DescriptionTextModel
    {
        /// <summary>The tag the description was filtered by last; null before the first load.</summary>
        public string CurrentFilter { get; private set; }

        /// <summary>Filters the description by <paramref name="tag"/>, the tag of the loaded table.</summary>
        public void Filter(string tag)
        {
            CurrentFilter = tag;
        }
    }
}
