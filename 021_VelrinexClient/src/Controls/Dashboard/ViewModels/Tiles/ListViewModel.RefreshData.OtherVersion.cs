/*
 * Refreshes a list tile by opening a window for an existing server object or showing the list,
 * logging any failure.
 */
using DevExpress.Mvvm.POCO;
using Velrinex.Client.Windows.ControlsV2;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

/// <summary>
/// List view model.
/// </summary>
public partial class ListViewModel : RefreshableTileViewModel
{
    /// <summary>
    /// Opens the configured target, or shows the default content.
    /// </summary>
    public async void RefreshData()
    {
        // Being async void, nothing can await this method, so this catch is where errors from the
        // awaited window opening get handled.
        try
        {
            if (string.IsNullOrEmpty(Settings.ClickAction) && Settings.ClickTarget is not null)
            {
                string? database = null;
                string? schema = null;
                string? name = null;
                string? filterName = null;

                Server.SplitObjectPath(Target.Path, ref database, ref schema, ref name, ref filterName);

                // When the server does not report the path as existing, the tile is left unchanged
                // and the list is not shown.
                if (Server.ObjectExists(Target.Path))
                    await OpenDesktopWindowAsync();
            }
            else
            {
                ShowList();
            }
        }
        catch (Exception ddd)
        {
            this.Log(ddd, ddd.Message, true, global::Common.Logging.LogLevel.Error, "Refresh list tile");
        }
    }
}
