using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using evrilix.Reporting;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.DataBinding;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        #region Methods

        public async Task InitListLabelAsync(string objectName, Guid printDesignGuid, List<LabelQuantity> labelQuantities, IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            try
            {
                waitingDialog = new LoadingControl.WaitingDialog();
                waitingDialog.Show();

                string pendingObjectName = GetProjectFileName(objectName, printDesignGuid, true);
                string pendingDesignGuid = GetWindowTitle(objectName);
                string pendingLabelName = BuildTempPath(DataFolder.GetTempFolder(), null);

                var existingFields = await serverConnector.GetFields(objectName, false);
                var fieldNames = new cFieldNames();
                fieldNames.AddRange(existingFields.Select(field => field.Key));

                var serverTable = new ServerConnectorDataTable(serverConnector, objectName, fieldNames);

                var filter = new cFilter();
                filter.Filters.Add(new cFilterComparison(cBusinessObject.FIELDNAME_PRIMARYKEY, Velrinex.Types.eFieldComparison.Equal, "0x"));
                // The result table is loaded once before the loop, so it is set up before the
                // copied rows are added to it.
                await serverTable.LoadAsync(filter, null);

                foreach (var currentLabelQuantity in labelQuantities)
                {
                    var filterTable = new ServerConnectorDataTable(serverConnector, objectName, fieldNames);
                    var filter2 = new cFilter();
                    filter2.Filters.Add(new cFilterComparison(cBusinessObject.FIELDNAME_PRIMARYKEY, Velrinex.Types.eFieldComparison.Equal, currentLabelQuantity.PrimaryKey));

                    // Only the label object gets texts saved. A null text also counts as given,
                    // since only the empty string is compared.
                    if (objectName == LabelObjectName && (currentLabelQuantity.SecondText != string.Empty || currentLabelQuantity.FirstText != string.Empty))
                    {
                        var textFields = new cFields();
                        textFields[FirstTextFieldName].Value = currentLabelQuantity.FirstText;
                        textFields[SecondTextFieldName].Value = currentLabelQuantity.SecondText;
                        // The texts are written before the record is loaded below, so the copied
                        // rows already carry the new values.
                        await serverConnector.UpdateFields(LabelObjectName, currentLabelQuantity.PrimaryKey, textFields);
                    }

                    await filterTable.LoadAsync(filter2, null);

                    // Each record is repeated once per wanted label. A quantity of zero or less
                    // adds no rows.
                    for (int i = 0; i < currentLabelQuantity.Quantity; i++)
                    {
                        IDataRow row = serverTable.NewRow();
                        // Each copy gets its own cloned value array, so the repeated rows never
                        // share one array. The first loaded row is the source for every copy.
                        row.ItemArray = (object[])filterTable.Rows[0].ItemArray.Clone();
                        serverTable.Rows.Add(row);
                    }
                }

                var loadedFields = await serverConnector.GetFields(objectName, false);
                if (serverTable.FieldNames is null)
                    serverTable.FieldNames = new cFieldNames();

                foreach (var field in loadedFields)
                {
                    serverTable.FieldNames.Add(field.Key);
                }

                var dataTableProvider = new DataTableProvider(objectName, serverConnector, ListLabel2, serverTable, VelrinexApplication.Instance.GetPrintDesignPath(printDesignGuid), false, orderBy: null, dashBoardVariables: dashBoardVariables);
                dataTableProvider.ForLable = true;

                var fields = new cFields();
                var evt = new EventListLabelGetAdditionalFields(objectName, true, true, fields);
                evt.LabelQuantities = labelQuantities;
                // Plugins fill the fields collection through this event, so it has to finish
                // before the fields are added and the data is bound.
                await serverConnector.InvokeEventAsync(this, evt, AdditionalFieldsEventName);

                foreach (var field in fields)
                {
                    AddAdditionalField(field);
                }

                // Binding and options are set last, after all rows and extra fields exist, because
                // printing reads them directly.
                ListLabel2.SetDataBinding(dataTableProvider, objectName);
                ListLabel2.AutoShowSelectFile = false;
                ListLabel2.Core.LlSetOption(LlOption.NoPrintJobSupervision, 0);
                ListLabel2.Core.LlSetOption(LlOption.NoFileVersionUpgradeWarning, 0);
                ListLabel2.Print(LlProject.Label, pendingObjectName, false, LlPrintMode.Normal, LlBoxType.EmptyWait, pendingDesignGuid, true, pendingLabelName);
            }
            catch (evrilix.Reporting.ListLabelException exc)
            {
                LogException(exc, LogSource);

                // A user abort is still logged, but no error dialog is shown for it.
                if (!(exc is evrilix.Reporting.LL_User_Aborted_Exception))
                {
                    string message = string.Concat(ListLabelErrorText, exc.Message);
                    ShowException(exc, message, false, global::Common.Logging.LogLevel.Error, LogSource);
                }
            }
            finally
            {
                // The dialog is closed on success and on failure alike. The null check covers an
                // exception thrown before the dialog was created.
                if (waitingDialog != null)
                    waitingDialog.Close();
            }
        }

        #endregion Methods
    }
}
