/*
 * Builds a report or label file from a stored design and a server data table, and returns the
 * output path, or an empty string on failure. CreateReport resolves the design file and a
 * temporary output name, then shows a waiting dialog. Next it fills ListLabel2 variables from the
 * caller's values, from fields added by plugins and from the given field list. It then binds a
 * DataTableProvider and exports. The waiting dialog is closed in the finally block whether the
 * export succeeds or throws.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using evrilix.Reporting;
using Common.Logging;
using LoadingControl;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.DataBinding;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.Printing {

    public partial class VelrinexListLabel : IDisposable {

        public async Task<string> CreateReport(string objectName, string guid, bool bLabel, ServerConnectorDataTable table, IEnumerable<Tuple<string, string>> dashBoardVariables, Dictionary<string, object> additionalVariables, cFields cFields) {
            string name = null;
            string fileName = null;

            try {
                // create report
                fileName = GetDefaultDesignFileNameWithCheck(objectName, guid, bLabel);
                string exportName = serverConnector.GetDatabaseObjectCaptionSingular(objectName);
                // When the server has no singular caption for the object, the raw object name is
                // used as the base of the temporary file name.
                if (exportName == string.Empty)
                    exportName = objectName;
                name = ClientMethods.GetVelrinexTempFileName(exportName + "");

                // show waitingdialog
                waitingDialog = new WaitingDialog();
                waitingDialog.Show();

                // If the design already uses identifiers of the form objectName + ".", objectName
                // becomes empty for every later step: the provider, the plugin event, the data
                // binding and the prefixed variable names, which then reduce to "_" + key.
                if (ListLabel2.Core.LlGetUsedIdentifiers(fileName).Any(identifier => identifier.StartsWith(objectName + ".", StringComparison.Ordinal)))
                    objectName = "";

                DataTableProvider ldsc = new(objectName, serverConnector, ListLabel2, table, ListLabelStoredDesigns.StoredDesigns.Item(guid), false, null, dashBoardVariables);
                ldsc.ForLable = bLabel;

                // set dynamic variables
                if (additionalVariables != null) {
                    foreach (KeyValuePair<string, object> vpair in additionalVariables)
                        ListLabel2.Variables.Add("_" + vpair.Key, vpair.Value);
                }

                // Get additional fields
                cFields additionalFields = new cFields();
                EventListLabelGetAdditionalFields eventGetAdditionalFields = new EventListLabelGetAdditionalFields(objectName, bLabel, true, additionalFields);
                // Plugins can add entries to additionalFields during this event, and each of those
                // entries is then registered like a normal field.
                await serverConnector.DoPluginEvent(this, eventGetAdditionalFields, $"ListLabelsUtils.rao.SendEventAsync({nameof(EventListLabelGetAdditionalFields)})");
                foreach (KeyValuePair<string, cField> additionalField in additionalFields)
                    AddFieldVariable(additionalField);

                // set variables
                if (cFields != null && cFields.Count > 0) {
                    foreach (KeyValuePair<string, cField> field in cFields) {
                        // Fields that already carry a value go through AddFieldVariable.
                        // Null-valued fields still get a typed default below, so the names the
                        // design uses stay defined.
                        if (field.Value.Value != null) {
                            AddFieldVariable(field);
                            continue;
                        }

                        eFieldType eFieldType = field.Value.Type;
                        // Each null field adds two variables, the plain key and objectName_key.
                        // For objectName "Order" and a Boolean field "Paid", this sets "Paid" to
                        // false and "Order_Paid" to 0. Numbers and dates get 0, and every other
                        // type gets an empty string.
                        switch (eFieldType) {
                            case eFieldType.Boolean:
                                ListLabel2.Variables.Add(field.Key, false);
                                ListLabel2.Variables.Add(objectName + "_" + field.Key, 0);
                                break;
                            case eFieldType.Integer:
                            case eFieldType.Double:
                            case eFieldType.DateTime:
                                ListLabel2.Variables.Add(field.Key, 0);
                                ListLabel2.Variables.Add(objectName + "_" + field.Key, 0);
                                break;
                            default:
                                ListLabel2.Variables.Add(field.Key, string.Empty);
                                ListLabel2.Variables.Add(objectName + "_" + field.Key, string.Empty);
                                break;
                        }
                    }
                }

                // Set datasources
                ListLabel2.SetDataBinding(ldsc, objectName);

                ExportConfiguration ec = new ExportConfiguration((LlExportTarget)12, name, fileName);
                // With ShowResult false the exported file is only written to name and is not
                // displayed, and the caller receives the path.
                ec.ShowResult = false;
                ListLabel2.Export(ec);
            } catch (Exception ex) {
                this.LogError(ex, "Fehler beim Erstellen des Reports");
                // A user abort is logged but raises no message, while any other error shows a
                // localized message to the user.
                if (!(ex is LL_User_Aborted_Exception)) {
                    string message = Program.Localized("The report could not be made: {0}", ex.Message);
                    ClientMethods.ShowException(this, ex, message, false, LogLevel.Error, "Fehler beim Erstellen des Reports");
                }
                // An empty string tells the caller that no file was produced, and the finally
                // block still closes the dialog.
                return string.Empty;
            } finally {
                // close waiting dialog
                waitingDialog?.Close();
            }
            return name;
        }
    }
}
