namespace Velrinex.Client.Controls.Dashboard {

    /// <summary>
    /// The TileWithListDesign interface.
    /// </summary>
    public interface ITileWithListDesign {
        /// <summary>
        /// Gets or sets the selected list design.
        /// </summary>
        Controls.Dashboard.Models.SettingObjectModel SelectedListDesign { get; set; }
    }
}
