/*
 * Prints a list or label report for a database object. DoPrintAsync shows a waiting dialog,
 * resolves the design file, title and temp directory, and builds a data provider over the given
 * table. It then raises a plugin event, registers the extra fields, binds the data and runs the
 * print job, closing the dialog in a finally block whatever the outcome. Every caught error is
 * logged. PrintAsync only forwards its arguments to Print with a trailing null.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Threading.Tasks;
using evrilix.Reporting;
using LoadingControl;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;
using Velrinex.DataBinding;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        #region Methods

		async Task DoPrintAsync(
			string objectName, string printDesignGuid, bool bLabel, ServerConnectorDataTable table,
			IEnumerable<Tuple<string, string>> dashBoardVariables,
			cFields additionalFields,
			PrinterSettings printerSettings, PageSettings pageSettings, bool showPrinterDialog)
		{
			this.waitingDialog = new WaitingDialog();
			this.waitingDialog.Show();
			// The design file may not exist yet; the check before printing handles that case.
			string pathDataFile = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);
			string printTitle = serverConnector.GetDatabaseObjectCaptionSingular(objectName);
			string tempPath = ClientMethods.GetVelrinexTempDirectory();

			var dataTableProvider = new DataTableProvider(
				objectName, this.serverConnector, this.ListLabel2, table,
				ListLabelStoredDesigns.StoredDesigns.Item(printDesignGuid),
				false, null,
				selectedDashboardVariables: dashBoardVariables);
			// Set after construction so the provider knows whether it feeds a label or a list
			// project.
			dataTableProvider.ForLable = bLabel;

			var getAdditionalFields = new EventListLabelGetAdditionalFields(objectName, true, true, additionalFields);
			// Awaited before the field loop, so the extra fields are registered only after the
			// plugin event has completed.
			await this.serverConnector.DoPluginEvent(this, getAdditionalFields, ResourceLookup.Key2(11618));

			// A null field collection skips registration entirely.
			if (additionalFields != null)
			{
				foreach (KeyValuePair<string, cField> additionalField in additionalFields)
				{
					this.AddFieldVariable(additionalField);
				}
			}

			try
			{
				this.ListLabel2.SetDataBinding(dataTableProvider, objectName);

				bool dataFileExists = File.Exists(pathDataFile);
				// The printer is written into the design file when the caller supplies settings or
				// when the file is missing. For example, a missing file with null settings gets a
				// default PrinterSettings written to pathDataFile.
				if (printerSettings != null || !dataFileExists)
				{
					if (printerSettings == null)
						printerSettings = new PrinterSettings();

					this.ListLabel2.Core.LlSetPrinterInPrinterFile(bLabel ? LlProject.Label : LlProject.List, pathDataFile, printerSettings, pageSettings);
				}

				this.ListLabel2.Core.LlSetOption((LlOption)58, 0);
				this.ListLabel2.Core.LlSetOption((LlOption)107, 0);

				this.ListLabel2.Print(bLabel ? LlProject.Label : LlProject.List, pathDataFile, false, LlPrintMode.Normal, LlBoxType.EmptyWait, printTitle, showPrinterDialog, tempPath);
			}
			catch (Exception ex)
			{
				this.LogError(ex, "CreateReport");
				// A user abort is logged but not shown as an error message.
				if (!(ex is LL_User_Aborted_Exception))
				{
					string msgPrintError = Program.Localized("The report could not be made: {0}", ex.Message);
					ClientMethods.ShowException(this, ex, msgPrintError, false, (global::Common.Logging.LogLevel)16, "CreateReport");
				}
			}
            finally
			{
				// Runs on success and failure alike, so the dialog never stays open after a failed
				// print.
				if (this.waitingDialog != null)
				{
                    this.waitingDialog.Close();
                }
			}
		}

		async Task PrintAsync(
			string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues,
			cFilter filter, cOrderBy orderBy, bool bFirst, bool bLabel, bool showPrinterDialog,
			PrinterSettings printerSettings, PageSettings pageSettings,
			cFields additionalFields, Dictionary<string, object> additionalVariables)
		{
			await this.Print(objectName, printDesignGuid, listUniqueFieldValues, filter, orderBy, bFirst, bLabel,
				showPrinterDialog, printerSettings, pageSettings, additionalFields, additionalVariables, null);
		}
		#endregion Methods
    }
}
