using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Drawing.Printing;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics.Printing
{
	/// <summary>
	/// Class to print something through ListLabel
	/// </summary>
	public partial class VelrinexListLabel : IDisposable
	{
		#region Print Methods

		/// <summary>
		/// Prints label by the objectname, label guid and the filter.
		/// </summary>
		/// <param name="objectName">Object name of DataTable which data will be taken.</param>
		/// <param name="printDesignGuid">The guid of Print Layout which will be taken.</param>
		/// <param name="listUniqueFieldValues">Unique field values of the rows to select.</param>
		/// <param name="filter">The filter for DataTable data.</param>
		/// <param name="orderBy">Orderby.</param>
		/// <param name="bFirst">True: first lable of page. False: last label of a page.</param>
		/// <param name="bLabel">True: print a label, false: print a normal list.</param>
		/// <param name="showPrinterDialog">True: opens a printer dialog.</param>
		/// <param name="printerSettings">A printer settings if it should printed without a printer dialog.</param>
		/// <param name="pageSettings">A page settings if it should printed without a printer dialog.</param>
		/// <param name="additionalFields">Additional Fields will be retrieved in the label.</param>
		public async Task SelectTableAndPrint( string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues = null, cFilter filter = null, cOrderBy orderBy = null, bool bFirst = false,
			bool bLabel = true, bool showPrinterDialog = true

			, PrinterSettings printerSettings = null, PageSettings pageSettings = null, cFields additionalFields = null)
		{
			// Both trailing arguments are null, so this entry point never hands dashboard
			// variables to the main routine. The null before them is the argument that none of
			// these entry points expose. Passing all thirteen arguments explicitly keeps the call
			// pinned to the main routine. Fewer arguments could resolve back to one of these
			// overloads and recurse.
			await Print(objectName, printDesignGuid, listUniqueFieldValues, filter, orderBy, bFirst, bLabel, showPrinterDialog, printerSettings, pageSettings, additionalFields, null, null).ConfigureAwait(false);
		}

		/// <summary>
		/// Prints label by the objectname, label guid and the filter.
		/// </summary>
		/// <param name="objectName">Object name of DataTable which data will be taken.</param>
		/// <param name="printDesignGuid">The guid of Print Layout which will be taken.</param>
		/// <param name="listUniqueFieldValues">Unique field values of the rows to select.</param>
		/// <param name="filter">The filter for DataTable data.</param>
		/// <param name="orderBy">Orderby.</param>
		/// <param name="bFirst">True: first lable of page. False: last label of a page.</param>
		/// <param name="bLabel">True: print a label, false: print a normal list.</param>
		/// <param name="showPrinterDialog">True: opens a printer dialog.</param>
		/// <param name="printerSettings">A printer settings if it should printed without a printer dialog.</param>
		/// <param name="pageSettings">A page settings if it should printed without a printer dialog.</param>
		/// <param name="additionalFields">Additional Fields will be retrieved in the label.</param>
		/// <param name="dashBoardVariables">Dashboard variables handed to the label.</param>
		public async Task SelectTableAndPrint( string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues = null, cFilter filter = null, cOrderBy orderBy = null, bool bFirst = false,
			bool bLabel = true, bool showPrinterDialog = true
			, PrinterSettings printerSettings = null, PageSettings pageSettings = null, cFields additionalFields = null, IEnumerable<Tuple<string, string>> dashBoardVariables = null)
		{
			// This uses the same order as the overload above, but it forwards the caller's
			// dashboard variables instead of null. The argument before them is still always null.
			// Callers that pass dashboardVariables by name reach this overload. Positional calls
			// with eleven arguments land on the one above, which drops the variables.
			await Print(objectName, printDesignGuid, listUniqueFieldValues, filter, orderBy, bFirst, bLabel, showPrinterDialog, printerSettings, pageSettings, additionalFields, null, dashBoardVariables).ConfigureAwait(false);
		}

		/// <summary>
		/// Prints label by the objectname and label guid without a filter.
		/// </summary>
		/// <param name="objectName">Object name of DataTable which data will be taken.</param>
		/// <param name="printDesignGuid">The guid of Print Layout which will be taken.</param>
		/// <param name="listUniqueFieldValues">Unique field values of the rows to select.</param>
		/// <param name="orderBy">Orderby.</param>
		/// <param name="bFirst">True: first lable of page. False: last label of a page.</param>
		/// <param name="bLabel">True: print a label, false: print a normal list.</param>
		/// <param name="showPrinterDialog">True: opens a printer dialog.</param>
		/// <param name="printerSettings">A printer settings if it should printed without a printer dialog.</param>
		/// <param name="pageSettings">A page settings if it should printed without a printer dialog.</param>
		/// <param name="additionalFields">Additional Fields will be retrieved in the label.</param>
		public async Task SelectTableAndPrint( string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool bFirst,
			bool bLabel, bool showPrinterDialog
			, PrinterSettings printerSettings, PageSettings pageSettings, cFields additionalFields)
		{
			// Eleven arguments match the first overload exactly, and C# prefers it over the one
			// that would need its default dashboard variables filled in. That route adds null for
			// the last two arguments of the main routine. If the filter parameter here is removed
			// or reordered, the null in the fourth position would no longer convert to cOrderBy in
			// the other overloads and the call would fail to compile or bind elsewhere.
			await SelectTableAndPrint(objectName, printDesignGuid, listUniqueFieldValues, null, orderBy, bFirst, bLabel, showPrinterDialog, printerSettings, pageSettings, additionalFields).ConfigureAwait(false);
		}

		/// <summary>
		/// Prints label by the objectname and label guid without a filter.
		/// </summary>
		/// <param name="objectName">Object name of DataTable which data will be taken.</param>
		/// <param name="printDesignGuid">The guid of Print Layout which will be taken.</param>
		/// <param name="listUniqueFieldValues">Unique field values of the rows to select.</param>
		/// <param name="orderBy">Orderby.</param>
		/// <param name="bFirst">True: first lable of page. False: last label of a page.</param>
		/// <param name="bLabel">True: print a label, false: print a normal list.</param>
		/// <param name="showPrinterDialog">True: opens a printer dialog.</param>
		/// <param name="printerSettings">A printer settings if it should printed without a printer dialog.</param>
		/// <param name="pageSettings">A page settings if it should printed without a printer dialog.</param>
		/// <param name="additionalFields">Additional Fields will be retrieved in the label.</param>
		/// <param name="dashBoardVariables">Dashboard variables handed to the label.</param>
		public async Task SelectTableAndPrint( string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool bFirst,
			bool bLabel, bool showPrinterDialog
			, PrinterSettings printerSettings, PageSettings pageSettings, cFields additionalFields, IEnumerable<Tuple<string, string>> dashBoardVariables)
		{
			// With twelve arguments this call binds to the overload above that takes dashboard
			// variables, not to the main routine. The filter is passed as null so every row of the
			// object is considered. ConfigureAwait(false) lets the continuation run off the UI
			// thread, so no code touching controls should be added after this await.
			await SelectTableAndPrint(objectName, printDesignGuid, listUniqueFieldValues, null, orderBy, bFirst, bLabel, showPrinterDialog, printerSettings, pageSettings, additionalFields, dashBoardVariables).ConfigureAwait(false);
		}

		#endregion
	}
}
