/*
 * Prints a stored list or label design for one database object through the reporting engine,
 * showing a waiting dialog while it runs. The method builds an AND filter from the unique field
 * values, wraps the object's data in an initialised DataTableProvider, raises a plugin event for
 * extra fields and adds extra variables. It then binds the provider and prints. Printer settings
 * that are passed in are written into the project's printer file. Without them, a new default
 * printer file is written only when the project file does not exist yet. Failures are logged, and
 * all of them except a user abort are also shown to the user.
 */
using evrilix.Reporting;
using Common.Logging;
using LoadingControl;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Wpf.Localization;
using Velrinex.DataBinding;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Basics.Printing;

public partial class VelrinexListLabel : IDisposable
{
    /// <summary>
    /// Ausdruck
    /// </summary>
    /// <param name="listUniqueFieldValues">Liefert zusätzliche Felder zum Selektier des Datensatzes</param>
    /// <param name="orderBy">Sortierung</param>
    /// <param name="dashBoardVariables">Wert Replacement</param>
    /// <param name="additionalFields">Zusätzliche Felder für statische Felder im DataTableProvider</param>
    /// <param name="additionalVariables">Zusatzliche Variablen, z.b. vom Dashboard relevant</param>
    /// <param name="printerSettings">Wir der Drucker manuell übergeben, wird jeder Druck mit diesen Einstellungen gedruckt</param>
    public async Task Print(string objectName, string printDesignGuid,
        bool bLabel, 
        List<UniqueFieldValues> listUniqueFieldValues = null, 
        cOrderBy orderBy = null, 
        IEnumerable<Tuple<string, string>> dashBoardVariables = null, 
        cFields additionalFields = null, 
        Dictionary<string, object> additionalVariables = null,           
        PrinterSettings printerSettings = null,
        PageSettings pageSettings = null, bool showPrinterDialog = false, bool bFirst = false)
    {
        try
        {
            waitingDialog = new WaitingDialog();
            waitingDialog.Show();

            // The resolved design file path is used both for the existence check and as the
            // project passed to Print.
            string bookMarkName = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);

            string objectDescription = serverConnector.GetDatabaseObjectCaptionSingular(objectName);

            cFilter filter = new cFilter();
            // Only the first entry of each UniqueFieldValues adds a comparison. With a null or
            // empty list the filter has no comparisons.
            if (listUniqueFieldValues?.Count > 0)
                foreach (UniqueFieldValues uniqueFieldValues in listUniqueFieldValues)
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, uniqueFieldValues[0].FieldName, eFieldComparison.Equal, uniqueFieldValues[0].Value));

            string tempPath = ClientMethods.GetVelrinexTempDirectory();

            DataTableProvider dataTableProvider = new DataTableProvider(objectName, serverConnector, ListLabel2, filter, ListLabelStoredDesigns.StoredDesigns.Item(printDesignGuid), false, orderBy, dashBoardVariables)
            {
                ForLable = bLabel
            };
            // Init is awaited before SetDataBinding, so the provider is initialised when
            // ListLabel2 is bound to it.
            await dataTableProvider.Init();

            EventListLabelGetAdditionalFields additionalFieldsEvent = new EventListLabelGetAdditionalFields(objectName, true, true, additionalFields);
            // The event is raised before additionalFields is read below, so the loop sees the
            // collection after the plugin handlers have run.
            await serverConnector.DoPluginEvent(this, additionalFieldsEvent, "");

            if (additionalVariables != null)
                foreach (KeyValuePair<string, object> keyValuePair in additionalVariables)
                    ListLabel2.Variables.Add($"Info_{keyValuePair.Key}", keyValuePair.Value);

            if (additionalFields != null)
                foreach (KeyValuePair<string, cField> field in additionalFields)
                    AddFieldVariable(field);

            ListLabel2.SetDataBinding(dataTableProvider, objectName);

            // This is checked before any printer file is written below, so it tells whether the
            // project already existed.
            bool projectExists = System.IO.File.Exists(bookMarkName);
            bool noPrinterSettings = false;
            if (printerSettings == null)
            {
                noPrinterSettings = true;
                // If the project exists and no settings were passed in, its printer file is left
                // unchanged.
                if (!projectExists)
                {
                    printerSettings = new PrinterSettings();
                    ListLabel2.Core.LlSetPrinterInPrinterFile(bLabel ? LlProject.Label : LlProject.List, bookMarkName, printerSettings, pageSettings);
                }
            }
            else
            {
                ListLabel2.Core.LlSetPrinterInPrinterFile(bLabel ? LlProject.Label : LlProject.List, bookMarkName, printerSettings, pageSettings);
            }

            ListLabel2.Core.LlSetOption((LlOption)58, 0);
            ListLabel2.Core.LlSetOption((LlOption)107, 0);

            if (showPrinterDialog)
            {
                // The argument after the description is true only when bFirst is set and the
                // caller passed no printer settings. The other branch always passes false.
                ListLabel2.Print(bLabel ? LlProject.Label : LlProject.List, bookMarkName, false, LlPrintMode.Normal, LlBoxType.EmptyWait, objectDescription, bFirst && noPrinterSettings, tempPath);
            }
            else
            {
                ListLabel2.Print(bLabel ? LlProject.Label : LlProject.List, bookMarkName, false, LlPrintMode.Normal, LlBoxType.EmptyWait, objectDescription, false, tempPath);
            }
        }
        catch (Exception e)
        {
            this.LogError(e);
            // A user abort is logged but shows no message.
            if (e is not LL_User_Aborted_Exception)
            {
                string message = string.Concat(Program.Localized("Printing failed: "), e.Message);
                ClientMethods.ShowException(this, e, message, false, LogLevel.Error);
            }
        }
        finally 
        {
            // This runs after success and after failure. The null check covers a field that was
            // never assigned.
            waitingDialog?.Close();
        }
    }
}
