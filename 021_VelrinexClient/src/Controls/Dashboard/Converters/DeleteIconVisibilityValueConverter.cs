/*
 * Decides whether a setting row shows its delete icon. A SettingObjectModel whose Type has a
 * matching check is collapsed when the user lacks that type's delete permission; other values and
 * unlisted types stay visible. Permission lookups go through the statically imported
 * HasPermission, and each setting type is paired with its own key.
 */
using System;
using System.Globalization;
using System.Windows;
using static Velrinex.Client.Common.Utils.Utils;
using System.Windows.Data;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;


namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class DeleteIconVisibilityValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SettingObjectModel s)
            {
                // default(SettingType) is the enum's zero value and is checked first with its own
                // key, so a row of that type without the key collapses here before any later check
                // runs.
                if (s.Type == default(SettingType) && !HasPermission("PERMISSION_DELETE_DEFAULT"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.DASHBOARDS && !HasPermission("PERMISSION_DELETE_DASHBOARDS"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.FILTERS && !HasPermission("PERMISSION_DELETE_FILTERS"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.VARIABLES && !HasPermission("PERMISSION_DELETE_VARIABLES"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.REPORTS && !HasPermission("PERMISSION_DELETE_REPORTS"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.DESKTOP_EXTENSIONS && !HasPermission("PERMISSION_DELETE_DESKTOP_EXTENSIONS"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.GRID && !HasPermission("PERMISSION_DELETE_GRID"))
                {
                    return Visibility.Collapsed;
                }
                if(s.Type == SettingType.DETAILVIEW && !HasPermission("PERMISSION_DELETE_DETAILVIEW"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.PIVOTGRID && !HasPermission("PERMISSION_DELETE_PIVOTGRID"))
                {
                    return Visibility.Collapsed;
                }
            }
            // Reached when no check collapsed the icon, for example a DASHBOARDS row whose user
            // holds the dashboard delete permission, or a bound value that is not a
            // SettingObjectModel.
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
