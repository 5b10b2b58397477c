/*
 * Exports a stored report design to a PDF file. It builds an equality filter from the supplied
 * field values, loads the matching rows through a DataTableProvider, and lets plugins add extra
 * report variables. It then binds the data and runs a quiet PDF export, encrypting the file if
 * asked. DoPrint only forwards to ExportPDFBI with null as the last argument.
 */
using evrilix.Reporting;
using Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Wpf.Localization;
using Velrinex.Database;
using Velrinex.DataBinding;
using Velrinex.Types;
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        public async Task<bool> ExportFromDesignFile(string objectName, string designGuid, bool bLabel, bool p, bool p2, bool ShowPreview, bool EncryptOutput, List<UniqueFieldValues> list, cOrderBy cOrderBy, IEnumerable<Tuple<string,string>> dashBoardVariables, string pdfFilename)
        {
            bool bResult = false;
            // Names the export from object, design and project kind, e.g. "Order", "abc" and a
            // label project give "Order_abc_Label".
            string strFileName = objectName + "_" + designGuid + "_" + (bLabel ? LlProject.Label : LlProject.List).ToString();

            cFilter cFilter = new ();
            if (list.Count > 0)
            {
                // Only the first entry of each UniqueFieldValues is used, and all comparisons are
                // AND-ed, so every row must match all values; an empty list leaves the filter
                // without comparisons.
                foreach (var value in list)
                {
                    cFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, value[0].FieldName, eFieldComparison.Equal, value[0].Value));
                }
            }

            //Daten holen
            var DataTable = new DataTableProvider
                (objectName, serverConnector, ListLabel2, cFilter
                , ListLabelStoredDesigns.StoredDesigns.Item(designGuid), false, cOrderBy, dashBoardVariables);
            // Init must finish before the provider is bound at the SetDataBinding call below.
            await DataTable.Init();

            var colFields = new cFields();
            var evLLGetAdditionalFields = new EventListLabelGetAdditionalFields(objectName, bLabel, true, colFields);
            // Plugins handling this event fill colFields, which the loop below then turns into
            // report variables.
            await serverConnector.DoPluginEvent(this, evLLGetAdditionalFields, "GetAdditionalFields");
            foreach (var field in colFields)
            {
                var type=field.Value.Type;
                // Integer and Long both go through ValueInt, while Text and any type not listed
                // fall back to the raw Value.
                switch (type)
                {
                    case eFieldType.Boolean:
                        ListLabel2.Variables.Add(field.Key, field.Value.ValueBool);
                        break;
                    case eFieldType.Integer:
                    case eFieldType.Long:
                        ListLabel2.Variables.Add(field.Key, field.Value.ValueInt);
                        break;
                    case eFieldType.Double:
                        ListLabel2.Variables.Add(field.Key, field.Value.ValueDouble);
                        break;
                    case eFieldType.Text:
                    default:
                        ListLabel2.Variables.Add(field.Key, field.Value.Value);
                        break;
                }
            }

            // Only reporting-engine exceptions are caught here; failures from data loading or the
            // plugin event above, and any other exception type, reach the caller.
            try
            {
                ListLabel2.SetDataBinding(DataTable, objectName);
                ExportConfiguration ec = new ExportConfiguration(LlExportTarget.Pdf, pdfFilename, strFileName);
                ec.ShowResult = ShowPreview;
                string title = serverConnector.GetDatabaseObjectCaptionSingular(objectName);
                ListLabel2.ExportOptions.SetOption(LlExportOption.ExportQuiet, "1");
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfAuthor, "Example Software");
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfTitle, title);
                // The encrypted PDF allows printing and copying but not changing.
                if (EncryptOutput)
                {
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEncryptFile, "1");
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnablePrinting, "1");
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnableChanging, "0");
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnableCopying, "1");
                }
                ListLabel2.Export(ec);
                // Set only when Export returns without throwing.
                bResult = true;
            }
            catch (ListLabelException exLL)
            {
                bResult = false;
                ClientMethods.ShowException(this, exLL, exLL.Message, true, LogLevel.Error, nameof(ExportFromDesignFile));
            }
            return bResult;
        }

        public async Task<bool> DoPrint(string objectName, string guid, ServerConnectorDataTable table, bool p, bool encryptFile, bool bLabel, cFields cFields, string pdfFilename)
        {
            // Arguments are passed through in order, with null as the final argument.
            return await ExportPDFBI(objectName, guid, table, p, encryptFile, bLabel, cFields, pdfFilename, null);
        }
    }
}
