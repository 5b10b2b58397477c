/*
 * Backs the appearance tab of a dashboard tile by passing its background colour and path straight
 * through to the assigned tile and raising change notifications. Assigning TileModel records the
 * tile's colour at that moment; the reset command restores it, and the clear command sets the
 * colour to null. Available colours are sorted by their text.
 */
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public class AppearanceSettingsViewModel : ModelBase
    {
        RelayCommand _resetColorCommand;
        RelayCommand _clearColorCommand;
        private ColorWrapper colorWrapper;

        private TileModel _tileModel { get; set; }
        public TileModel TileModel
        {
            get
            {
                return _tileModel;
            }
            set
            {
                _tileModel = value;
                // This is captured only on assignment, so later edits through BackgroundColor
                // don't change what ResetColor restores.
                colorWrapper = _tileModel.BackgroundColor;
            }
        }
        public RelayCommand ResetColorCommand { get => _resetColorCommand ?? (_resetColorCommand = new RelayCommand(ResetColor, () => true)); }
        public RelayCommand ClearColorCommand { get => _clearColorCommand ?? (_clearColorCommand = new RelayCommand(ClearColor, () => true)); }
        public IEnumerable<ColorWrapper> AvailableColors => ColorWrapper.GetAvailableTileBackgrounds().OrderBy(c => c.ToString());

        /// <summary>
        /// TileModel must be assigned first, because these accessors read _tileModel directly.
        /// </summary>
        public ColorWrapper BackgroundColor { get => _tileModel.BackgroundColor; set { _tileModel.BackgroundColor = value; OnPropertyChanged(); } }
        public string Path { get => _tileModel.Path; set { _tileModel.Path = value; OnPropertyChanged(); } }

        public void ResetColor()
        {
            BackgroundColor = colorWrapper;
        }

        public void ClearColor()
        {
            BackgroundColor = null;
        }
    }
}
