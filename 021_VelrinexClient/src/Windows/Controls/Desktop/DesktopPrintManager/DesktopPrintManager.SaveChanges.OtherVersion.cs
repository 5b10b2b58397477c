/*
 * Reads a design setting, meaning a value and an active flag, for a GUID. It comes either from the
 * in-memory Store or from a server table queried through the connector. After a server read, the
 * matching Store job is updated or created, and the value can be written to a file. A second
 * method waits five minutes and then calls a temp-file helper with a mail address.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        /// <summary>
        /// With refresh false and a cached job for the GUID, the cached values are returned with no
        /// server call. Otherwise the server is queried, and if no row matches, an empty result
        /// object is returned.
        /// </summary>
        public static async Task<ServerConnector.ObjectDesignSetting> SaveChanges(bool refresh, string guid, IServerConnector connector, string fileName)
        {
            ServerConnector.ObjectDesignSetting result = new ServerConnector.ObjectDesignSetting();

            if (!refresh)
            {
                PrintJobModels.PrintJob cachedJob = Store.FindByGuid(guid);

                if (cachedJob != null)
                {
                    result.Value = cachedJob.Value;
                    result.IsActive = cachedJob.IsActive;
                    return result;
                }
            }

            cFieldNames fieldNames = new cFieldNames();
            fieldNames.Add(NameLookup.Get(17076));
            fieldNames.Add(NameLookup.Get(9348));
            fieldNames.Add(NameLookup.Get(17108));
            fieldNames.Add(NameLookup.Get(6404));
            fieldNames.Add(NameLookup.Get(231036));

            ServerConnectorDataTable dataTable = new ServerConnectorDataTable(connector, NameLookup.Get(17140), fieldNames);
            cFilter filter = new cFilter();

            // With a null or empty guid no comparison is added, so the table is opened without any
            // GUID restriction.
            if (!string.IsNullOrEmpty(guid))
            {
                filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17076), eFieldComparison.Equal, guid));
            }

            await dataTable.Open(filter, null);

            if (dataTable.Data.Rows.Count > 0)
            {
                result.Value = dataTable.Fields[NameLookup.Get(9348)].ValueString;
                result.IsActive = dataTable.Fields[NameLookup.Get(231036)].BoolValue;

                // Reusing an existing Store entry means a refresh updates the cached job instead
                // of adding a duplicate.
                PrintJobModels.PrintJob job = Store.FindByGuid(guid);

                if (job == null)
                {
                    job = new PrintJobModels.PrintJob();
                    Store.Add(job);
                }

                job.GUID = guid;
                job.Name = dataTable.Fields[NameLookup.Get(6404)].ValueString;
                job.Content = connector.Decompress(dataTable.Fields[NameLookup.Get(17108)].ValueString);
                job.Value = result.Value;
                job.IsActive = result.IsActive;

                // fileName must not be null, and an empty string skips writing. File.WriteAllText
                // overwrites any existing file with the value as UTF-8.
                if (fileName.Length > 0)
                {
                    File.WriteAllText(fileName, job.Value, Encoding.UTF8);
                }
            }

            return result;
        }

        public async Task WaitAndRemoveOldTempFilefile(string mailAdress)
        {
            // 300000 milliseconds is five minutes.
            await Task.Delay(300000);

            await FileManagementHelper.RemoveOldTempFilefilewithOutWait(mailAdress);
        }
    }
}
