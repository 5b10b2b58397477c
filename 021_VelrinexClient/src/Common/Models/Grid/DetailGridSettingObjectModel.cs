namespace Velrinex.Client.Common.Models.Grid
{
    using Velrinex.Client.Controls.Dashboard.Models;
    /// <summary>
    /// Setting for the Detailgrid
    /// </summary>
    public class DetailGridSettingObjectModel : SettingObjectModel
    {
        /// <summary>
        /// the Name of the Grid
        /// </summary>
        private string gridName;

        /// <summary>
        /// Plain stored value; nothing here checks that the name matches an existing grid.
        /// </summary>
        public string GridName { get { return this.gridName; } set { this.gridName = value; } }

        /// <summary>
        /// Gets or Sets the Datbase Object where the Detailgrid shold fetch the data from
        /// </summary>
        private string gridDatabaseObject;
        /// <summary>
        /// Names the database object the detail grid reads from; stored as given, with null and
        /// empty strings accepted.
        /// </summary>
        public string GridDatabaseObject { get { return this.gridDatabaseObject; } set { this.gridDatabaseObject = value; } }

    }
}
