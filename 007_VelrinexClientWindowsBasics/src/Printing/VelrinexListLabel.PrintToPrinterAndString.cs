/*
 * Renders a stored report design for one object to a TIFF file, and also offers a variant that
 * returns the string produced by ExportXPS. The main overload shows a waiting dialog, resolves the
 * design file and builds an AND filter from the given field values. It then initializes a data
 * provider, lets plugins add fields, binds the provider to the report engine and exports. Failures
 * are logged, shown to the user unless the user aborted, and reported as false. The dialog is
 * closed whether the export succeeds or fails.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;
using evrilix.Reporting;
using LoadingControl;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;
using Velrinex.DataBinding;
using Velrinex.Types;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
	{
		public async Task<bool> PrintToPrinterLL(string objectName, string printDesignGuid, System.Collections.Generic.List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool showResult, string tiffFilename, bool bLabel)
		{
			// Forwards to the full overload with no dashboard variables.
			return await PrintToPrinterLL(objectName, printDesignGuid, listUniqueFieldValues, orderBy, showResult, tiffFilename, bLabel, null);
		}

		public async Task<bool> PrintToPrinterLL(string objectName, string printDesignGuid, System.Collections.Generic.List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool showResult, string tiffFilename, bool bLabel, IEnumerable<Tuple<string, string>> dashBoardVariables)
		{
			try
			{
				this.waitingDialog = new WaitingDialog();
				this.waitingDialog.Show();

				string reportPath = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);

				cFilter filter = new cFilter();
				// Only the first field of each UniqueFieldValues is compared, so two entries give
				// "field A = a AND field B = b". An empty list leaves the filter without
				// comparisons.
				if (listUniqueFieldValues.Count > 0)
				{
					foreach (UniqueFieldValues ufv in listUniqueFieldValues)
					{
						filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, ufv[0].FieldName, eFieldComparison.Equal, ufv[0].Value));
					}
				}

				DataTableProvider dataProvider = new DataTableProvider(objectName,
					this.serverConnector, this.ListLabel2,
					filter,
					ListLabelStoredDesigns.StoredDesigns.Item(printDesignGuid),
					false, orderBy, dashBoardVariables);
				dataProvider.ForLable = bLabel;

				// The provider must finish initializing before it is bound to the report engine
				// below.
				await dataProvider.Init();

				cFields fields = new cFields();
				EventListLabelGetAdditionalFields listLabelsGetFields = new EventListLabelGetAdditionalFields(objectName, bLabel, true, fields);

				// register additional fields in additional table
				await this.serverConnector.DoPluginEvent(this, listLabelsGetFields, "LL_GET_ADDITIONAL_FIELDS");

				// Each field that a plugin added during the event is registered as a report
				// variable before binding.
				foreach (KeyValuePair<string, cField> field in fields)
				{
					AddFieldVariable(field);
				}

				this.ListLabel2.SetDataBinding(dataProvider, objectName);

				ExportConfiguration exportConfiguration = new ExportConfiguration(LlExportTarget.Tiff, tiffFilename, reportPath);
				// The TIFF file is written without being opened afterwards.
				exportConfiguration.ShowResult = false;

				this.ListLabel2.Export(exportConfiguration);
			}
			catch (Exception ex)
			{
				this.LogError(ex, "LL_PRINT");
				// A user abort is logged but is not shown as an error.
				if (!(ex is LL_User_Aborted_Exception))
				{
					string message = Program.Localized("The report could not be made: {0}", ex.Message);
					ClientMethods.ShowException(this, ex, message, false, LogLevel.Error, "LL_PRINT");
				}
				return false;
			}
			finally
			{
				this.waitingDialog?.Close();
			}

			return true;
		}

		public async Task<string> PrintToString(string objectName, string printDesignGuid, System.Collections.Generic.List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool showResult, string pdfFilename, bool bLabel)
		{
			// Passes pdfFilename to ExportXPS as its file name, with no dashboard variables, and
			// returns that method's string.
			return await ExportXPS(objectName, printDesignGuid, listUniqueFieldValues, orderBy, showResult, pdfFilename, bLabel, null);
		}
	}

}
