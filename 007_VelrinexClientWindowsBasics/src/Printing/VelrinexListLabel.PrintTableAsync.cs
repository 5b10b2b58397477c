/*
 * Prints a table or a label through the report engine held in ListLabel2, with a waiting dialog
 * shown while it runs. The method finds the stored design file and the object's caption, then
 * wraps the table in a DataTableProvider. It registers report variables in two passes: first from
 * fields that a plugin event fills into a fresh cFields, then from the caller's additionalFields.
 * After the provider is bound under objectName, it applies the printer settings to the design file
 * and starts printing. Errors are logged and, unless the user aborted, shown with a localized
 * message; the dialog is closed whatever the outcome.
 */
using global::Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using global::Velrinex.DataBinding;
using Velrinex.Database;
using Velrinex.Types;
using evrilix.Reporting;
using LoadingControl;
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Threading.Tasks;
using global::Velrinex.Client.Windows.Wpf.Localization;

namespace Velrinex.Client.Windows.Basics.Printing {

  public partial class VelrinexListLabel : IDisposable {

    /// <summary>
    /// bLabel picks the label project over the list project for both the printer setup and the
    /// print call; a null printerSettings is replaced by a default instance.
    /// </summary>
    private async Task PrintAsync(string objectName, string printDesignGuid, object? table, cFields? additionalFields = null, IEnumerable<Tuple<string, string>>? dashBoardVariables = null, bool bLabel = false, bool showPrinterDialog = false, PrinterSettings? printerSettings = null, PageSettings? pageSettings = null) {
      try {
        // The dialog is created before the slow lookups so the user sees progress at once; the
        // finally block closes it.
        waitingDialog = new WaitingDialog();
        waitingDialog.Show();

        string pathDataFile = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, bLabel);
        string printTitle = serverConnector.GetDatabaseObjectCaptionSingular(objectName);
        string tempPath = ClientMethods.GetVelrinexTempDirectory();

        // The table is cast to IServerConnectorDataTable, so an object of another type throws here
        // and ends in the catch block. The design is looked up by printDesignGuid.
        DataTableProvider DataProvider = new DataTableProvider(objectName, serverConnector, ListLabel2, (IServerConnectorDataTable)table, ListLabelStoredDesigns.StoredDesigns.Item(printDesignGuid), false, null, dashBoardVariables) {
          ForLable = bLabel,
        };

        cFields CachedFields = new cFields();
        EventListLabelGetAdditionalFields eventListLabelGetAdditionalFields = new EventListLabelGetAdditionalFields(objectName, true, true, CachedFields);
        // The plugin event is awaited so that every field it adds to CachedFields exists before
        // the loop below registers them.
        await serverConnector.DoPluginEvent(this, eventListLabelGetAdditionalFields, "GetAdditionalFields");

        foreach (KeyValuePair<string, cField> field in CachedFields) {
          // The field type picks which typed value is registered. Types in the empty case group
          // are skipped and never become variables.
          switch (field.Value.Type) {
            case eFieldType.Boolean:
              ListLabel2.Variables.Add(field.Key, field.Value.ValueBool);
              break;
            case eFieldType.Integer:
            case eFieldType.Long:
              ListLabel2.Variables.Add(field.Key, field.Value.ValueInt);
              break;
            case eFieldType.Double:
              ListLabel2.Variables.Add(field.Key, field.Value.ValueDouble);
              break;
            case eFieldType.Blob:
            case eFieldType.Image:
            case eFieldType.GUID:
            case eFieldType.Date:
            case eFieldType.DateTime:
            case eFieldType.Time:
            case eFieldType.SmallInt:
              break;
            default:
              if (field.Value == null) {
                ListLabel2.Variables.Add(field.Key, string.Empty);
              } else {
                ListLabel2.Variables.Add(field.Key, field.Value.Value);
              }
              break;
          }
        }

        // Fields that have a value go through AddFieldVariable. Fields without one get a
        // placeholder under both the bare key and the key prefixed with objectName, so "Total" on
        // "Order" yields "Total" and "Order.Total".
        if (additionalFields != null && additionalFields.Count > 0) {
          foreach (KeyValuePair<string, cField> field in additionalFields) {
            if (field.Value.Value != null) {
              AddFieldVariable(field);
              continue;
            }
            switch (field.Value.Type) {
              case eFieldType.Boolean:
                // A Boolean gets false under the bare key but 0 under the prefixed key.
                ListLabel2.Variables.Add(field.Key, false);
                ListLabel2.Variables.Add(objectName + "." + field.Key, 0);
                break;
              case eFieldType.Integer:
              case eFieldType.Long:
              case eFieldType.Double:
                ListLabel2.Variables.Add(field.Key, 0);
                ListLabel2.Variables.Add(objectName + "." + field.Key, 0);
                break;
              default:
                // STRING
                ListLabel2.Variables.Add(field.Key, string.Empty);
                ListLabel2.Variables.Add(objectName + "." + field.Key, string.Empty);
                break;
            }
          }
        }

        // Binding comes after every variable has been declared.
        ListLabel2.SetDataBinding(DataProvider, objectName);

        if (printerSettings == null) printerSettings = new PrinterSettings();

        // The printer and page settings are stored in the design file, and the print call below
        // reads the printer from there.
        ListLabel2.Core.LlSetPrinterInPrinterFile(bLabel ? LlProject.Label : LlProject.List, pathDataFile, printerSettings, pageSettings);
        ListLabel2.Core.LlSetOption(LlOption.NoPrintJobSupervision, 0);
        ListLabel2.Core.LlSetOption(LlOption.NoFileVersionUpgradeWarning, 0);

        ListLabel2.Print(bLabel ? LlProject.Label : LlProject.List, pathDataFile, false, LlPrintMode.Normal, LlBoxType.EmptyWait, printTitle, showPrinterDialog, tempPath);
      } catch (Exception ex) {
        this.LogError(ex, nameof(PrintAsync));
        // A user cancellation is logged but not shown to the user.
        if (ex is not LL_User_Aborted_Exception) {
          string message = Program.Localized("Printing failed: ") + ex.Message;
          ClientMethods.ShowException(this, ex, message, false, global::Common.Logging.LogLevel.Error, nameof(PrintAsync));
        }
      } finally {
        // The null-conditional call covers the case where no dialog was ever assigned.
        waitingDialog?.Close();
      }
    }
  }
}
