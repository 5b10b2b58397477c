/*
 * Maps seven multi-binding values to Visible or Collapsed for one menu command. values[0] names
 * the command as a DesktopVisualType, and the other six are boolean flags; each command's case
 * ANDs a different subset of them. Only conversion toward the target is supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.DocumentMenuVisibility
{
    public class DocumentMenuVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly seven values are required; any other count falls through to the
            // ArgumentException at the end of the method.
            if (values.Length == 7)
            {
                // Each slot is unboxed directly, so a null or a value of another type in any slot
                // throws instead of yielding Collapsed.
                var currentDesktopVisualType = (DesktopVisualType)values[0];
                bool isDesignerActive = (bool)values[1];
                bool isEmailActive = (bool)values[2];
                bool isLinked = (bool)values[3];
                bool isObjectDataNeither = (bool)values[4];
                bool isVersionGreaterThanOne = (bool)values[5];

                bool isMacAndUserOk = (bool)values[6];

                bool allow = false;
                switch (currentDesktopVisualType)
                {
                    case DesktopVisualType.CheckOut:
                        allow = isDesignerActive && isEmailActive;
                        break;
                    case DesktopVisualType.CheckIn:
                        // Check-in also needs isMacAndUserOk to be false. For example, designer
                        // active, not linked, version above one and isMacAndUserOk true gives
                        // allow false, so the item is Collapsed.
                        allow = isDesignerActive && !isLinked && isVersionGreaterThanOne && !isMacAndUserOk;
                        break;
                    case DesktopVisualType.CancelDocumentEdit:
                        allow = isDesignerActive && !isLinked && isVersionGreaterThanOne;
                        break;
                    case DesktopVisualType.History:
                        allow = isDesignerActive && !isLinked && isObjectDataNeither;

                        break;
                    default:
                        // Only the four command types above are handled; any other
                        // DesktopVisualType throws.
                        throw new NotSupportedException();
                }

                return (allow) ? Visibility.Visible : Visibility.Collapsed;
            }

            throw new ArgumentException("DisplayVisibilityConverter: check MultiBinding --> invalid params");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
