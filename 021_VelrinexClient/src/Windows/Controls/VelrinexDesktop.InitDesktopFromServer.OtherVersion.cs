/*
 * Links records to a campaign by inserting campaign-record rows on the server, one GUID from the
 * current path segments at a time. The state it reads is the segments, the last filter text and
 * the referenced server connection. When the last filter text names the campaign table, each
 * segment is first resolved through that table to a record value, and every record-table row
 * carrying that value is linked. Otherwise the segment itself is linked as the record GUID.
 * Failures are logged per segment, and a confirmation box follows the loop.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Core;
using DevExpress.XtraPrinting;
using System.Windows.Threading;


namespace Velrinex.Client.Windows.Controls
{
    using System.Windows.Interop;
    using Velrinex.Client.Common.DataLayer;
    using Velrinex.Client.Common.IO;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Common.Utils;
    using Velrinex.Client.Windows.Basics;
    using Velrinex.Client.Windows.Controls.Desktop;
    using Velrinex.Client.Windows.DataLayer;
    using Velrinex.Client.Windows.Helpers;
    using Velrinex.Database;
    using Velrinex.Types;
    using Newtonsoft.Json.Linq;
    using DevExpress.Xpf.PivotGrid;
    using Velrinex.Client.Common.PluginAttribute;

    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, Client.Controls.Dashboard.Interfaces.IParent, IDisposable, ISpinningWheelContainer
    {

        #region Event Handling

        /// <summary>
        /// Adds the records referenced by the current path segments to a campaign.
        /// </summary>
        /// <param name="campaignGuid">The unique identifier for the campaign.</param>
        public async Task InitDesktopFromServerAsync(string campaignGuid)
        {
            // Without path segments the method does nothing, including showing no confirmation.
            if (this.pathSegments == null)
            {
                return;
            }

            foreach (string recordGuid in this.pathSegments)
            {
                // The try sits inside the loop, so an exception for one segment is logged and the
                // remaining segments are still processed.
                try
                {
                    // Any filter text other than the campaign table name, including null, takes
                    // this direct path.
                    if (this.lastFilterText != TableNames.Campaign)
                    {
                        cFields fields = new cFields();

                        fields[FieldNames.CampaignGuid].Value = campaignGuid;
                        fields[FieldNames.RecordGuid].Value = recordGuid;

                        await this.referencedServer.Insert(TableNames.CampaignRecord, fields);
                    }
                    else
                    {
                        // Only the Record field is fetched, because it is the single value needed
                        // to find matching record rows.
                        ServerConnectorDataTable pagesTable = new ServerConnectorDataTable(this.referencedServer, TableNames.Campaign, new cFieldNames() { FieldNames.Record });

                        cFilter filter = new cFilter();

                        filter.Comparisons.Add(new cFilterComparison(FieldNames.Guid, eFieldComparison.Equal, recordGuid));

                        await pagesTable.Select(filter, null);

                        // A segment GUID with no matching row adds nothing and raises no error.
                        if (pagesTable.Count > 0)
                        {
                            ServerConnectorDataTable campaignTable = new ServerConnectorDataTable(this.referencedServer, TableNames.Record, new cFieldNames() { FieldNames.Guid });

                            filter = new cFilter();

                            // Only the first matching row's Record value is used; any further
                            // matches are ignored.
                            filter.Comparisons.Add(new cFilterComparison(FieldNames.Record, eFieldComparison.Equal, pagesTable.FirstRow[FieldNames.Record].Value));

                            await campaignTable.Select(filter, null);

                            // One insert is made per matching row, so a Record value shared by
                            // three rows yields three links for the campaign.
                            foreach (IDataRow row in campaignTable.Rows)
                            {
                                cFields fields = new cFields();

                                fields[FieldNames.CampaignGuid].Value = campaignGuid;
                                fields[FieldNames.RecordGuid].Value = row[FieldNames.Guid];

                                await this.referencedServer.Insert(TableNames.CampaignRecord, fields);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // After logging, the loop continues with the next segment.
                    this.WriteExeption(ex, "InitDesktopFromServerAsync");
                }
            }

            // This appears once after the loop, however many inserts succeeded or failed.
            VelrinexMessageBox.Show(Properties.Resources.RecordsAddedToCampaign, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
        }

        #endregion
    }
}
