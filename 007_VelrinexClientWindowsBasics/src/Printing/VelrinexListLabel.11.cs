using System;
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
			return await PrintToPrinterLL(objectName, printDesignGuid, listUniqueFieldValues, orderBy, showResult, tiffFilename, bLabel, null);
		}

		/// <summary>
		/// Loads the filtered records, gathers additional fields, binds them and exports the layout
		/// to a TIFF file. Returns false on any failure, including a user cancel; only non-cancel
		/// failures are logged.
		/// </summary>
		public async Task<bool> PrintToPrinterLL(string objectName, string printDesignGuid, System.Collections.Generic.List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool showResult, string tiffFilename, bool bLabel, IEnumerable<Tuple<string, string>> dashBoardVariables)
		{
			try
			{
				this.waitingDialog = new WaitingDialog();
				this.waitingDialog.Show();

				string reportPath = GetProjectFileName(objectName, printDesignGuid, bLabel);

				cFilter filter = new cFilter();
				if (listUniqueFieldValues.Count > 0)
				{
					foreach (UniqueFieldValues ufv in listUniqueFieldValues)
					{
						// Only the first entry of each UniqueFieldValues becomes a filter term;
						// all terms are ANDed, so an empty list exports every record.
						filter.Add(new cFilterComparison(eFieldConjunction.And, ufv[0].FieldName, eFieldComparison.EqualTo, ufv[0].FieldValue));
					}
				}

				DataTableProvider dataProvider = new DataTableProvider(objectName,
					this.serverConnector, this.ListLabel2,
					filter,
					GD.SyncToSaleProTemplate.GetProcedure(printDesignGuid),
					false, orderBy, dashBoardVariables);
				dataProvider.ForLable = bLabel;

				// Data must be loaded before the binding is set, so the export sees the filtered
				// records.
				await dataProvider.LoadAsync();

				cFields fields = new cFields();
				EventListLabelGetAdditionalFields listLabelsGetFields = new EventListLabelGetAdditionalFields(objectName, bLabel, true, fields);

				// register additional fields in additional table
				await this.serverConnector.RaiseEventAsync(this, listLabelsGetFields, "LL_GET_ADDITIONAL_FIELDS");

				// Fields supplied by event handlers are added before the binding so the layout can
				// reference them.
				foreach (KeyValuePair<string, cField> field in fields)
				{
					AddAdditionalField(field);
				}

				this.ListLabel2.SetDataBinding(dataProvider, objectName);

				ExportConfiguration exportConfiguration = new ExportConfiguration(LlExportTarget.Tiff, tiffFilename, reportPath);
				// The showResult argument is not applied here; the exported file is never opened
				// afterwards.
				exportConfiguration.ShowResult = false;

				this.ListLabel2.Export(exportConfiguration);
			}
			catch (Exception ex)
			{
				this.LL_CatchException(ex, "LL_PRINT");
				if (!(ex is LL_User_Aborted_Exception))
				{
					string message = string.Format(ExportErrorText, ex.Message);
					this.LogException(ex, message, false, LogLevel.Error, "LL_PRINT");
				}
				return false;
			}
			finally
			{
				// Runs on success and failure alike, so the waiting dialog is always asked to
				// close.
				this.waitingDialog?.RequestStop();
			}

			return true;
		}

		public async Task<string> PrintToString(string objectName, string printDesignGuid, System.Collections.Generic.List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool showResult, string pdfFilename, bool bLabel)
		{
			return await PrintToString(objectName, printDesignGuid, listUniqueFieldValues, orderBy, showResult, pdfFilename, bLabel, null);
		}
	}

}
