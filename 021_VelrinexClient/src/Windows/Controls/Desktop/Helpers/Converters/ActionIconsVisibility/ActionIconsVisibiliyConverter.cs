/*
 * Decides whether one desktop action icon is Visible or Collapsed from seven bound values: which
 * icon is asked about, the active UI element type and five flags. Convert casts the values by
 * position and reduces the element type to a few booleans. It then runs a per-icon chain of early
 * returns in which the first matching rule wins. Converting back always throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.Desktop.Helpers.Converters.ActionIconsVisibility;

public class ActionIconsVisibiliyConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Each value is read by index, so the binding must supply exactly this order; any other
        // count throws.
        if (values.Length != 7)
            throw new ArgumentException("[ACTIONICONSVISIBILITY] Wrong Convert length!");
        
        // These casts throw if a binding passes null or an unset value instead of the expected
        // enum or bool.
        DesktopVisualType desktopVisualType = (DesktopVisualType)values[0];
        ActiveUiElementType activeUiElementType = (ActiveUiElementType)values[1];
        bool allowAddNew = (bool)values[2];
        bool allowEdit = (bool)values[3];
        bool allowDelete = (bool)values[4];
        bool allowAttachObject = (bool)values[5];
        bool groupable = (bool)values[6];
        bool isDashBoardType = activeUiElementType == ActiveUiElementType.Dashboard;
        bool isMenuType = activeUiElementType == ActiveUiElementType.DesktopMenu;
        bool isCalendarType = activeUiElementType == ActiveUiElementType.CalendarV2;
        bool isGridType = activeUiElementType == ActiveUiElementType.Grid;
        bool isPivotGridType = activeUiElementType == ActiveUiElementType.PivotGrid;
        bool isLuaContainer = activeUiElementType == ActiveUiElementType.LuaContainer;
        bool isDetailViewEx = activeUiElementType == ActiveUiElementType.DetailViewEx;
        bool isLlViewer = activeUiElementType == ActiveUiElementType.LlViewer;
        bool isXpsViewer = activeUiElementType == ActiveUiElementType.XpsViewer;
        bool isEmail = activeUiElementType == ActiveUiElementType.Email;
        // Email, LlViewer and XpsViewer count together as viewers, which hide the add-new, edit,
        // delete and attach icons.
        bool isViewerType = isEmail || isLlViewer || isXpsViewer;
        switch (desktopVisualType)
        {
            case DesktopVisualType.AddNew:
                // In every case, a false allowDelete collapses the icon before anything else is
                // checked.
                if (allowDelete == false)
                    return Visibility.Collapsed;
                if (isViewerType)
                    return Visibility.Collapsed;
                if (allowAddNew && allowEdit == false)
                    return Visibility.Visible;
                // AddNew and Edit/Delete differ only in this check. With allowAddNew and allowEdit
                // false and allowAttachObject true, a true groupable shows Edit and Delete but
                // collapses AddNew; a false groupable does the reverse.
                if (allowAttachObject && groupable == false)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            case DesktopVisualType.Edit:
            case DesktopVisualType.Delete:
                if (allowDelete == false)
                    return Visibility.Collapsed;
                if (isViewerType)
                    return Visibility.Collapsed;
                if (allowAddNew && allowEdit == false)
                    return Visibility.Visible;
                if (allowAttachObject && groupable)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            case DesktopVisualType.AttachObject:
                if (allowDelete == false)
                    return Visibility.Collapsed;
                if (allowEdit)
                    return Visibility.Collapsed;
                if (isViewerType)
                    return Visibility.Collapsed;
                // Attach is offered only on Grid and DetailViewEx elements.
                if (isGridType == false && isDetailViewEx == false)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            case DesktopVisualType.Groupable:
            case DesktopVisualType.Filterable:
                if (allowDelete == false)
                    return Visibility.Collapsed;
                if (allowEdit)
                    return Visibility.Collapsed;
                // Grouping and filtering apply to Grid elements alone.
                if (isGridType == false)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            case DesktopVisualType.OpenSelectDesign:
                if (allowDelete == false)
                    return Visibility.Collapsed;
                if (allowEdit)
                    return Visibility.Collapsed;
                // Dashboards and pivot grids pass without allowAddNew: a Dashboard with
                // allowAddNew and allowEdit false reaches Visible. A Calendar is always collapsed,
                // either here or on the next check.
                if (allowAddNew == false && isDashBoardType == false && isPivotGridType == false)
                    return Visibility.Collapsed;
                if (isCalendarType || isMenuType || isLuaContainer)
                    return Visibility.Collapsed;
                return Visibility.Visible;
        }
        // Any DesktopVisualType value not listed above reaches this throw.
        throw new NotSupportedException();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
