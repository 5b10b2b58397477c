/*
 * Refreshes the grid from the server: non-drop-down grids initialize and load their settings,
 * column preparation runs only for grids that are neither drop-down nor detail, and the data
 * source is then fetched and filled.
 */
using Velrinex.Client.Windows.Controls.Classes;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IReportUIGrid
    {
        public async Task FillDataGridFromServer(bool clearFilterIfNoFilterIsSelected, Dictionary<string, object> variables = null)
        {
            if (GridType != GridType.DropDown)
            {
                await SettingsController.InitializeAsync(this, null);
                await SettingsController.LoadAsync(null, false);
            }

            // This check comes after the settings load, so a drag still loads settings and skips
            // only column preparation and the data fetch.
            if (isDragging)
                return;

            if (GridType != GridType.DropDown && GridType != GridType.Detail)
                await PrepareColumnsAsync();

            await GetAndFillDatasource(true, clearFilterIfNoFilterIsSelected, variables, true, false, null);
        }
    }
}
