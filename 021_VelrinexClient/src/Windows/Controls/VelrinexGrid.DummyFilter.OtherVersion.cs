/*
 * Builds a filter for the named database object from the pending filter JSON, stamping the given
 * text as the ID of certain comparisons before applying it to the grid. Columns are fetched first,
 * then the filter is deserialized, marked, applied, and the filter editor is closed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using cFilter = Velrinex.Database.cFilter;
using cFilterComparison = Velrinex.Database.cFilterComparison;
using IServerConnector = Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IReportUIGrid
    {
        async Task<cFilter> CreateDummyFilterFromDbObject(IServerConnector connector, string objectName, string dummyFilterText)
        {
            cFilter actual = null;

            // This call sits outside the try, so its exceptions reach the caller instead of being
            // logged.
            await ConnectorExtensions.GetColumnsOfSPorTVFAsync(this, connector, objectName);

            try
            {
                // With no pending filter, or only the empty-filter marker, nothing is applied and
                // null is returned.
                if (pendingFilterName != string.Empty && pendingFilterName != Properties.Resources.EmptyFilter)
                {
                    actual = new Json().DeserializeFromString<cFilter>(pendingFilterName);

                    foreach (cFilterComparison con in actual.Comparisons)
                    {
                        // Nested comparisons are re-tagged only when both predicates accept them.
                        if (con.Filter != null)
                            foreach (cFilterComparison sub in con.Filter.Comparisons.Where(HasComparisonOperand).Where(ComparisonTextMatches))
                                sub.ID = dummyFilterText;

                        if (con.ComparisonValue != null && con.ComparisonValue.ToString() == Properties.Resources.DUMMYProperty)
                            con.ID = dummyFilterText;
                    }

                    ApplyFilter(actual);
                    SetFilterEditorOpen(gridDataControl1.View, false);
                    UpdateFilterPanel(gridDataControl1.View, this, false);
                }
            }
            catch (Exception e)
            {
                // The return below may still hand back a deserialized filter if a later step
                // threw.
                VelrinexLogger.Error(this, e, Properties.Resources.CreateFilterErr, VelrinexLogger._e.FilterCreateFailed);
            }

            return actual;
        }
    }
}
