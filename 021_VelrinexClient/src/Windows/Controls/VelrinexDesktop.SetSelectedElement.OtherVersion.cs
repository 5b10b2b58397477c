/*
 * Reacts to a change of the selected element on the desktop. The new element goes to
 * SetSelectedDashboardElementAsync, and it is loaded or refreshed when it differs from uiElement.
 * The method then either updates the ribbon or adjusts the selected control's property grid or
 * search toolbar.
 */
#region References

using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;

#endregion

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, System.IDisposable, ISpinningWheelContainer
{
    #region Methods

    private async Task SetSelectedElementAsync(UIElement? newElement, UIElement? uiElement, bool refreshNewElement)
    {
        // A null new element keeps SelectedElement, passes it again and updates the ribbon;
        // nothing is loaded.
        if (newElement == null)
        {
            if (SelectedElement != null)
            {
                await SetSelectedDashboardElementAsync(SelectedElement, false);
                UpdateRibbon();
            }

            return;
        }

        await SetSelectedDashboardElementAsync(newElement, false);

        // Reselecting the element already held in uiElement skips the load and the toolbar
        // refresh.
        if (uiElement != newElement)
        {
            if (newElement is IDatabaseObjectContainer)
            {
                await LoadDatabaseObjectContainerAsync(uiElement, newElement, false, refreshNewElement);
            }
            else if (newElement is VelrinexDashboard dashboard)
            {
                dashboard.RefreshToolbars();
            }
        }

        // With a ribbon present the method stops here, so the steps below run only without one.
        if (CurrentRibbon != null)
        {
            UpdateRibbon();
            return;
        }

        // These checks read SelectedDashboardElement rather than newElement.
        if (SelectedDashboardElement?.DashboardControl is VelrinexControlField controlField)
        {
            controlField.SelectInPropertyGrid();
        }
        else if (SelectedDashboardElement?.DashboardControl is VelrinexGrid grid)
        {
            grid.CloseSearchToolbarIfNeeded();
        }
    }

    #endregion
}
