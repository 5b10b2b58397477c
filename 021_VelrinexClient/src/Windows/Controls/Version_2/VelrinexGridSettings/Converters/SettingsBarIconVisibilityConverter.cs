using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Velrinex.Client.Windows.Controls.Version_2.VelrinexGridSettings.Helpers;

namespace Velrinex.Client.Windows.Controls.Version_2.VelrinexGridSettings.Converters
{
    /// <summary>
    /// Represents a converter that determines the visibility of icons in the settings bar based on multiple parameters.
    /// </summary>
    public class SettingsBarIconVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts the given values to the desired visibility of icons based on various conditions.
        /// </summary>
        /// <param name="values">The values object array. The array contains the following values in order:
        /// 1. GridSettingsBarVisualType: Determines the type of the visual element which will be checked.
        /// 2. Visibility: The visibility of the ButtonSaveDesign
        /// 3. bool: Indicates whether to check the availability of "Variables" script action.
        /// 4. bool: Indicates whether to check the availability of "Filters" script action.
        /// 5. bool: Indicates whether to check the availability of "Plugins" script action.
        /// 6. bool: Indicates whether to check the availability of "Expression Fields" script action.
        /// </param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The value of the converter parameter.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// Returns a Visibility value indicating whether the icons should be visible or not.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the visual element type is not recognized.</exception>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If there aren't enough values to evaluate, default to Visibility.Collapsed
            if (values.Length < 6)
                return Visibility.Collapsed;

            // Destructure the passed values
            GridSettingsBarVisualType visualElementType = (GridSettingsBarVisualType)values[0];
            // Save-design-related buttons follow the save-design button: they show only when it is
            // exactly Visible, and both Hidden and Collapsed count as not visible.
            bool saveDesignVisibility = (Visibility)values[1] == Visibility.Visible;
            // Each value is cast directly, so an unset or wrongly typed binding value, such as
            // DependencyProperty.UnsetValue, throws an InvalidCastException instead of collapsing.
            bool checkVariableAvailability = (bool)values[2];
            bool checkFilterAvailability = (bool)values[3];
            bool checkPluginAvailability = (bool)values[4];
            bool checkExpressionFieldAvailability = (bool)values[5];

            // Determine if any script variable availability is checked
            bool checkAllScriptVariableAvailability = checkVariableAvailability 
                                                      || checkFilterAvailability 
                                                      || checkPluginAvailability 
                                                      || checkExpressionFieldAvailability;
            // As long we have available script actions, the new element buttons will be hidden
            var newElementVisibility = !checkAllScriptVariableAvailability;

            // The grouping splits the buttons into two sets shown in turn: the main menu and
            // new-element buttons show only while no script action is flagged, and the back button
            // and sub menu show only while at least one is.
            switch (visualElementType)
            {
                // Visible exactly when the sub menu is, so the user can always leave the sub menu.
                case GridSettingsBarVisualType.ButtonBackToMainMenu:
                    return checkAllScriptVariableAvailability 
                        ? Visibility.Visible 
                        : Visibility.Collapsed;
                // These buttons ignore the script-action flags and depend only on the save-design
                // visibility.
                case GridSettingsBarVisualType.ButtonSaveDesign:
                case GridSettingsBarVisualType.ButtonSetAsDefaultDesign:
                case GridSettingsBarVisualType.ButtonSetAsSelectionDefaultDesign:
                    return saveDesignVisibility
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                case GridSettingsBarVisualType.ButtonNewVariable:
                case GridSettingsBarVisualType.ButtonNewFilter:
                case GridSettingsBarVisualType.ButtonNewDesktopExtension:
                case GridSettingsBarVisualType.ButtonNewExpressionField:
                    // Both the save-design visibility and the absence of any flagged script action
                    // are needed, e.g. save visible with plugins true gives Collapsed.
                    return saveDesignVisibility && newElementVisibility
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                case GridSettingsBarVisualType.GridMainMenu:
                    return saveDesignVisibility && newElementVisibility
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                // Same condition as the back button, so the sub menu and its back button appear
                // together.
                case GridSettingsBarVisualType.GridSubMenu:
                    return checkAllScriptVariableAvailability
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                default:
                    // Any visual type not listed here throws, so adding a new
                    // GridSettingsBarVisualType value needs a matching case.
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Converts a multi-value binding into a single value.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <param name="targetTypes">The target property types.</param>
        /// <param name="parameter">The value of the converter parameter as specified in the code.</param>
        /// <param name="culture">The culture to perform the conversion in.</param>
        /// <returns>
        /// A converted value.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // This maps a single two-way binding to multiple values
            // For our purposes, we don't need to handle reverse conversion, so we simply throw a NotImplementedException
            throw new NotImplementedException();
        }
    }
}
