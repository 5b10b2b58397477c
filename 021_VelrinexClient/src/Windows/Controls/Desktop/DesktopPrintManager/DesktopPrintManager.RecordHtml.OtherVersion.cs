/*
 * Builds the page text for a record of a named object. Objects whose connector type equals
 * LinkedObjectType go through a two-step lookup. The record's row supplies a link key, and that
 * key plus the object's database GUID selects a row in the LinkObjectName table. Linked results
 * get Separator and the session's URL parameters appended, and if no row is found the connector's
 * default page text is used in the same form. Other objects return the connector's page text
 * unchanged.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid.Native;
using System.Security.Cryptography;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using System.Linq;
using DevExpress.XtraScheduler;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Database;
using Velrinex.Types;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.DataLayer;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Docking;
using Velrinex.Client.Common.ServerConnector;
namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        private const string LinkedObjectType = "LINKED_OBJECT_TYPE";
        private const string LinkFieldName = "LINK_FIELD";
        private const string RecordKeyField = "RECORD_KEY_FIELD";
        private const string LinkObjectName = "LINK_OBJECT";
        private const string LinkTypeField = "LINK_TYPE_FIELD";
        private const string PageTextField = "PAGE_TEXT_FIELD";
        private const string Separator = "SEPARATOR";

        public async Task<string> GetRecordHtmlAsync(string objectName, string recordGuid)
        {
            string html = string.Empty;
            if (this.Connector.GetObjectType(objectName) == LinkedObjectType)
            {
                // When several rows share the record key, ordering by the link field decides which
                // one becomes Rows[0].
                cFieldNames orderbyListe = new ();
                orderbyListe.Add(LinkFieldName);
                ServerConnectorDataTable model = new ServerConnectorDataTable(this.Connector, objectName, orderbyListe);
                cFilter filterModel = new cFilter();
                filterModel.Comparisons.AddRange(new List<cFilterComparison>() { new cFilterComparison(RecordKeyField, eFieldComparison.Equal, recordGuid) });
                model.Filter = filterModel;
                await model.Open(filterModel, null);
                if (model.RowCount != 0)
                {
                    string keyOfRow = model.Rows[0][LinkFieldName].ToString();
                    // The object's database GUID serves as the link type, so the same link key can
                    // resolve to different pages for different objects.
                    string linkType = this.Connector.GetDatabaseObjectGUID(objectName);
                    model = new ServerConnectorDataTable(this.Connector, LinkObjectName);
                    filterModel = new cFilter();
                    filterModel.Comparisons.AddRange(new List<cFilterComparison>() { new cFilterComparison(LinkFieldName, eFieldComparison.Equal, keyOfRow), new cFilterComparison(LinkTypeField, eFieldComparison.Equal, linkType) });
                    model.Filter = filterModel;
                    await model.Open(filterModel, null);
                    if (model.RowCount != 0)
                        html = string.Concat(model.Rows[0][PageTextField].ToString(), Separator, this.Session.UrlParameters);
                }
                // Separator is non-empty, so html is still empty here only when either query
                // returned no rows.
                if (html == string.Empty)
                    html = string.Concat(this.Connector.GetDefaultPageText(objectName), Separator, this.Session.UrlParameters);
            }
            else
                html = this.Connector.GetObjectPageText(objectName);

            return html;
        }
    }
}
