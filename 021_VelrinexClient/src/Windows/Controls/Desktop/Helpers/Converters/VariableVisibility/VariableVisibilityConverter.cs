/*
 * Multi-binding converter for the visibility of variable controls, which yields Visible only for
 * the variables layout when the active element is a grid or pivot grid that is also a database
 * object container.
 */
using Velrinex.Client.Windows.Controls.Desktop.Helpers;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.VariableVisibility
{
    public class VariableVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must supply exactly three values in this order: visual type, active
            // element type, then the container flag.
            if (values.Length != 3)
                throw new ArgumentException("Needed values length is 3");

            DesktopVisualType visualType = (DesktopVisualType)values[0];

            ActiveUiElementType activeUiElement = (ActiveUiElementType)values[1];
            bool IsDatabaseObjectContainer = (bool)values[2];

            // Only LayoutControlVariables is mapped; every other visual type falls through to the
            // exception below.
            switch (visualType)
            {
                case DesktopVisualType.LayoutControlVariables:
                    {
                        switch (activeUiElement)
                        {
                            case ActiveUiElementType.Grid:
                            case ActiveUiElementType.PivotGrid:
                                {
                                    if (IsDatabaseObjectContainer)
                                        return Visibility.Visible;

                                    return Visibility.Collapsed;
                                }
                        }

                        // Any other active element, for example a detail view or the desktop menu,
                        // keeps the variables hidden even when it is a container.
                        return Visibility.Collapsed;
                    }
            }

            throw new NotSupportedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The converter only works one way, so bindings using it cannot write back.
            throw new NotSupportedException();
        }
    }
}
