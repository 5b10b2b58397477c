/*
 * Turns a selection of records into printed, previewed, exported or mailed output, with Print
 * choosing the path by its print type after loading the object's print design.
 * ShowPrintDocumentNativeAsync loads that design and writes its content to the design file name.
 * Preview and direct printing store the request in LastPrintJob. The PDF path re-exports that
 * stored job to a file the user picks, so a PDF export does nothing while it is unset. Mail output
 * exports to a temporary PDF or TIFF file and hands it to an in-app mail view or the external mail
 * client. Direct printing raises a plugin BeforePrint event, then reports the records through
 * SetPrinted and refreshes the active grid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    /// <summary>
    ///     Zentrale Drucksteuerungsklasse. Hier kann der zu druckende Datensatz hinzugefügt und gedruckt werden.
    /// </summary>
    public partial class DesktopPrintManager
    {
        /// <summary>
        /// Callers cannot await this async void method: it returns to them at its first incomplete
        /// await, and its exceptions do not reach them. The list must not be null, and the first
        /// field of each entry is read as the record's key on every path.
        /// </summary>
        public async void Print(string objectName,
                                string guid,
                                List<UniqueFieldValues> listUniqueFieldValues,
                                bool showPrintDialog,
                                bool encryptFile,
                                bool bLabel = false, 
                                PrintType printType = PrintType.Preview)
        {
            this.LogInfo("", null, "");
            // The indicator lives for the whole run, awaits included, and is disposed on every
            // exit, including the early returns of the PDF path and thrown exceptions.
            using (var loadingIndicator = new VelrinexGrid.TabLoadingIndicator(this._parent))
            {
                // With an empty selection only the message is shown; no design is loaded and
                // LastPrintJob keeps its old value.
                if (listUniqueFieldValues.Count == 0)
                {
                    Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(Properties.Resources.NoRecordsSelected, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }
                else
                {
                    // The mail, preview and direct-print paths share this one label, which the
                    // finally block disposes. The PDF path uses a label of its own.
                    var printLabel = new VelrinexListLabel(this.Connector);
                    try
                    {
                        // The design file name depends on the object, the guid and the label flag.
                        // ShowPrintDocumentNativeAsync writes the loaded design's content to that
                        // path.
                        var designName = VelrinexListLabel.GetDefaultDesignFileName(objectName, guid, bLabel);
                        IObjectDesignSetting designSetting = await this.ShowPrintDocumentNativeAsync(guid, objectName, designName);
                        // The design setting is loaded before the branch split because the direct
                        // print path reads NewPrintJobAfterEveryRecord from it, and every path hands
                        // settingPairs on to the label.
                        List<Tuple<string, string>> settingPairs = await this.GetDashboardVariables(designSetting);

                        if (printType == PrintType.EMail || printType == PrintType.EMailTIFF)
                        {
                            var baseObjectName = this.Connector.GetDatabaseObjectBaseName(objectName);
                            // rowIndex is the inclusive upper bound of the mail loop below.
                            // Depending on the object's base name and name it either stays 0, so
                            // only the first record gets a mail, or becomes Count - 1. For
                            // example, with three records selected the loop then runs for rows 0,
                            // 1 and 2.
                            int rowIndex = 0;
                            if (baseObjectName != "")
                            {
                                if (string.Equals(objectName, "", StringComparison.OrdinalIgnoreCase))
                                    rowIndex = listUniqueFieldValues.Count - 1;
                            }
                            else
                                rowIndex = listUniqueFieldValues.Count - 1;

                            for (int rowCount = 0; rowCount <= rowIndex; rowCount++)
                            {
                                // A fresh EMail is created for each record, so an address found
                                // for one record is not carried over to the next. The field is
                                // also what the mail view is started with.
                                this.EMail = new EMail();
                                // The last used guid is passed on when one is set; otherwise the
                                // lookup runs without it.
                                if (this.lastGuid != string.Empty)
                                    await this.EMail.SetMailAdress(this.Connector, objectName, listUniqueFieldValues[rowCount][0].Value.ToString(), this.lastGuid);
                                else
                                    await this.EMail.SetMailAdress(this.Connector, objectName, listUniqueFieldValues[rowCount][0].Value.ToString(), "");

                                // If the record lookup left no address, the two-argument overload
                                // of SetMailAdress is used instead.
                                if (string.IsNullOrEmpty(this.EMail.MailAdress))
                                    this.EMail.SetMailAdress(this.Connector, string.Empty);

                                // These wrap only the current record's key. The singular-caption
                                // exports below use currentFieldValues, so that they cover this
                                // one record instead of the whole selection.
                                var guidList = new List<string> { listUniqueFieldValues[rowCount][0].Value.ToString() };
                                var uniqueFieldValue = new UniqueFieldValue { FieldName = "", Value = listUniqueFieldValues[rowCount][0].Value.ToString() };
                                var uniqueFieldValues = new UniqueFieldValues { uniqueFieldValue };
                                var currentFieldValues = new List<UniqueFieldValues> { uniqueFieldValues };
                                string targetPath = string.Empty;
                                // A new GUID in the temp file name keeps the files of several
                                // mails in one run apart, so one record's attachment cannot
                                // overwrite another's.
                                string fileKey = Guid.NewGuid().ToString();
                                bool printed = false;

                                // Each case exports either this record alone under the singular
                                // caption or the whole selection under the plural caption. In the
                                // second case every mail in the loop carries the full selection.
                                switch (printType)
                                {
                                    case PrintType.EMail:
                                        if (string.Equals(this.Connector.GetDatabaseObjectBaseName(objectName), "", StringComparison.OrdinalIgnoreCase)
                                            || string.Equals(objectName, "", StringComparison.OrdinalIgnoreCase))
                                        {
                                            targetPath = Velrinex.Client.Windows.Basics.ClientMethods.GetVelrinexTempFileName(this.Connector.GetDatabaseObjectCaptionSingular(objectName) + "", fileKey, true);
                                            printed = await printLabel.ExportPDF(objectName, guid, currentFieldValues, null, encryptFile, false, targetPath, bLabel, settingPairs);
                                        }
                                        else
                                        {
                                            targetPath = Velrinex.Client.Windows.Basics.ClientMethods.GetVelrinexTempFileName(this.Connector.GetDatabaseObjectCaptionPlural(objectName) + "", fileKey, true);
                                            printed = await printLabel.ExportPDF(objectName, guid, listUniqueFieldValues, null, encryptFile, false, targetPath, bLabel, settingPairs);
                                        }
                                        break;
                                    case PrintType.EMailTIFF:
                                        if (string.Equals(this.Connector.GetDatabaseObjectBaseName(objectName), "", StringComparison.OrdinalIgnoreCase)
                                            || string.Equals(objectName, "", StringComparison.OrdinalIgnoreCase))
                                        {
                                            targetPath = Velrinex.Client.Windows.Basics.ClientMethods.GetVelrinexTempFileName(this.Connector.GetDatabaseObjectCaptionSingular(objectName) + "", fileKey, true);
                                            // The TIFF export takes no encryption argument, so
                                            // encryptFile has no effect on TIFF mails.
                                            printed = await printLabel.ExportTIFF(objectName, guid, currentFieldValues, null, false, targetPath, bLabel, settingPairs);
                                        }
                                        else
                                        {
                                            targetPath = Velrinex.Client.Windows.Basics.ClientMethods.GetVelrinexTempFileName(this.Connector.GetDatabaseObjectCaptionPlural(objectName) + "", fileKey, true);
                                            printed = await printLabel.ExportTIFF(objectName, guid, listUniqueFieldValues, null, false, targetPath, bLabel, settingPairs);
                                        }
                                        break;
                                }

                                // A failed export skips this record without a mail, and the loop
                                // goes on with the next row.
                                if (!printed)
                                    continue;

                                // baseName is the singular caption, a space and the record key,
                                // for example "Order 42". It names the attachment and is also
                                // passed where a path or subject is expected.
                                string baseName = await this.GetDocumentName(objectName, listUniqueFieldValues[rowCount][0].Value.ToString());
                                string xpsPath = baseName;
                                // A throwaway EMail instance is used only to ask whether mail can
                                // be sent from inside the application.
                                if (new EMail().IsInternalEmailSendingPossible(this.Connector))
                                {
                                    // The mail view is stored in a field, so each record's mail
                                    // replaces the view stored for the previous one.
                                    this.emailView = await this.GetExistingEMail(new VelrinexEMail(true), Properties.Resources.NewMailTitle);
                                    this.emailView.Start(this._parent, objectName, guidList, this.Connector, this.EMail);
                                    // While a print is pending, the pending XPS file and the last
                                    // object name take the place of this record's name as the
                                    // view's attachment.
                                    if (this.isPrintPending)
                                    {
                                        this.emailView.AttachmentPath = this.pendingXpsPath;
                                        this.emailView.AttachmentName = this.lastObjectName;
                                    }
                                    else
                                        this.emailView.AttachmentPath = xpsPath;

                                    this.emailView.OnCloseDeleteFilename = targetPath;
                                    // Both branches attach the exported file under the same name,
                                    // so the print type does not change this call.
                                    if (printType == PrintType.EMail)
                                        this.emailView.AttachFile(targetPath, baseName + "");
                                    else
                                        this.emailView.AttachFile(targetPath, baseName + "");

                                    this.emailView.Focus();
                                }
                                else
                                {
                                    // The external client gets a copy next to the temp file, named
                                    // baseName plus the export's extension. For example,
                                    // C:\Temp\x.pdf and "Order 42" give C:\Temp\Order 42.pdf. The
                                    // copy overwrites an existing file of that name and is skipped
                                    // when both paths are already the same.
                                    string directory = Path.GetDirectoryName(targetPath);
                                    string extension = Path.GetExtension(targetPath);
                                    string mailFile = Path.Combine(directory, baseName + extension);
                                    if (targetPath != mailFile)
                                        File.Copy(targetPath, mailFile, true);

                                    var attachments = new List<string> { mailFile };
                                    EMail.SendMailWithEmailClient(xpsPath, string.Empty, this.EMail.MailAdress, attachments, false, true);
                                }
                            }
                        }
                        else if (printType == PrintType.PDF)
                        {
                            // The PDF path re-exports the stored job rather than the arguments
                            // passed in, so it returns silently if no earlier preview or print set
                            // one.
                            if (this.LastPrintJob == null)
                                return;

                            // The default file name is the stored object's plural caption. The
                            // single-record case below may replace it.
                            var saveDialog = new SaveFileDialog
                                                 {
                                                     Title = Properties.Resources.ExportPdfTitle,
                                                     FileName = this.Connector.GetDatabaseObjectCaptionPlural(this.LastPrintJob.ObjectName) + ""
                                                 };

                            // When the stored job holds exactly one record of a matching object,
                            // that record is loaded so its fields can form a more specific file
                            // name.
                            if (string.Equals(this.Connector.GetDatabaseObjectBaseName(this.LastPrintJob.ObjectName), "", StringComparison.OrdinalIgnoreCase)
                                && this.LastPrintJob.UniqueFieldValues.Count == 1)
                            {
                                // The data table is opened with an equality filter on the stored
                                // record's key, so at most the matching rows are read.
                                var fieldNames = new cFieldNames { "", "" };
                                var dataTable = new ServerConnectorDataTable(this.Connector, this.LastPrintJob.ObjectName, fieldNames);
                                var filter = new cFilter();
                                filter.Comparisons.Add(new cFilterComparison("", eFieldComparison.Equal, this.LastPrintJob.UniqueFieldValues[0][0].Value.ToString()));
                                await dataTable.Open(filter, null);
                                // If the record is not found, the plural-caption default name
                                // stays.
                                if (dataTable.Table.Rows.Count > 0)
                                {
                                    // The name joins the singular caption of the objectName
                                    // argument, a record field, a resource text and a date field.
                                    // The date is formatted with ToShortDateString, so its form
                                    // follows the current culture before the replacement.
                                    saveDialog.FileName = string.Concat(new string[]
                                                                            {
                                                                                this.Connector.GetDatabaseObjectCaptionSingular(objectName),
                                                                                "",
                                                                                dataTable.Item("").ToString(),
                                                                                "",
                                                                                Properties.Resources.PdfFileNamePart,
                                                                                "",
                                                                                Convert.ToDateTime(dataTable.Item("")).ToShortDateString().Replace("", "")
                                                                            });
                                }
                            }

                            saveDialog.DefaultExt = "";
                            saveDialog.Filter = Properties.Resources.PdfFileFilter;
                            // ShowDialog returns a nullable bool, and only an explicit true goes
                            // on; cancelling or closing the dialog ends the method without
                            // exporting.
                            if (saveDialog.ShowDialog() != true)
                                return;

                            // Export errors here are logged and shown to the user, not rethrown.
                            // The shared label is still disposed by the outer finally.
                            try
                            {
                                string fileName = saveDialog.FileName;
                                if (fileName.Length == 0)
                                    return;

                                var previewLabel = new VelrinexListLabel(this.Connector);
                                // A stored report is exported from its own data table and
                                // additional fields. Otherwise the stored records are exported
                                // with their saved order and encryption flag.
                                if (this.LastPrintJob.Report != null)
                                    await previewLabel.ExportPDFBI(this.LastPrintJob.ObjectName, this.LastPrintJob.Guid, this.LastPrintJob.Report.GetDataTable(), true, this.LastPrintJob.EncryptFile, false, this.LastPrintJob.Report.GetAdditionalFields(), fileName, settingPairs);
                                else
                                    await previewLabel.ExportPDF(this.LastPrintJob.ObjectName, this.LastPrintJob.Guid, this.LastPrintJob.UniqueFieldValues, this.LastPrintJob.OrderBy, this.LastPrintJob.EncryptFile, true, fileName, false, settingPairs);

                                previewLabel.Dispose();
                            }
                            catch (Exception ex)
                            {
                                this.LogError(ex, "");
                                Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(string.Format(Properties.Resources.ExportPdfFailed, ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                            }
                        }
                        else if (printType == PrintType.Preview)
                        {
                            // The preview records the request so that a later PDF export repeats
                            // it. The grid's sort order is kept only when the active grid shows
                            // the same object that is printed.
                            this.LastPrintJob = new DesktopPrintJob { ObjectName = objectName, Guid = guid, UniqueFieldValues = listUniqueFieldValues, OrderBy = this.ActiveGrid != null && string.Equals(objectName, this.ActiveGrid.ObjectName, StringComparison.OrdinalIgnoreCase) ? this.ActiveGrid.GetActiveGridOrderBy() : null, EncryptFile = encryptFile, Report = this.ActiveBI };
                            string previewFile;
                            if (this.ActiveGrid != null)
                            {
                                // Report grids preview from their own data table. Other grids pass
                                // the selection together with the grid's sort order.
                                if (this.ActiveGrid.GridType == GridType.Report)
                                {
                                    // A report grid exports its own connector data table, not
                                    // listUniqueFieldValues, with no order and an empty dictionary
                                    // of extra values.
                                    previewFile = await printLabel.ExportXPSBI(objectName, guid, this.ActiveGrid.ConnectorDataTable, true, false, bLabel, null, new Dictionary<string, object>(), settingPairs);
                                }
                                else
                                {
                                    cOrderBy orderBy = string.Equals(objectName, this.ActiveGrid.ObjectName, StringComparison.OrdinalIgnoreCase)
                                                           ? this.ActiveGrid.GetActiveGridOrderBy()
                                                           : null;
                                    previewFile = await printLabel.ExportXPS(objectName, guid, listUniqueFieldValues, orderBy, true, bLabel, settingPairs);
                                }
                            }
                            else
                                previewFile = await printLabel.ExportXPS(objectName, guid, listUniqueFieldValues, null, true, bLabel, settingPairs);

                            // An empty returned path means the export produced nothing, and then
                            // no viewer is opened.
                            if (previewFile != string.Empty)
                            {
                                // The viewer is handed the keys of the previewed records.
                                var selectedGuids = listUniqueFieldValues.Select(x => x[0].Value.ToString()).ToList();
                                // The viewer gets no sort order when there is no active grid or a
                                // detail view is open in the parent.
                                cOrderBy viewerOrderBy = (this.ActiveGrid == null || this._parent.ActiveDetailViewEx != null)
                                                             ? null
                                                             : this.ActiveGrid.GetActiveGridOrderBy();
                                await this.PrintAsync(objectName, previewFile, guid, selectedGuids, listUniqueFieldValues, viewerOrderBy);
                            }
                        }
                        else
                        {
                            // Direct printing also records the request, so a later PDF export
                            // repeats this selection.
                            this.LastPrintJob = new DesktopPrintJob { ObjectName = objectName, Guid = guid, UniqueFieldValues = listUniqueFieldValues, OrderBy = this.ActiveGrid != null && string.Equals(objectName, this.ActiveGrid.ObjectName, StringComparison.OrdinalIgnoreCase) ? this.ActiveGrid.GetActiveGridOrderBy() : null, EncryptFile = encryptFile, Report = this.ActiveBI };
                            // Only a grid that shows the printed object supplies a sort order.
                            // Otherwise the selection prints unsorted.
                            if (this.ActiveGrid != null && string.Equals(this.ActiveGrid.ObjectName, objectName, StringComparison.OrdinalIgnoreCase))
                            {
                                // With NewPrintJobAfterEveryRecord set, each record is printed as its own
                                // job in selection order. Only the first job passes true for the
                                // flag given as the fifth argument. OnPrinted runs after each
                                // record.
                                if (designSetting.NewPrintJobAfterEveryRecord)
                                {
                                    var grid = this.ActiveGrid;
                                    // A single BeforePrint event covers the whole selection. If a
                                    // plugin handles it, no record is printed and OnPrinted is not
                                    // raised on this path.
                                    var beforePrint = new VelrinexDesktop.EventBeforePrint(this._parent, objectName, guid, listUniqueFieldValues, grid.GetActiveGridOrderBy(), true, bLabel, showPrintDialog);
                                    await this.Connector.DoPluginEvent(this, beforePrint, "");
                                    if (!beforePrint.Handled)
                                    {
                                        bool firstRecord = true;
                                        // Each record is wrapped in a one-element list. For
                                        // example, three selected records give three Print calls,
                                        // the first with true and the next two with false, and
                                        // three OnPrinted events, one after each call.
                                        foreach (var currentRows in listUniqueFieldValues.Select(x => new List<UniqueFieldValues> { x }))
                                        {
                                            cOrderBy orderBy = string.Equals(objectName, grid.ObjectName, StringComparison.OrdinalIgnoreCase)
                                                                   ? grid.GetActiveGridOrderBy()
                                                                   : null;
                                            await printLabel.Print(objectName, guid, currentRows, orderBy, firstRecord, bLabel, showPrintDialog, null, null, null, settingPairs);
                                            await this.SetPrinted(objectName, currentRows);
                                            firstRecord = false;
                                        }
                                    }
                                }
                                else
                                {
                                    if (string.Equals(objectName, this.ActiveGrid.ObjectName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        var beforePrint = new VelrinexDesktop.EventBeforePrint(this._parent, objectName, guid, listUniqueFieldValues, this.ActiveGrid.GetActiveGridOrderBy(), true, bLabel, showPrintDialog);
                                        await this.Connector.DoPluginEvent(this, beforePrint, "");
                                        if (!beforePrint.Handled)
                                            await printLabel.Print(objectName, guid, listUniqueFieldValues, this.ActiveGrid.GetActiveGridOrderBy(), true, bLabel, showPrintDialog, null, null, null, settingPairs);
                                    }
                                    else
                                    {
                                        var beforePrint = new VelrinexDesktop.EventBeforePrint(this._parent, objectName, guid, listUniqueFieldValues, null, true, bLabel, showPrintDialog);
                                        await this.Connector.DoPluginEvent(this, beforePrint, "");
                                        if (!beforePrint.Handled)
                                            await printLabel.Print(objectName, guid, listUniqueFieldValues, null, true, bLabel, showPrintDialog, null, null, null, settingPairs);
                                    }

                                    // On this path OnPrinted is raised for the whole selection
                                    // once, whether or not a plugin handled BeforePrint. The same
                                    // holds for the branch below.
                                    await this.SetPrinted(objectName, listUniqueFieldValues);
                                }
                            }
                            else
                            {
                                var beforePrint = new VelrinexDesktop.EventBeforePrint(this._parent, objectName, guid, listUniqueFieldValues, null, true, bLabel, showPrintDialog);
                                await this.Connector.DoPluginEvent(this, beforePrint, "");
                                if (!beforePrint.Handled)
                                    await printLabel.Print(objectName, guid, listUniqueFieldValues, null, true, bLabel, showPrintDialog, null, null, null, settingPairs);

                                await this.SetPrinted(objectName, listUniqueFieldValues);
                            }

                            // After direct printing the active grid is reloaded, so any changes
                            // the OnPrinted plugins made show in the list.
                            if (this.ActiveGrid != null)
                                await this.ActiveGrid.RefreshAsync(true);
                        }
                    }
                    finally
                    {
                        // Disposing here covers every exit of the try block, including early
                        // returns and exceptions from loading the design.
                        printLabel.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// The name a record's printed document goes by when it is mailed (the attachment's name and
        /// the mail's subject): the object's singular caption followed by the record's key.
        /// </summary>
        private Task<string> GetDocumentName(string objectName, string recordGuid)
        {
            // The name is built synchronously and wrapped in a completed task, so callers await it
            // like the other lookups.
            return Task.FromResult(this.Connector.GetDatabaseObjectCaptionSingular(objectName) + " " + recordGuid);
        }

        /// <summary>
        /// OnPrinted: tells the plugins which records of the object were printed; Print refreshes
        /// the list afterwards so that what they changed becomes visible.
        /// </summary>
        public async Task SetPrinted(string objectName, List<UniqueFieldValues> listUniqueFieldValues)
        {
            // The plugins receive one tuple holding the object name and the full list of printed
            // records.
            await this.Connector.DoPluginEvent(this, Tuple.Create(objectName, listUniqueFieldValues), "OnPrinted");
        }

        /// <summary>
        /// Loads the print design for a guid or for the object itself and writes its content to
        /// filename, then returns the design. Print reads the returned design for its settings.
        /// </summary>
        public async Task<IObjectDesignSetting> ShowPrintDocumentNativeAsync(string guid, string objectName, string filename)
        {
            IObjectDesignSetting result = null;

            try
            {
                // The tab's loading display covers the whole load and write. The finally block
                // collapses it even if loading or writing throws.
                _parent.ShowLoadingInTab();

                // An empty guid means no stored design is chosen, so the object's own design
                // setting is loaded instead.
                if (guid.Length == 0)
                {
                    result = await Connector.GetDatabaseObjectDesignSetting(objectName, true, true, DatabaseNames.Designs);
                }
                else
                {
                    result = await GetPrintDesignAsync(guid, false, Connector, filename);
                }

                // WriteAllTextAsync replaces any existing file at filename with the design
                // content, written as UTF-8.
                await File.WriteAllTextAsync(filename, result.Value, Encoding.UTF8);
            }
            finally
            {
                _parent.CollapseLoadingInTab();
            }

            return result;
        }
    }
}
