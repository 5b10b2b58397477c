using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
  /// <summary>
  /// Settings bar view model that exposes the selected tile's action script for editing.
  /// </summary>
  public class LuaSettingsViewModel : ModelBase
  {
    public TileModel TileModel { get; set; }

    public string ActionScript
    {
      get
      {
        // Reads through the tile, so TileModel must be set before this property is used.
        return this.TileModel.ActionScript;
      }
      set
      {
        this.TileModel.ActionScript = value;
      }
    }
  }
}
