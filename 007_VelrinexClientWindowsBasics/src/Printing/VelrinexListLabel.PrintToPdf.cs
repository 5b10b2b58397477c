/*
 * Exports a stored print design to a PDF file without a dialog and returns the file path, or an
 * empty string on failure. The main overload builds an AND filter from the unique field values,
 * creates a data provider, and adds any extra user variables and plugin-supplied fields to
 * ListLabel2. It then binds the provider and exports. The waiting dialog is closed whether the
 * export succeeds or fails. The short overload derives a temp file name and delegates to the main
 * one.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using System.Threading.Tasks;
using Velrinex.DataBinding;
using LoadingControl;
using Velrinex.Types;
using evrilix.Reporting;
using Common.Logging;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        public async Task<string> ListLabelPrintToPDF(string objectName, string printDesignGuid, bool bLabel, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool allowEdit, string pdfFilename, IEnumerable<Tuple<string, string>> dashBoardVariables, Dictionary<string, object> additionalVariables = null)
        {
            string result = "";

            try
            {
                // Builds the design key that names the export. For example, objectName "Order",
                // guid "abc" and bLabel true give "Order.abc_Label".
                var sPrintDesignGuid = $"{objectName}.{printDesignGuid}_{(bLabel ? "Label" : "List")}";

                var filter = new cFilter();
                // An empty list leaves the filter with no comparisons.
                if (listUniqueFieldValues.Count > 0)
                {
                    foreach (var item in listUniqueFieldValues)
                    {
                        // Only the first field value of each entry is used, and every comparison
                        // is joined with AND.
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, item[0].FieldName, eFieldComparison.Equal, item[0].Value));
                    }
                }
                var dataTableProvider = DataTableProvider.CreateDataTableProvider(objectName, serverConnector, ListLabel2, filter, ListLabelStoredDesigns.StoredDesigns.Item(printDesignGuid), false, orderBy, dashBoardVariables, null, null);
                dataTableProvider.ForLable = bLabel;

                if (additionalVariables != null)
                {
                    foreach (var item in additionalVariables)
                    {
                        // Each key gets the "USERVARSTR:" prefix, so key "Title" becomes the
                        // variable "USERVARSTR:Title".
                        ListLabel2.Variables.Add($"USERVARSTR:{item.Key}", item.Value);
                    }
                }

                var additionalFields = new cFields();
                var additionalFieldsArgs = new EventListLabelGetAdditionalFields(objectName, bLabel, true, additionalFields);
                // Plugins fill additionalFields through the event args, so the awaited call must
                // finish before the loop reads the collection.
                await serverConnector.DoPluginEvent(this, additionalFieldsArgs, "GetAdditionalFields");
                foreach (var field in additionalFields)
                {
                    AddFieldVariable(field);
                }

                // Binding comes after all variables and fields are registered on ListLabel2.
                ListLabel2.SetDataBinding(dataTableProvider, objectName);

                var exportCfg = new ExportConfiguration(LlExportTarget.Pdf, pdfFilename, sPrintDesignGuid);
                // Turning the dialog off lets the export write straight to pdfFilename without
                // prompting.
                exportCfg.ShowDialog = false;

                ListLabel2.Export(exportCfg);
            }
            catch (Exception ex)
            {
                this.LogError(ex, $"Error in {nameof(VelrinexListLabel)}.{nameof(ListLabelPrintToPDF)}");
                // A user abort is logged but not shown to the user.
                if (!(ex is LL_User_Aborted_Exception))
                {
                    var errorMessage = Program.Localized("The report could not be made: {0}", ex.Message);
                    ClientMethods.ShowException(this, ex, errorMessage, false, LogLevel.Error, $"Error in {nameof(VelrinexListLabel)}.{nameof(ListLabelPrintToPDF)}");
                }
                // Callers treat an empty string as no PDF produced.
                return string.Empty;
            }
            finally
            {
                if (waitingDialog != null)
                    waitingDialog.Close();
            }

            // Returns the requested path, not a value reported by the export.
            result = pdfFilename;
            return result;
        }

        public async Task<string> ListLabelPrintToPDF(string objectName, string guid, bool bLabel, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy cOrderBy, bool isPreview, IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            string result;
            var pdfFilename = ClientMethods.GetVelrinexTempFileName(objectName);
            // The name made from objectName is extended with ".pdf" and passed through the
            // temp-name helper a second time.
            pdfFilename = ClientMethods.GetVelrinexTempFileName(pdfFilename + ".pdf");
            // No additional variables are passed, so that parameter takes its null default.
            result = await ListLabelPrintToPDF(objectName, guid, bLabel, listUniqueFieldValues, cOrderBy, isPreview, pdfFilename, dashBoardVariables);

            return result;
        }
    }
}
