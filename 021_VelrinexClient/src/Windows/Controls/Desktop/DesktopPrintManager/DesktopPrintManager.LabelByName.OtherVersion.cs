/*
 * Writes label layouts into stored records and prints records with a stored design.
 * LoadLabelByName reads a layout file and, when a dssql.labels record has the given guid, replaces
 * that record's text with the file content. PrintLabelByName takes a design's text from Store by
 * design name and object name. It passes that text and the record guid to VelrinexListLabel.Print
 * and raises an exception when no design is found or printing reports failure.
 */
using ActiproSoftware.Windows.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DevExpress.Xpf.Core;

using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Basics.Printing;
using System.Windows;
using Velrinex.Client.Common.Utils.Extensions;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {

        // hier alle Druckfunktionen

        public async Task LoadLabelByName(string filename, string guid = null)
        {
            // Read as UTF-8 (a byte order mark, if present, selects the encoding), so non-ASCII
            // characters in the layout file are kept in the stored text.
            string text = System.IO.File.ReadAllText(filename, System.Text.Encoding.UTF8);

            ServerConnectorDataTable sdt = new ServerConnectorDataTable(this.sc, "dssql.labels", null);

            // A single OR condition, so only records whose guid equals the passed guid are
            // selected.
            cFilter wc = new cFilter();
            wc.ListOfOrConditions.Add(new cFilterComparison(nameof(DSSQLServiceBasicTypes.sql_label.guid), eFieldComparison.Equal, guid));
            // load the label record
            await sdt.Select(whereClass: wc);

            // When no record matches, the method returns without writing, and the file text read
            // above is dropped.
            if (sdt.Table.Rows.Count > 0)
            {
                // record is found -> replace its text
                await sdt.Edit();
                // The new text is set between Edit and Post, and Post writes it back.
                await sdt.SetFieldValue("text", text);
                await sdt.Post();
            }
        }

        public async Task PrintLabelByName(string printDesignName, string objectName, string recordGuid, bool encryptFile, string fileName, bool bLabel, IEnumerable<Tuple<string, string>> dashboardVariables)
        {
            string text = string.Empty;

            // Every matching job overwrites text, so with two matches the second one's design is
            // used.
            foreach (PrintJobModels.PrintJob job in Store.Where(x => x.PrintDesignName == printDesignName && x.ObjectName == objectName))
                text = job.Design;

            // This covers both no matching job and a matching job whose design is empty.
            if (text == string.Empty)
                throw new Exception(nr.nDruckformatNichtGefunden);

            VelrinexListLabel label = new VelrinexListLabel(this.sc);

            // wenn keine GUID mitgegeben wird wird aktuell noch der erste befüllt
            List<UniqueFieldValues> uniqueFieldValuesList = new List<UniqueFieldValues>();
            // One set holding one field, the document guid set to recordGuid, selects the record
            // to print.
            Velrinex.Client.Common.Utils.Types.UniqueFieldValue uniqueFieldValue1 = new Velrinex.Client.Common.Utils.Types.UniqueFieldValue { FieldName = nameof(DSSQLServiceBasicTypes.sql_document.guid), FieldValue = recordGuid };
            UniqueFieldValues uniqueFieldValues = new UniqueFieldValues() { uniqueFieldValue1 };
            uniqueFieldValuesList.Add(uniqueFieldValues);

            // A false result from Print is turned into an exception with its own message.
            if (!await label.Print(objectName, text, uniqueFieldValuesList, null, encryptFile, false, fileName, bLabel, dashboardVariables))
                throw new Exception(nr.nnenFormatNichtGefunden);
        }
    }
}
