/*
 * Value converter for WPF bindings that localizes a tile's caption. It takes a TileViewModelBase,
 * reads its CaptionLanguageKey, and looks up the text through the shared CLanguage instance under
 * the Common language type.
 */
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class CaptionToLanguageValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TileViewModelBase tileViewModel = value as TileViewModelBase;
            if (tileViewModel != null)
            {
                return CLanguage.Instance.GetLanguageValue(eLanguageType.Common, tileViewModel.CaptionLanguageKey);
            }
            // Any other bound value, including null, yields an empty string, and ConvertBack is
            // not supported.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
