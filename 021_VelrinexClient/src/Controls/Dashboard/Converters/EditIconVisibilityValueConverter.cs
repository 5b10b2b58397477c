/*
 * Applies the same rule as the delete-icon converter to the edit icon. A SettingObjectModel is
 * collapsed when the user lacks the edit permission tied to its Type, and any other value or type
 * is visible. Each check asks HasPermission for one key, and the first check whose type matches
 * and whose permission is missing returns Collapsed.
 */
using System;
using System.Globalization;
using static Velrinex.Client.Common.Utils.Utils;
using System.Windows;
using System.Windows.Data;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class EditIconVisibilityValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SettingObjectModel s)
            {
                if (s.Type == default(SettingType) && !HasPermission("PERMISSION_EDIT_DEFAULT"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.DASHBOARDS && !HasPermission("PERMISSION_EDIT_DASHBOARDS"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.FILTERS && !HasPermission("PERMISSION_EDIT_FILTERS"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.VARIABLES && !HasPermission("PERMISSION_EDIT_VARIABLES"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.REPORTS && !HasPermission("PERMISSION_EDIT_REPORTS"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.DESKTOP_EXTENSIONS && !HasPermission("PERMISSION_EDIT_DESKTOP_EXTENSIONS"))
                {
                    return Visibility.Collapsed;
                }
                // GRID, DETAILVIEW and PIVOTGRID all ask for the same PERMISSION_EDIT_GRIDS key,
                // so one grant shows or hides the edit icon for all three, whereas the delete
                // converter gives each of them its own key.
                if (s.Type == SettingType.GRID && !HasPermission("PERMISSION_EDIT_GRIDS"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.DETAILVIEW && !HasPermission("PERMISSION_EDIT_GRIDS"))
                {
                    return Visibility.Collapsed;
                }
                if (s.Type == SettingType.PIVOTGRID && !HasPermission("PERMISSION_EDIT_GRIDS"))
                {
                    return Visibility.Collapsed;
                }
            }
            // Unmatched types and values that are not models default to Visible, so a SettingType
            // member with no check here always shows its edit icon.
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
