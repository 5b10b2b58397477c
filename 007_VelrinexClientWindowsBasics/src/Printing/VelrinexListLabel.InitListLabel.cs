/*
 * Prints product labels by reading each requested label's record by its key and copying it into
 * one table once for each requested copy. Plugins may add fields, and the table is then bound to
 * the stored design and printed. A waiting dialog is shown at the start and closed whether
 * printing succeeds or fails. Report errors are logged, and any such error other than a user abort
 * is also shown to the user.
 */
using System;
using Velrinex.Client.Common.Logging;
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

        /// <summary>
        /// The object that prints product labels (021's label dialog prints through it), the
        /// fields of its two label texts, and the key its records are read by.
        /// </summary>
        private const string LabelObjectName = "PrintLabels";
        private const string FirstTextFieldName = "Color";
        private const string SecondTextFieldName = "Size";
        private const string PrimaryKeyFieldName = "GUID";


        /// <summary>
        /// Each label quantity names a record by its key. The design guid picks both the default
        /// design file and the stored design handed to the data provider.
        /// </summary>
        public async Task InitListLabelAsync(string objectName, Guid printDesignGuid, List<LabelQuantity> labelQuantities, IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            try
            {
                waitingDialog = new LoadingControl.WaitingDialog();
                waitingDialog.Show();

                // The design file name, the object's singular caption and the temp directory
                // worked out here are the arguments passed to Print at the end.
                string pendingObjectName = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid.ToString(), true);
                string pendingDesignGuid = serverConnector.GetDatabaseObjectCaptionSingular(objectName);
                string pendingLabelName = ClientMethods.GetVelrinexTempDirectory();

                var existingFields = await serverConnector.GetObjectFields(objectName, false);
                var fieldNames = new cFieldNames();
                fieldNames.AddRange(existingFields.Select(field => field.Key));

                // This table collects the rows that will be printed. It is opened with a fixed key
                // filter, and the loop below then appends rows to it.
                var serverTable = new ServerConnectorDataTable(serverConnector, objectName, fieldNames);

                var filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(PrimaryKeyFieldName, Velrinex.Types.eFieldComparison.Equal, "0x"));
                await serverTable.Open(filter, null);

                foreach (var currentLabelQuantity in labelQuantities)
                {
                    var filterTable = new ServerConnectorDataTable(serverConnector, objectName, fieldNames);
                    var recordFilter = new cFilter();
                    recordFilter.Comparisons.Add(new cFilterComparison(PrimaryKeyFieldName, Velrinex.Types.eFieldComparison.Equal, currentLabelQuantity.GUID));

                    // For the label object, edited color and size are written to the record before
                    // it is read, so the copied row carries the new texts. When both are empty,
                    // the record is left as stored.
                    if (objectName == LabelObjectName && (currentLabelQuantity.Size != string.Empty || currentLabelQuantity.Color != string.Empty))
                    {
                        var textFields = new cFields();
                        textFields.ItemAdd(FirstTextFieldName).Value = currentLabelQuantity.Color;
                        textFields.ItemAdd(SecondTextFieldName).Value = currentLabelQuantity.Size;
                        await serverConnector.EditUpdateRecord(LabelObjectName, currentLabelQuantity.GUID, textFields);
                    }

                    await filterTable.Open(recordFilter, null);

                    // Each copy clones the values of the first matching row. A quantity of 3 adds
                    // three identical rows, and a quantity of 0 adds none.
                    for (int i = 0; i < currentLabelQuantity.Quantity; i++)
                    {
                        IDataRow row = serverTable.Table.NewRow();
                        row.ItemArray = (object[])filterTable.Rows[0].ItemArray.Clone();
                        serverTable.Rows.Add(row);
                    }
                }

                var loadedFields = await serverConnector.GetObjectFields(objectName, false);
                // The object's field names are fetched again and appended once the rows are
                // loaded; the list is created first if the table has none.
                if (serverTable.FieldNames is null)
                    serverTable.FieldNames = new cFieldNames();

                foreach (var field in loadedFields)
                {
                    serverTable.FieldNames.Add(field.Key);
                }

                var dataTableProvider = new DataTableProvider(objectName, serverConnector, ListLabel2, serverTable, ListLabelStoredDesigns.StoredDesigns.Item(printDesignGuid.ToString()), false, orderBy: null, selectedDashboardVariables: dashBoardVariables);
                dataTableProvider.ForLable = true;

                var fields = new cFields();
                // Plugins that handle GetAdditionalFields fill this list and can see the label
                // quantities. Each field they return becomes a report variable.
                var evt = new EventListLabelGetAdditionalFields(objectName, true, true, fields);
                evt.LabelQuantities = labelQuantities;
                await serverConnector.DoPluginEvent(this, evt, "GetAdditionalFields");

                foreach (var field in fields)
                {
                    AddFieldVariable(field);
                }

                ListLabel2.SetDataBinding(dataTableProvider, objectName);
                ListLabel2.AutoShowSelectFile = false;
                ListLabel2.Core.LlSetOption(LlOption.NoPrintJobSupervision, 0);
                ListLabel2.Core.LlSetOption(LlOption.NoFileVersionUpgradeWarning, 0);
                ListLabel2.Print(LlProject.Label, pendingObjectName, false, LlPrintMode.Normal, LlBoxType.EmptyWait, pendingDesignGuid, true, pendingLabelName);
            }
            catch (evrilix.Reporting.ListLabelException exc)
            {
                this.LogError(exc, nameof(InitListLabelAsync));

                // A user abort is only logged. Any other report error is also shown with a
                // localized message. Exceptions of other types are not caught here and reach the
                // caller.
                if (!(exc is evrilix.Reporting.LL_User_Aborted_Exception))
                {
                    string message = string.Concat(Program.Localized("Printing failed: "), exc.Message);
                    ClientMethods.ShowException(this, exc, message, false, global::Common.Logging.LogLevel.Error, nameof(InitListLabelAsync));
                }
            }
            finally
            {
                // Runs after both success and failure, so the dialog opened at the start is
                // closed.
                if (waitingDialog != null)
                    waitingDialog.Close();
            }
        }

        #endregion Methods
    }
}
