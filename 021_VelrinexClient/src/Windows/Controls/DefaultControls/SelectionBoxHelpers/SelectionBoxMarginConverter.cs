/*
 * Turns five bound values into a margin that offsets an element relative to the selection box. It
 * moves the left edge 21 units leftward for each visible button and puts the top edge 2 units
 * below the text box height.
 */
namespace Velrinex.Client.Windows.Controls.DefaultControls.SelectionBoxHelpers
{
    #region USING_DIRECTIVES

    using System;
    using System.Windows;
    using System.Windows.Data;

    #endregion USING_DIRECTIVES

    public class SelectionBoxMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other count of inputs trips a debug assertion and falls back to a zero margin
            // instead of throwing.
            if (values.Length != 5)
            {
                System.Diagnostics.Debug.Fail("", "SelectionBoxMarginConverter");
                return new Thickness(0);
            }

            var btnToAlignWidth = (double)values[0];
            var textBoxHeight = (double)values[1];
            var isAddNewVisible = (bool)values[2];
            var isInfoVisible = (bool)values[3];
            var isClearVisible = (bool)values[4];

            int visibleCount = 0;
            if (isAddNewVisible) ++visibleCount;
            if (isInfoVisible) ++visibleCount;
            if (isClearVisible) ++visibleCount;

            // For example, a width of 100 with all three buttons visible gives 100 - 15 - 48 = 37,
            // and a narrow width can make the margin negative.
            var margin = btnToAlignWidth - visibleCount * 5 - visibleCount * 16;

            var topmargin = textBoxHeight + 2;

            return new Thickness(margin, topmargin, 0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
