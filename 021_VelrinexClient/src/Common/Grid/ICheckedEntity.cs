namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// A record that can be checked in a list; the list adds the check column under the name of
    /// cvIsChecked (VelrinexGrid.GetFieldNamesAsync).
    /// </summary>
    public interface ICheckedEntity
    {
        /// <summary>Whether the record is checked.</summary>
        bool cvIsChecked { get; set; }
    }
}
