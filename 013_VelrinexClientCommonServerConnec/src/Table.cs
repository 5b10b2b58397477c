using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;


namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// A database table.
    /// </summary>
    public class Table
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Table"/>-class.
        /// </summary>
        /// <param name="dataRow">Contains information about the table.</param>
        /// <param name="permissions">Users current permissions on this table.</param>
        /// <param name="keyList">The keylist this table belongs to.</param>
        public Table(IDataRow dataRow, Permissions permissions, DatabaseObjectKeyListItem keyList)
        {
            // The raw row is kept so callers can read columns this class does not copy into
            // properties.
            this.DataRow = dataRow;
            // Name, ID, GroupID and the captions are read with ToString, so a DBNull column yields
            // the text DBNull gives rather than null, and the row must contain every column named
            // here.
            this.Name = dataRow["Name"].ToString();
            this.Id = dataRow["ID"].ToString();
            this.Permissions = permissions;
            this.KeyList = keyList;
            // A DBNull column counts as false, so tables without a stored flag are not pinned to
            // the start screen; only non-null values are passed to the converter.
            this.ShowOnStartScreen = (dataRow["ShowOnStartscreen"] != System.DBNull.Value && Types.VelrinexConvert.ToBoolean(dataRow["ShowOnStartscreen"]));
            // Same rule as above: a missing AllowShow value denies showing data rather than
            // granting it.
            this.AllowShow = (dataRow["AllowShow"] != System.DBNull.Value && Types.VelrinexConvert.ToBoolean(dataRow["AllowShow"]));
            this.Group = dataRow["GroupID"].ToString();
            this.CaptionPlural = dataRow["CaptionPlural"].ToString();
            this.GroupCaption = dataRow["GroupCaption"].ToString();
        }
        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the ID of the table.
        /// The ID is a string that uniquely identifies a table. It may contain several part separated with \\.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the raw data of the table.
        /// </summary>
        public IDataRow DataRow { get; set; }

        /// <summary>
        /// Gets or sets the permissions of the current user on this table.
        /// </summary>
        public Permissions Permissions { get; set; }

        /// <summary>
        /// Gets or sets the keylist this table belongs to.
        /// </summary>
        public DatabaseObjectKeyListItem KeyList { get; set; }

        /// <summary>
        /// Gets or sets a value if the current user may show data of this table.
        /// </summary>
        public bool AllowShow { get; set; }

        /// <summary>
        /// Gets or sets a value if this table shall be shown on the start screen of the app per default.
        /// </summary>
        public bool ShowOnStartScreen { get; set; }

        /// <summary>
        /// Gets or sets the name of the group this table belongs to.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Gets or sets the pluaral caption for this table.
        /// </summary>
        public string CaptionPlural { get; set; }

        /// <summary>
        /// Gets or sets the caption of the group this table belongs to.
        /// </summary>
        public string GroupCaption { get; set; }
    }
}
