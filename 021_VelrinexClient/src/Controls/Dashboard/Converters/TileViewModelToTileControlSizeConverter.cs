/*
 * Chooses the DevExpress tile size for a tile view model from its dashboard's orientation. If the
 * layout control or its dashboard model is missing, VerticalWrapped is assumed. In that
 * orientation every tile is ExtraLarge. In other orientations the choice goes to
 * TileSizeToSizeConverter, passing the view model's TileSize. Values that are not
 * TileViewModelBase yield null.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class TileViewModelToTileControlSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TileViewModelBase tileViewModelBase = value as TileViewModelBase;
            if (tileViewModelBase != null)
            {
                DashboardOrientationWrapper orientation = tileViewModelBase.LayoutControl?.DashboardModel?.DashboardOrientation;
                if (orientation == null)
                    orientation = DashboardOrientation.VerticalWrapped;
                // The result of the size converter is cast to the DevExpress enum before it is
                // returned.
                if ((DashboardOrientation)orientation != DashboardOrientation.VerticalWrapped)
                    return (DevExpress.Xpf.LayoutControl.TileSize)new TileSizeToSizeConverter().Convert(tileViewModelBase.TileSize, typeof(DevExpress.Xpf.LayoutControl.TileSize), (object)null, (CultureInfo)null);
                return DevExpress.Xpf.LayoutControl.TileSize.ExtraLarge;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
