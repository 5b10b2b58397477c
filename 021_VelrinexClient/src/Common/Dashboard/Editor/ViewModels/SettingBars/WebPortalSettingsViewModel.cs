using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Wrappers;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    // Moved here from TileFieldFilterViewModel.InitializeAndSetFilter.OtherVersion.cs (an other version of TileFieldFilterViewModel): the tile settings bar
    // (NewTileSettingsBarViewModel) builds it.
    public class WebPortalSettingsViewModel : ModelBase
    {
        private TileModel tileModel;

        public TileModel TileModel
        {
            get
            {
                return tileModel;
            }
            set
            {
                tileModel = value;
            }
        }

        public IEnumerable<ColorWrapper> AvailableColors
        {
            get
            {
                return ColorWrapper.GetAvailableTileBackgrounds().OrderBy(c => c.ToString());
            }
        }

        public System.Windows.Media.Color WebPortalBackgroundColor
        {
            get
            {
                // A tile without a stored colour shows default(Color), which is transparent black
                // (all channels zero).
                if (this.TileModel.WebPortalBackgroundColor == null)
                    return new System.Windows.Media.Color();
                return (System.Windows.Media.Color)ColorConverter.ConvertFromString(this.TileModel.WebPortalBackgroundColor.Insert(1, ""));
            }
            set
            {
                // Raising the change by name keeps the colour picker in sync, since TileModel
                // holds only the text.
                this.TileModel.WebPortalBackgroundColor = string.Format("", value.R, value.G, value.B);
                this.OnPropertyChanged("WebPortalBackgroundColor");
            }
        }

        public System.Windows.Media.Color WebPortalForegroundColor
        {
            get
            {
                if (this.TileModel.WebPortalForegroundColor == null)
                    return new System.Windows.Media.Color();
                return (System.Windows.Media.Color)ColorConverter.ConvertFromString(this.TileModel.WebPortalForegroundColor.Insert(1, ""));
            }
            set
            {
                this.TileModel.WebPortalForegroundColor = string.Format("", value.R.ToString(""), value.G.ToString(""), value.B.ToString(""));
                this.OnPropertyChanged("WebPortalForegroundColor");
            }
        }
    }
}
