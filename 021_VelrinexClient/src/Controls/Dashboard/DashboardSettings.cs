using Velrinex.Client.Controls.Dashboard.ViewModels;

namespace Velrinex.Client.Controls.Dashboard
{
    /// <summary>
    /// The settings of the dashboard that is active now: its tile layout, whose item space the
    /// tile size converters add between the columns and rows, and whether its tiles refresh
    /// themselves. The dashboard sets both when it is activated.
    /// </summary>
    public class DashboardSettings
    {
        public static DashboardSettings Current { get; } = new DashboardSettings();

        public TileLayoutControlViewModel TileLayout { get; set; }

        public bool AutoRefresh { get; set; }
    }
}
