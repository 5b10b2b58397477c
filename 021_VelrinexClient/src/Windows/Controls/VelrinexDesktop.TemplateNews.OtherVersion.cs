/*
 * Opens the template that belongs to the first selected record of the current table, loaded from
 * the server. The record is fetched by its Id, and the column that holds the template reference
 * depends on TableName. A non-empty value is passed to OpenTemplate; an empty one shows the
 * TemplateNewsNotFound message.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, Velrinex.Client.Windows.Basics.ISpinningWheelContainer
    {
        /// <summary>
        /// The async void wrapper lets callers that cannot await start the lookup; exceptions from
        /// the awaited task go to the caller's synchronization context rather than being returned.
        /// </summary>
        private async void GenerateTemplateNews()
        {
            await GenerateTemplateNewsAsync();
        }

        private async Task GenerateTemplateNewsAsync()
        {
            // Only the first selected id is used, so with three rows selected only elementList[0]
            // is looked up; with no selection the method does nothing.
            List<string> elementList = GetSelectedIds();
            if (elementList.Count > 0)
            {
                ServerConnectorDataTable conTemplateNews;
                // News rows refer to their template through fnkNews, while other tables keep it in
                // a Template column, so only that one field is requested.
                if (TableName == "News")
                {
                    cFieldNames newsFields = new cFieldNames()
                    {
                        "fnkNews"
                    };

                    conTemplateNews = new ServerConnectorDataTable(ServerConnection, TableName, newsFields);

                    cFilter flt = new cFilter();
                    flt.Comparisons.Add(new cFilterComparison("Id", eFieldComparison.Equal, elementList[0]));

                    await conTemplateNews.Open(flt, null);
                    // If no row matches the Id, the method ends without any message.
                    if (conTemplateNews.Rows.Count > 0)
                    {
                        if (conTemplateNews.FirstRow["fnkNews"].ValueRaw.ToString().Length > 0)
                            OpenTemplate(conTemplateNews.FirstRow["fnkNews"].ValueRaw.ToString());
                        else
                            MessageBox.Show(Velrinex.Client.Texts.TemplateNewsNotFound);
                    }
                    conTemplateNews = null;
                }
                else
                {
                    cFieldNames templateFields = new cFieldNames()
                    {
                        "Template"
                    };

                    conTemplateNews = new ServerConnectorDataTable(ServerConnection, TableName, templateFields);

                    cFilter flt = new cFilter();
                    flt.Comparisons.Add(new cFilterComparison("Id", eFieldComparison.Equal, elementList[0]));

                    await conTemplateNews.Open(flt, null);
                    if (conTemplateNews.Rows.Count > 0)
                    {
                        if (conTemplateNews.FirstRow["Template"].ValueRaw.ToString().Length > 0)
                            OpenTemplate(conTemplateNews.FirstRow["Template"].ValueRaw.ToString());
                        else
                            MessageBox.Show(Velrinex.Client.Texts.TemplateNewsNotFound);
                        conTemplateNews = null;
                    }
                }
            }
        }
    }
}
