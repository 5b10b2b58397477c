/*
 * Exports a stored print design for one object to PDF, filtered to the given unique field values.
 * The short overload forwards to the full one without dashboard variables. The full overload shows
 * a waiting dialog and resolves the design file. It then builds an AND filter, preloads the data
 * through a DataTableProvider, lets plugins contribute extra fields, binds the data to ListLabel2
 * and exports. It returns the passed filename on success and an empty string on any exception, and
 * closes the dialog in both cases.
 */
using evrilix.Reporting;
using evrilix.Reporting.DataProviders;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Wpf.Localization;
using Velrinex.DataBinding;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        public async Task<string> GeneratePdfAsync(
            string objectName,
            string printDesignGuid,
            List<UniqueFieldValues> listUniqueFieldValues,
            cOrderBy orderBy = null,
            bool showResult = false,
            string pdfFilename = null,
            bool bLabel = false)
        {
            // Passes null for the dashboard variables, so callers of this overload never supply
            // them.
            return await GeneratePdfAsync(objectName, printDesignGuid, listUniqueFieldValues, orderBy, showResult, pdfFilename, bLabel, null);
        }

        public async Task<string> GeneratePdfAsync(
            string objectName,
            string printDesignGuid,
            List<UniqueFieldValues> listUniqueFieldValues,
            cOrderBy orderBy,
            bool showResult,
            string pdfFilename,
            bool bLabel,
            IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            try
            {
                // The dialog is stored in a field so the finally block can close it even when an
                // earlier step throws.
                waitingDialog = new LoadingControl.WaitingDialog();
                waitingDialog.Show();

                // The resolved design file name is handed to the export configuration below as its
                // third argument.
                string result = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);

                cFilter filter = new cFilter();

                if (listUniqueFieldValues.Count > 0)
                {
                    // Only the first entry of each UniqueFieldValues is used, as an Equal
                    // comparison joined by AND; an empty list leaves the filter with no
                    // comparisons.
                    foreach (UniqueFieldValues uniqueFieldValue in listUniqueFieldValues)
                    {
                        filter.Comparisons.Add(new cFilterComparison(
                            eFieldConjunction.AND,
                            uniqueFieldValue[0].FieldName,
                            eFieldComparison.Equal,
                            uniqueFieldValue[0].Value));
                    }
                }

                // sometimes the nested grids throws errors that the printing comes null pointer exceptions
                // therefore we try to preload the details before we call the print command
                DataTableProvider dataTableProvider = new DataTableProvider(objectName, serverConnector, ListLabel2,
                    filter, ListLabelStoredDesigns.StoredDesigns.Item(printDesignGuid),
                    false, orderBy, dashBoardVariables);
                dataTableProvider.ForLable = bLabel;
                await dataTableProvider.Init();

                cFields additionalFields = new cFields();
                EventListLabelGetAdditionalFields eventListLabelGetAdditionalFields =
                    new EventListLabelGetAdditionalFields(objectName, bLabel, true, additionalFields);

                // Plugins receive the empty additionalFields collection through this event and may
                // fill it before it is read below.
                await serverConnector.DoPluginEvent(this, eventListLabelGetAdditionalFields,
                    "GetAdditionalFields");

                foreach (KeyValuePair<string, cField> additionalField in additionalFields)
                {
                    // Each plugin-supplied field is registered before SetDataBinding, so the
                    // design can reference it during the export.
                    AddFieldVariable(additionalField);
                }

                ListLabel2.SetDataBinding(dataTableProvider, objectName);

                // Start the printing
                ExportConfiguration exportConfig = new ExportConfiguration(LlExportTarget.Pdf, pdfFilename, result);
                exportConfig.ShowResult = false;
                ListLabel2.Export(exportConfig);

            }
            catch (Exception ex)
            {
                this.LogError(ex, Program.Localized("An error occurred") + ": " + ex.Message);
                // A user abort is still logged, but only other exceptions are shown to the user.
                if (!(ex is LL_User_Aborted_Exception))
                    ClientMethods.ShowException(this, ex, "message " + ex.Message, false, LogLevel.Error, Program.Localized("An error occurred") + ": " + ex.Message);

                // An empty string signals failure to the caller, which distinguishes it from a
                // successful export.
                return "";
            }
            finally
            {
                if (waitingDialog != null)
                    waitingDialog.Close();
            }

            // Returns pdfFilename unchanged, so a caller that left it at its null default gets
            // null back even on success.
            return pdfFilename;
        }
    }
}
