/*
 * Builds a three-level tree in the grid's tree list: one fixed root node, one group node per entry
 * of TreeObjects, and under each group one leaf per row fetched from the server. Each group's
 * leaves come from a query on QueryTableName that selects Id and ItemName, filtered by Typ and
 * TabType values derived from that group's MaintainSQLTable and MaintainSQLField. The groups are
 * queried one after another. RefreshTree runs the build and logs any exception instead of
 * rethrowing it, so nodes added before a failure stay in place.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using Velrinex.Database;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Types;
using System;
using System.Linq;
using System.Windows;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Common.Helpers;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBI : System.Windows.Controls.UserControl, IPluginObject
    {
        #region overrides

        private async Task BuildTree()
        {
            // The root has a null Executor, while group and leaf nodes point at their TreeObjects
            // entry.
            ReportObject val = new ReportObject();

            val.Name = "&nbsp;User&nbsp;Defined&nbsp;&nbsp;";
            val.Executor = null;

            TreeListNode parentNode = AddNode(val);
            foreach (var currentItem in TreeObjects)
            {
                ReportObject groupReport = new ReportObject();

                groupReport.Name = currentItem.Maintain;
                groupReport.Executor = currentItem;
                // Group nodes get an empty ReportID and leaves get the row's Id, which tells the
                // two kinds apart.
                groupReport.ReportID = string.Empty;

                TreeListNode rootNode = AddNode(parentNode, groupReport);

                ServerConnectorDataTable dataTable = null;

                Velrinex.Database.cFieldNames stringFieldNam  = new Velrinex.Database.cFieldNames();
                stringFieldNam.Add("Id");
                stringFieldNam.Add("ItemName");

                dataTable = new ServerConnectorDataTable(QueryTableName, "", stringFieldNam);
                Velrinex.Database.cFilter filter = new Velrinex.Database.cFilter();
                // Typ must equal QueryTableName followed directly by MaintainSQLTable: for
                // example, "Q" and "T" give "QT".
                filter.Comparisons.Add(new cFilterComparison("Typ", eFieldComparison.Equal, string.Concat(QueryTableName, currentItem.MaintainSQLTable)));
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "TabType", eFieldComparison.Equal, string.Format("{0}", currentItem.MaintainSQLField)));

                // Because this call is awaited, each group's query finishes before the next
                // group's query starts.
                await VelrinexDataImporter.GetDataTableAsync(dataTable, filter, null);

                if (dataTable.Count > 0)
                {
                    foreach (var KontierungszielZeile in dataTable.Rows)
                    {
                        ReportObject queryReport = new ReportObject();

                        // Convert.ToString turns a null or DBNull cell into an empty string rather
                        // than throwing.
                        queryReport.Name = Convert.ToString(KontierungszielZeile["ItemName"]);
                        queryReport.Executor = currentItem;
                        queryReport.ReportID = Convert.ToString(KontierungszielZeile["Id"]);

                        AddNode(rootNode, queryReport);
                    }
                }
            }

            // This line runs only if every group was filled without an exception.
            parentNode.ExpandAll();
        }

        private async Task RefreshTree()
        {
            try
            {
                await BuildTree();
            }
            catch (Exception CatchedError)
            {
                // The error is logged and swallowed, so callers of RefreshTree never see it.
                this.LogError(CatchedError, "The BI tree could not be built.");
            }
        }

        #endregion overrides
    }
}
