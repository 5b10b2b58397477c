/*
 * Gets a print design's report and translation text for a guid, either from the static in-memory
 * store or by querying the PrintSetting table through a server connector. Passing refresh as false
 * returns the stored entry when one exists. Otherwise the server is queried, and the store entry
 * for that guid is created or overwritten.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        /// <summary>
        /// The print settings loaded so far, one entry per design guid.
        /// </summary>
        internal static readonly PrintSelection.PrintJobList Store = new PrintSelection.PrintJobList();

        /// <summary>
        /// Returns a setting with Value and Parameters unset when the query finds no rows, and the
        /// store is then left unchanged.
        /// </summary>
        private static async Task<ServerConnector.ObjectDesignSetting> GetPrintSetting(string guid, IServerConnector connector, string fileName, bool refresh = true)
        {
            ServerConnector.ObjectDesignSetting setting = new ServerConnector.ObjectDesignSetting();
            ServerConnectorDataTable? dataTable = null;

            if (!refresh)
            {
                var lSetting = Store.FindByGuid(guid);
                if (lSetting != null)
                {
                    setting.Value = lSetting.Value;
                    setting.Parameters = lSetting.Parameters;
                    return setting;
                }
            }

            cFieldNames fields = new cFieldNames();
            fields.Add("Guid");
            fields.Add("Report");
            fields.Add("Parameter");
            fields.Add("PrintJourney");
            fields.Add("Translation");

            dataTable = new ServerConnectorDataTable(connector, "PrintSetting", fields);
            var lFilter = new cFilter();
            // With an empty guid no comparison is added, so the query is not restricted by guid.
            if (!string.IsNullOrEmpty(guid))
            {
                lFilter.Comparisons.Add(new cFilterComparison("Guid", eFieldComparison.Equal, guid));
            }

            var getSettingTask =
                 dataTable.Open(lFilter, null);

            await getSettingTask;

            if (dataTable.Rows.Count > 0)
            {
                setting.Value = dataTable.Fields["Report"].ValueString;
                setting.Parameters = dataTable.Fields["Translation"].Value;

                // Reusing an existing entry keeps one entry per guid. A new entry is added to the
                // store before its fields are filled.
                var lPrintSetting = Store.FindByGuid(guid);
                if (lPrintSetting == null)
                {
                    lPrintSetting = new PrintJobModels.PrintJob();
                    Store.Add(lPrintSetting);
                }

                lPrintSetting.GUID = guid;
                lPrintSetting.PrintJourney = dataTable.Fields["PrintJourney"].Value;
                // Parameter is resolved through the connector, while the returned Parameters comes
                // from the Translation field.
                lPrintSetting.Parameter = connector.ResolveParameters(dataTable.Fields["Parameter"].Value);
                lPrintSetting.Value = setting.Value;
                lPrintSetting.Parameters = setting.Parameters;

                // An empty fileName skips writing. Otherwise the report text replaces the file's
                // contents as UTF-8.
                if (fileName.Length > 0)
                {
                    File.WriteAllText(fileName, lPrintSetting.Value, Encoding.UTF8);
                }
            }

            return setting;
        }

    }

}
