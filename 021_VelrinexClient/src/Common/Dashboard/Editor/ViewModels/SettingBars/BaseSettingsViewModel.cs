/*
 * Exposes one tile's settings for editing by forwarding each property to the current TileModel and
 * raising change notifications. TileModel must be assigned before the other properties are read,
 * since their getters dereference it. Assigning it decides whether the caption has its own value;
 * until it does, name edits are copied into the caption.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Wrappers;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

public class BaseSettingsViewModel : ModelBase
{
    private TileModel tileModel;
    private IServerConnector connector;
    private bool captionFoundInSettings;

    public TileModel TileModel
    {
        get => tileModel;
        set
        {
            tileModel = value;
            // The caption counts as its own only if it is non-empty and differs from the name:
            // "Sales"/"Sales" gives false, so renaming also renames the caption; "Q3
            // totals"/"Sales" gives true, so the caption stays.
            captionFoundInSettings = value != null && !string.IsNullOrEmpty(value.Caption) && value.Caption != value.TileName;
            OnPropertyChanged(nameof(TileModel));
            // These depend on the model's type and size, so bound views must refresh when the tile
            // changes.
            OnPropertyChanged(nameof(DashboardSelecterVisible));
            OnPropertyChanged(nameof(TileSize));
        }
    }

    public string TileName
    {
        get => TileModel.TileName;
        set
        {
            TileModel.TileName = value;
            OnPropertyChanged(nameof(TileName));
            if (captionFoundInSettings) return;
            // Going through Caption passes a value equal to TileName, so the flag stays false and
            // later renames keep following.
            Caption = value;
        }
    }

    public string Caption
    {
        get => TileModel.Caption;
        set
        {
            TileModel.Caption = value;
            OnPropertyChanged(nameof(Caption));
            // The flag is cleared only when the tile changes, so a caption edited back to equal the name
            // does not resume following it.
            if (value != TileName) captionFoundInSettings = true;
        }
    }

    public TileTypeWrapper TileType
    {
        get => TileModel.TileType;
        set
        {
            // Null or unchanged values are ignored, so no notification fires for no-op
            // assignments.
            if (value == null || TileModel.TileType == value) return;
            TileModel.TileType = value;
            OnPropertyChanged(nameof(TileType));
        }
    }

    public TileSizeWrapper TileSize
    {
        get => TileModel.TileSize;
        set
        {
            if (value == null || TileModel.TileSize == value) return;
            TileModel.TileSize = value;
            OnPropertyChanged(nameof(TileSize));
        }
    }

    public bool DashboardSelecterVisible => TileModel is DashboardTileModel;

    public SettingObjectModel SelectedDashboard
    {
        get
        {
            // Only dashboard tiles carry a selection; other tiles read null and ignore
            // assignments.
            if (TileModel is DashboardTileModel dashBoardTile) return dashBoardTile.SelectedDashboard;
            return null;
        }
        set
        {
            if (TileModel is not DashboardTileModel dashBoardTile) return;
            dashBoardTile.SelectedDashboard = value;
            OnPropertyChanged(nameof(SelectedDashboard));
        }
    }

    public IServerConnector Connector
    {
        get => connector;
        set
        {
            connector = value;
            OnPropertyChanged(nameof(Connector));
        }
    }
}
