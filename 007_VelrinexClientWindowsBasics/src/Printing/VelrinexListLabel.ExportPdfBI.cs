/*
 * Exports a stored report or label design to a PDF file through the reporting engine's ListLabel2
 * instance. The default design file and a data provider over the given table are prepared first.
 * Plugins are then asked for extra fields, and those fields and the caller's fields become engine
 * variables. Only after that are the data binding, the PDF options and the export itself run. A
 * ListLabelException is logged and turned into a false result.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;
using evrilix.Reporting;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using global::Velrinex.DataBinding;
using global::Velrinex.Database;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel
    {
        public async Task<bool> ExportPdfBI(string objectName, string guid, bool bLabel, IServerConnectorDataTable table, IEnumerable<Tuple<string, string>> dashBoardVariables, cFields cFields, string pdfFilename, bool encryptFile, bool PrintPreview)
        {
            // The resolved design file is passed later as the design source of the
            // ExportConfiguration.
            string labelFile = GetDefaultDesignFileNameWithCheck(objectName, guid, bLabel);

            // The provider is built from the stored design looked up by guid, and bLabel is copied
            // onto it as ForLable.
            DataTableProvider dataTableProvider = new DataTableProvider(objectName, serverConnector, ListLabel2, table, ListLabelStoredDesigns.StoredDesigns.Item(guid), false, null, dashBoardVariables)
            {
                ForLable = bLabel
            };

            // The collection starts empty and is handed to the plugin event so handlers can fill
            // it, and awaiting the event ensures it is filled before the loop below reads it.
            cFields databaseFields = new cFields();
            EventListLabelGetAdditionalFields additionalFields = new EventListLabelGetAdditionalFields(objectName, bLabel, true, databaseFields);
            await serverConnector.DoPluginEvent(this, additionalFields, "GetAdditionalFields");

            foreach (KeyValuePair<string, cField> field in databaseFields)
            {
                AddFieldVariable(field);
            }

            // When cFields is null or empty, only the plugin fields are registered.
            if (cFields != null && cFields.Count > 0)
            {
                foreach (KeyValuePair<string, cField> field in cFields)
                {
                    // A field that has a value is registered with its typed value, and continue
                    // skips the placeholder registration below.
                    if (field.Value.Value != null)
                    {
                        AddFieldVariable(field);
                        continue;
                    }

                    // A field without a value gets placeholders under both its bare key and the
                    // qualified name, so object "Order" with key "Total" also registers
                    // "Order.Total".
                    string qualifiedName = objectName + "." + field.Key;
                    switch (field.Value.Type)
                    {
                        case Types.eFieldType.Boolean:
                            ListLabel2.Variables.Add(field.Key, false);
                            ListLabel2.Variables.Add(qualifiedName, 0);
                            break;
                        case Types.eFieldType.Integer:
                        case Types.eFieldType.Double:
                            ListLabel2.Variables.Add(field.Key, 0);
                            ListLabel2.Variables.Add(qualifiedName, 0);
                            break;
                        default:
                            ListLabel2.Variables.Add(field.Key, string.Empty);
                            ListLabel2.Variables.Add(qualifiedName, string.Empty);
                            break;
                    }
                }
            }

            // Only ListLabelException is caught here, so any other exception reaches the caller.
            try
            {
                ListLabel2.SetDataBinding(dataTableProvider, objectName);

                // ShowResult follows PrintPreview, so the finished PDF is shown only when a
                // preview was requested.
                ExportConfiguration export = new ExportConfiguration(LlExportTarget.Pdf, pdfFilename, labelFile)
                {
                    ShowResult = PrintPreview
                };

                string title = serverConnector.GetDatabaseObjectCaptionSingular(objectName);

                ListLabel2.ExportOptions.SetOption(LlExportOption.ExportQuiet, "1");
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfAuthor, "Example Author");
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfTitle, title);

                // With encryption on, printing and copying stay allowed while changing is
                // disabled.
                if (encryptFile)
                {
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionFile, "1");
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnablePrinting, "1");
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnableChanging, "0");
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnableCopying, "1");
                }

                ListLabel2.Export(export);
            }
            catch (ListLabelException ex)
            {
                this.LogError(ex, "Error import data in Velrinex.Client.Windows.Basics.Printing.VelrinexListLabel.Load");
                return false;
            }

            // True means Export returned without raising a ListLabelException.
            return true;
        }

        /// <summary>
        /// Picks the typed accessor that matches the field type. Text fields and any type not
        /// listed pass the raw Value unchanged.
        /// </summary>
        private void AddFieldVariable(KeyValuePair<string, cField> field)
        {
            switch (field.Value.Type)
            {
                case Types.eFieldType.Boolean:
                    ListLabel2.Variables.Add(field.Key, field.Value.ValueBool);
                    break;
                case Types.eFieldType.Text:
                    ListLabel2.Variables.Add(field.Key, field.Value.Value);
                    break;
                case Types.eFieldType.Integer:
                    ListLabel2.Variables.Add(field.Key, field.Value.ValueInt);
                    break;
                case Types.eFieldType.Double:
                    ListLabel2.Variables.Add(field.Key, field.Value.ValueDouble);
                    break;
                default:
                    ListLabel2.Variables.Add(field.Key, field.Value.Value);
                    break;
            }
        }
    }
}
