/*
 * Fetches a design by guid for the pivot grid, makes it the current design, clears the grid's
 * fields and records the design's guid.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.PivotGrid.SettingsBar;
using System;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    /// <summary>
    /// Interaction logic for PivotGrid.xaml
    /// </summary>
    public partial class PivotGrid : IPluginObject, IReportUIGrid
    {
        private async Task applyCurrentDesign(string designGuid)
        {
            var tmpDesign = await DesignService.GetDesign(ObjectBase, designGuid);
            CurrentDesign = tmpDesign;
            // Runs after CurrentDesign is assigned, so any fields present at that point are
            // removed.
            PivotGridControl.Fields.Clear();
            // If CurrentDesign is null here, DesignGuid becomes null rather than the requested
            // guid.
            DesignGuid = CurrentDesign?.Guid;
        }
    }
}
