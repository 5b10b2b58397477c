/*
 * Prints or exports the active table in one of several ways chosen by printType. Every path first
 * resolves the output name, lets the user pick a design through the native print dialog, and turns
 * that choice into dashboard field pairs for the export calls. E-mail types export a PDF or TIFF
 * to a temp file and hand it to an external mail client or to an internal e-mail view. The PDF
 * type re-exports LastPrintJob to a file the user picks, Preview builds a preview file and opens
 * the viewer, and any other type prints directly.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Client.Windows.Controls.Properties;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Mail;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        public async Task Print(ITable table, Guid guid, bool bLabel, PrintType printType, bool encryptFile = false)
        {
            // The using block disposes this list label when Print ends; the e-mail, preview and
            // print paths use it, while the PDF path creates its own.
            using (VelrinexListLabel listLabel = new VelrinexListLabel(Connector))
            {
                // The active grid's data source name is used when a grid is active and returns a
                // name; otherwise the application's table name is used.
                string outputName = ActiveGrid?.GetDataSourceName() ?? application.TableName;

                string designKey = GetDesignKey(outputName, guid, bLabel);

                // This must be awaited before GetDashboardVariables, because the field pairs are
                // read from the design setting chosen here.
                IObjectDesignSetting objectDesignSetting = await ShowPrintDocumentNativeAsync(guid.ToString(), outputName, designKey);

                // These field pairs go to every export and print call below except ExportXPS.
                List<Tuple<string, string>> fieldPairs = await GetDashboardVariables(objectDesignSetting);

                if (printType == PrintType.EMail || printType == PrintType.EMailTIFF)
                {
                    // EMail is replaced before the export; its FirstName, LastName and MailAdress
                    // later supply the subject and the recipient.
                    EMail = new EMail();

                    CurrentUser.WriteStatus(Connector, string.Empty);

                    VelrinexBI bi = null;

                    if (ActiveBI != null)
                    {
                        bi = ActiveBI;
                    }

                    string outputPath = string.Empty;

                    // created stays false unless an export reports success, so a plain E-mail
                    // request with no active BI view exports nothing and returns at the check
                    // below.
                    bool created = false;

                    switch (printType)
                    {
                        case PrintType.EMail:
                            outputPath = Velrinex.Client.Windows.Basics.ClientMethods.GetVelrinexTempFileName(string.Concat(Connector.GetDatabaseObjectCaptionPlural(outputName), NameLookup.GetString(17952)));

                            if (bi != null)
                            {
                                // The BI view's current row is passed to the PDF export together
                                // with the table and the field pairs.
                                created = await listLabel.ExportPdf(outputName, guid, table, false, encryptFile, bLabel, bi.CurrentRow, outputPath, fieldPairs);
                            }
                            break;
                        case PrintType.EMailTIFF:
                            outputPath = Velrinex.Client.Windows.Basics.ClientMethods.GetVelrinexTempFileName(string.Concat(Connector.GetDatabaseObjectCaptionPlural(outputName), NameLookup.GetString(231824)));

                            // Each field name in application.FieldNames becomes one
                            // UniqueFieldValues holding a single UniqueFieldValue for that name;
                            // two field names give a list of two entries.
                            List<UniqueFieldValues> uniqueFieldValues = application.FieldNames.Select(fieldName => new UniqueFieldValue(fieldName)).Select(fieldValue => new UniqueFieldValues(fieldValue)).ToList();

                            created = await listLabel.ExportTIFF(outputName, guid, uniqueFieldValues, null, false, outputPath, bLabel, fieldPairs);
                            break;
                    }

                    // A failed or skipped export ends the method without a message.
                    if (!created)
                    {
                        return;
                    }

                    // A separate EMail instance is used only for this check; when internal sending
                    // is not possible, the exported file is passed as the single attachment to the
                    // external mail client.
                    if (!new EMail().IsInternalEmailSendingPossible(Connector))
                    {
                        List<string> attachments = new List<string>() { outputPath };

                        // For this one object base name, the subject is formatted from the
                        // singular caption and the contact's first and last name; every other
                        // object uses the plural caption.
                        if (Connector.GetDatabaseObjectBaseName(outputName) == NameLookup.GetString(76604))
                        {
                            EMail.SendMailWithEmailClient(string.Format(Properties.Resources.MailSubjectFormat, Connector.GetDatabaseObjectCaptionSingular(outputName), EMail.FirstName, EMail.LastName), string.Empty, EMail.MailAdress, attachments, false, true);
                        }
                        else
                        {
                            EMail.SendMailWithEmailClient(Connector.GetDatabaseObjectCaptionPlural(outputName), string.Empty, EMail.MailAdress, attachments, false, true);
                        }
                    }
                    else
                    {
                        // Otherwise an internal e-mail view is fetched or created and started with
                        // the parent, the output name, the connector and the EMail set above.
                        emailView = await GetExistingEMail(new VelrinexEMail(true), Properties.Resources.NewMailTitle);

                        emailView.Start(_parent, outputName, null, Connector, EMail);

                        // While a print is pending, subject and body come from the stored
                        // printSubject and lastObjectName instead of being built from the object
                        // caption.
                        if (isPrintPending)
                        {
                            emailView.Subject = printSubject;
                            emailView.Body = lastObjectName;
                        }
                        else if (Connector.GetDatabaseObjectBaseName(outputName) == NameLookup.GetString(76604))
                        {
                            // The same special object base name as above gets a subject built from
                            // the singular caption, the contact names and lookup separators.
                            emailView.Subject = string.Concat(new string[] { Connector.GetDatabaseObjectCaptionSingular(outputName), NameLookup.GetString(5330), EMail.FirstName, NameLookup.GetString(5330), Properties.Resources.MailSubjectSeparator, NameLookup.GetString(231836), EMail.LastName });
                        }
                        else
                        {
                            emailView.Subject = Connector.GetDatabaseObjectCaptionPlural(outputName);
                        }

                        emailView.AttachmentPath = outputPath;

                        if (printType == PrintType.EMail)
                        {
                            // The display name for the attachment uses the same lookup suffix that
                            // named the temp file for this export type.
                            emailView.AttachFile(outputPath, string.Concat(emailView.TableCaption, NameLookup.GetString(17952)));
                        }
                        else
                        {
                            emailView.AttachFile(outputPath, string.Concat(emailView.TableCaption, NameLookup.GetString(231824)));
                        }

                        emailView.Focus();
                    }
                }
                else if (printType == PrintType.PDF)
                {
                    // The PDF path works only from LastPrintJob, not from the table, guid or
                    // outputName arguments, so it returns without a dialog when no request is set.
                    if (LastPrintJob == null)
                    {
                        return;
                    }

                    SaveFileDialog fileDialog = new SaveFileDialog();

                    fileDialog.Filter = Properties.Resources.PdfFileFilter;
                    // The default file name is the plural caption of the job's object plus a
                    // lookup suffix; it is kept unless the special case below finds a record.
                    fileDialog.FileName = string.Concat(Connector.GetDatabaseObjectCaptionPlural(LastPrintJob.ObjectName), NameLookup.GetString(17952));

                    // Only for the special object base name and a single unique field value set is
                    // the file name rebuilt from that record's data.
                    if (Connector.GetDatabaseObjectBaseName(LastPrintJob.ObjectName) == NameLookup.GetString(76604) && LastPrintJob.UniqueFieldValues.Count == 1)
                    {
                        cFieldNames ffn = new cFieldNames();

                        ffn.Add(NameLookup.GetString(77142));
                        ffn.Add(NameLookup.GetString(79864));

                        // Only two fields are loaded, and the filter matches the lookup field
                        // against the first value of the first set, compared as a string.
                        ServerConnectorDataTable tableCopy = new ServerConnectorDataTable(Connector, LastPrintJob.ObjectName, ffn);

                        cFilter filter = new cFilter();

                        filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17076), eFieldComparison.Equal, (object)LastPrintJob.UniqueFieldValues[0][0].Value.ToString()));

                        await tableCopy.Open(filter, null);

                        // If no row matches, the default file name stays in place.
                        if (tableCopy.Table.Rows.Count > 0)
                        {
                            DateTime date = Convert.ToDateTime(tableCopy.Item(NameLookup.GetString(79864)));

                            // The short date has one lookup substring replaced by another so the
                            // date can sit inside a file name.
                            string dateText = date.ToShortDateString().Replace(NameLookup.GetString(79724), NameLookup.GetString(5336));

                            string fileName = string.Format(Properties.Resources.MailSubjectFormat, Connector.GetDatabaseObjectCaptionSingular(outputName), tableCopy.Item(NameLookup.GetString(77142)).ToString(), dateText);

                            fileDialog.FileName = fileName;
                        }
                    }

                    fileDialog.DefaultExt = NameLookup.GetString(17952);
                    fileDialog.Title = Properties.Resources.SavePdfTitle;

                    // ShowDialog returns a nullable bool; both false and null count as a cancel.
                    bool? dialogResult = fileDialog.ShowDialog();

                    if (dialogResult != true)
                    {
                        return;
                    }

                    try
                    {
                        string filename = fileDialog.FileName;

                        // An empty file name also ends the method without exporting.
                        if (filename.Length <= 0)
                        {
                            return;
                        }

                        // A separate list label is created here because this export targets
                        // LastPrintJob rather than the outer instance.
                        VelrinexListLabel pdfLabel = new VelrinexListLabel(Connector);

                        // A job with a report is exported from the report's data table and
                        // additional fields; otherwise it is exported from its unique field values
                        // and sort order.
                        if (LastPrintJob.Report != null)
                        {
                            await pdfLabel.ExportPDFBI(LastPrintJob.ObjectName, LastPrintJob.Guid, LastPrintJob.Report.GetDataTable(), true, LastPrintJob.EncryptFile, false, LastPrintJob.Report.GetAdditionalFields(), filename, fieldPairs);
                        }
                        else
                        {
                            await pdfLabel.ExportPDF(LastPrintJob.ObjectName, LastPrintJob.Guid, LastPrintJob.UniqueFieldValues, LastPrintJob.OrderBy, LastPrintJob.EncryptFile, true, filename, false, fieldPairs);
                        }

                        // The label is disposed only after a successful export.
                        pdfLabel.Dispose();
                    }
                    catch (Exception exc)
                    {
                        // Export errors are logged and shown as an information message with the
                        // exception text; they are not rethrown.
                        this.LogError(exc, NameLookup.GetString(231844));

                        Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(string.Concat(Properties.Resources.PrintErrorMessage, exc.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }
                }
                else if (printType == PrintType.Preview)
                {
                    // orderBy stays null unless the plain XPS branch below sets it from the active
                    // grid.
                    cOrderBy orderBy = null;

                    VelrinexBI bi = null;

                    // Field names and selected values are captured before the branches, so the
                    // report branch's later change to application.TableName and Table does not
                    // affect what the viewer gets.
                    List<string> fieldNames = application.FieldNames;

                    List<UniqueFieldValues> uniqueValues = application.SelectedValues;

                    if (ActiveBI != null)
                    {
                        bi = ActiveBI;
                    }

                    string previewFile;

                    // A preview source is picked in priority order: the active BI view, then a
                    // report grid, then the plain table.
                    if (bi != null)
                    {
                        previewFile = await listLabel.CreatePreviewAsync(outputName, guid, table, true, encryptFile, bLabel, bi.CurrentRow, fieldPairs);
                    }
                    else if (ActiveGrid != null && ActiveGrid.GridType == GridType.Report)
                    {
                        previewFile = await listLabel.CreatePreviewAsync(ActiveGrid.ReportTableName, guid, ActiveGrid.ReportTable, true, encryptFile, bLabel, ActiveGrid.ReportTable.CurrentRow, fieldPairs);

                        // After a report preview, the application's table name and table are
                        // switched to the report's.
                        application.TableName = ActiveGrid.ReportTableName;
                        application.Table = ActiveGrid.ReportTable;
                    }
                    else
                    {
                        // ExportXPS runs synchronously and, unlike the other previews, gets no
                        // field pairs or encryption flag.
                        previewFile = listLabel.ExportXPS(outputName, guid, table, true, bLabel);

                        orderBy = ActiveGrid?.OrderBy;
                    }

                    // An empty preview file name means nothing was produced, so the viewer is not
                    // opened.
                    if (previewFile != string.Empty)
                    {
                        await ShowViewer(previewFile, outputName, guid, fieldNames, uniqueValues, orderBy);
                    }
                }
                else if (ActiveBI != null)
                {
                    // Any other print type prints directly, passing the active BI view's current
                    // row when one exists.
                    await listLabel.PrintAsync(outputName, guid, table, bLabel, true, null, null, ActiveBI.CurrentRow, fieldPairs);
                }
                else
                {
                    await listLabel.PrintAsync(outputName, guid, table, bLabel, true, null, null, null, fieldPairs);
                }
            }
        }
    }
}
