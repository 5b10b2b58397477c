/*
 * Lets a user mail the current print record as a PDF attachment, start a new mail message linked
 * to the record, open the print designer, preview an XPS rendering and gather dashboard arguments
 * from a design template. The mail overloads all lead into the five-argument SendDocumentAsEMail.
 * The shorter ones first load stored subject and body through cProcessEMailHelper.GetObjectEMail.
 * The final one fills the shared EMail field, shows a modal dialog, exports a PDF through
 * SavePrintOutAsPDF into a temporary folder and sends it. Each mail path copies the first selected
 * cPrintRecord at the start and afterwards rebinds both the print control and the selected
 * document source to new data sources wrapping that copy.
 */
using ActiproSoftware.Text;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.RichEdit;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Xps.Packaging;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        /// <summary>
        /// Loads stored mail texts for the current record and forwards to the four-argument
        /// overload with no recipient. Only when fromMouse is true and a stored mail exists are its
        /// subject and body passed on. Otherwise they are null, so the fields keep whatever
        /// GetEMailValues left or receive the fixed fallbacks.
        /// </summary>
        public async Task SendDocumentAsEMail(bool fromMouse)
        {
            string guid = RecordGuid;

            // Snapshot of the first selected record, taken before the mail flow rebinds data
            // sources. It is used at the end so both bindings point at the record that was
            // selected when mailing began. The casts throw if printControl is not a
            // PrintDesignerEditor or its data source is not a MyEntityDataSource.
            var copyRecord = ((cPrintRecord)((MyEntityDataSource)(printControl as PrintDesignerEditor).PrintObject.DataSource).FirstSelectedRecord).Copy();

            // Setting identifier passed to GetObjectEMail to choose the stored mail definition.
            // The two-argument overload passes the same value, while the TIFF variant and NewMail
            // use another.
            string guid_indicator_def_setting_guid = "cc9adb96-6520-428b-8e0d-044c2c22b30a";

            var eMail = await cProcessEMailHelper.GetObjectEMail(ObjectName, guid, guid_indicator_def_setting_guid);

            if (eMail.VelrinexEMail != null)
            {
                if (fromMouse)
                    await SendDocumentAsEMail(fromMouse, null, eMail.VelrinexEMail.Subject, eMail.VelrinexEMail.Body);
                else
                    await SendDocumentAsEMail(fromMouse, null);
            }
            else
                await SendDocumentAsEMail(fromMouse, null);

            (printControl as PrintDesignerEditor).PrintObject.DataSource = new MyEntityDataSource(copyRecord);

            // The designer and the selected document source each get their own new data source
            // instance, both wrapping the same copied record.
            _documentSourceDataSetControl.SelectedDocumentSource.DataSource = new MyEntityDataSource(copyRecord);
        }

        /// <summary>
        /// Like the one-argument form, but it passes toEMail through and forwards stored subject
        /// and body whenever they exist, independent of fromMouse.
        /// </summary>
        public async Task SendDocumentAsEMail(bool fromMouse, string toEMail)
        {
            string guid = RecordGuid;

            var copyRecord = ((cPrintRecord)((MyEntityDataSource)(printControl as PrintDesignerEditor).PrintObject.DataSource).FirstSelectedRecord).Copy();

            string guid_indicator_def_setting_guid = "cc9adb96-6520-428b-8e0d-044c2c22b30a";

            var eMail = await cProcessEMailHelper.GetObjectEMail(ObjectName, guid, guid_indicator_def_setting_guid);

            if (eMail.VelrinexEMail != null)
            {
                await SendDocumentAsEMail(fromMouse, toEMail, eMail.VelrinexEMail.Subject, eMail.VelrinexEMail.Body);
            }
            else
                await SendDocumentAsEMail(fromMouse, toEMail, null, null);

            (printControl as PrintDesignerEditor).PrintObject.DataSource = new MyEntityDataSource(copyRecord);

            _documentSourceDataSetControl.SelectedDocumentSource.DataSource = new MyEntityDataSource(copyRecord);
        }

        public async Task SendDocumentAsEMail(bool fromMouse, string toEMail, string eMailSubject, string eMailText)
        {
            // Supplies true for overrideDefaultEMailTexts.
            await SendDocumentAsEMail(fromMouse, toEMail, eMailSubject, eMailText, true);
        }

        public async Task SendDocumentAsEMail(bool fromMouse, string toEMail, string eMailSubject, string eMailText,
            bool overrideDefaultEMailTexts)
        {
            // Copy taken before the dialogs and export, then rebound right before sending so the
            // mail is sent with the original record selected.
            var copyRecord = ((cPrintRecord)((MyEntityDataSource)(printControl as PrintDesignerEditor).PrintObject.DataSource).FirstSelectedRecord).Copy();

            // Runs the pre-mail dialog against the shared EMail field. The arguments checked below
            // override only the fields for which a non-empty value was given.
            await GetEMailValues(EMail);

            // A null or empty argument leaves the current value. For example, eMailSubject ""
            // keeps whatever Theme EMail already holds.
            if (!string.IsNullOrEmpty(eMailSubject))
            {
                EMail.Theme = eMailSubject;
            }

            if (!string.IsNullOrEmpty(eMailText))
            {
                EMail.MailText = eMailText;
            }

            if (!string.IsNullOrEmpty(toEMail))
            {
                EMail.To = toEMail;
            }

            // Normalises Theme and MailText so the dialog never receives null. Theme becomes empty
            // and MailText gets a fixed German placeholder text. A MailText already prefixed by
            // GetEMailValues is not null and therefore stays as it is.
            if (EMail.Theme == null)
            {
                EMail.Theme = "";
            }

            if (EMail.MailText == null)
            {
                EMail.MailText =
                    "Hallo, anbei sende ich dir die Datei XXX im Anhang zu. Beste Grüße [Absendemail Ersteller hier einfügen]";
            }



            // With no recipient set, authentication is switched to NoAuthentification before the
            // dialog opens.
            if (string.IsNullOrEmpty(EMail.To))
                EMail.Authentification = LoginAuthentification.NoAuthentification;

            // Any dialog result other than 1 ends the method before a folder or file is touched.
            // The calling overloads still rebind their own copies afterwards.
            int exit = cObjLinkDialogFactory.ShowEMailDialog_modal(EMail, LanguageHelper.TranslateMessage("Versende ausgewähltes Dokument als E-Mail"));

            if (exit != 1)
                return;

            // The wait indicator is disposed when the block ends, including the early return when
            // no file was exported.
            using (new cWaitProgressIndicator())
            {
                // Fixed folder under the application base directory. It is deleted recursively and
                // recreated so that the exported PDF is the only file in it, which lets
                // GetFiles().FirstOrDefault() find it without knowing the random name.
                string eMailTempDirectory = AppDomain.CurrentDomain.BaseDirectory + "\\currentEMailTempFiles\\";

                // remove directory and add it new
                if (Directory.Exists(eMailTempDirectory))
                    Directory.Delete(eMailTempDirectory, true);

                Directory.CreateDirectory(eMailTempDirectory);

                string fileName = "";
                // Both branches export the same way: a random file name with ".pdf", and false for
                // both bLabel and encryptFile. Because encryptFile is false, SavePrintOutAsPDF
                // also opens the exported file.
                if (fromMouse)
                {
                    await SavePrintOutAsPDF(LayoutMainObjectName, PrintDesignNameToPrint, RecordGuid, eMailTempDirectory + System.IO.Path.GetRandomFileName() + ".pdf", false, false);
                    // Yields null when nothing was written, for example when SavePrintOutAsPDF
                    // returns early because the factory array does not have length 3 or its report
                    // entry is null.
                    fileName = Directory.GetFiles(eMailTempDirectory).FirstOrDefault();
                }
                else
                {
                    await SavePrintOutAsPDF(LayoutMainObjectName, PrintDesignNameToPrint, RecordGuid, eMailTempDirectory + System.IO.Path.GetRandomFileName() + ".pdf", false, false);
                    fileName = Directory.GetFiles(eMailTempDirectory).FirstOrDefault();
                }
              

                // couldnt create the file
                if (string.IsNullOrEmpty(fileName))
                    return;

                // Replaces any earlier attachment list with the single exported PDF.
                EMail.AttachmentFiles = new List<string>() { fileName };

                // send e mail

                (printControl as PrintDesignerEditor).PrintObject.DataSource = new MyEntityDataSource(copyRecord);

                _documentSourceDataSetControl.SelectedDocumentSource.DataSource = new MyEntityDataSource(copyRecord);

                // After SendEMail returns, the temporary folder is removed together with the
                // attached PDF.
                cEMailHelper.SendEMail(EMail, false, out var exc);
                
                if (Directory.Exists(eMailTempDirectory))
                    Directory.Delete(eMailTempDirectory, true);
            }
        }

        /// <summary>
        /// Builds the report control through cControlFactory, wraps the search control's print link
        /// in a CompositeLink and exports it as PDF to fileName. The factory array is read by
        /// position: entry 0 is the report and entry 2 is turned into the definition name. bLabel
        /// is passed both negated and as is in consecutive factory arguments.
        /// </summary>
        public async Task SavePrintOutAsPDF(string objectName, string printDesignName, string recordGuid,
            string fileName, bool bLabel, bool encryptFile,
            IEnumerable<Tuple<string, string>> dashboardVariables = null)
        {
            // Create a new instance
            var documentExporter = new DocumentExporter();

            // get report from searchcontrol
            var array = await Velrinex.Client.Common.Utils.Factories.cControlFactory.Instance.GetAsync<PrintDataControl>(objectName, printDesignName, null, LayoutGuid, recordGuid, dashboardVariables, !bLabel, bLabel);

            // Any other length ends the method without writing a file. Callers detect this only by
            // the missing file.
            if (array.Length != 3)
                return;
            object report = array[0];

            if (report != null)
            {
                string definitionName = array[2].ToString();

                // A null wrapper also ends the method without a file.
                var searchControlWrapper = await GetMyPrintEngineSearchControl(report, objectName, definitionName, printDesignName, LayoutGuid, recordGuid, dashboardVariables);

                if (searchControlWrapper != null)
                {
                    var searchControl = searchControlWrapper.SearchControl;

                    CompositeLink compositeLink = new CompositeLink(searchControl.PrintLink);

                    // The export runs on a worker thread to keep the UI responsive. Awaiting it
                    // ensures OpenDocumentAsync runs only after the file has been written.
                    await Task.Run(() => documentExporter.PrintOut_AsPDF(compositeLink, fileName, encryptFile));

                    // start the exported file
                    if (!encryptFile)
                        await OpenDocumentAsync(fileName);
                }
            }
        }

        /// <summary>
        /// Uses its own setting identifier to look up stored texts, then goes through the same
        /// five-argument overload, which produces a PDF attachment. overrideDefaultEMailTexts is
        /// true when a stored mail exists and false otherwise.
        /// </summary>
        public async Task SendDocumentAsEMailTIFF(bool fromMouse, string toEMail)
        {
            string guid = RecordGuid;

            var copyRecord = ((cPrintRecord)((MyEntityDataSource)(printControl as PrintDesignerEditor).PrintObject.DataSource).FirstSelectedRecord).Copy();

            string guid_indicator_def_setting_guid = "579c07c7-427c-4668-9a45-2df40424639e";

            var eMail = await cProcessEMailHelper.GetObjectEMail(ObjectName, guid, guid_indicator_def_setting_guid);

            if (eMail.VelrinexEMail != null)
            {
                await SendDocumentAsEMail(fromMouse, toEMail, eMail.VelrinexEMail.Subject, eMail.VelrinexEMail.Body, true);
            }
            else
                await SendDocumentAsEMail(fromMouse, toEMail, null, null, false);

            (printControl as PrintDesignerEditor).PrintObject.DataSource = new MyEntityDataSource(copyRecord);

            _documentSourceDataSetControl.SelectedDocumentSource.DataSource = new MyEntityDataSource(copyRecord);
        }

        public async Task NewMail()
        {
            // Same as NewMail(string) without presetting a recipient.
            await NewMail(null);
        }

        /// <summary>
        /// Creates a new message id on the server, resets the shared EMail field and runs a server
        /// process action for the current record. When that action yields a mutation result, the
        /// method attaches references to the new message and the source print before performing it.
        /// </summary>
        public async Task NewMail(string mailAdress)
        {
            string objName = LayoutMainObjectName;
            string scGuid = "9209faac-7a26-4bb1-bac6-a72e02e1e4ce";

            var printDesigner = (PrintDesignerEditor)printControl;

            string lastPrintDesignName = printDesigner.SelectedLayout.Name;
            // The record guid and layout name are captured before the server calls. They feed both
            // the link object ("ri", "in") and the SrcLinkGuid and SrcLinkPrintName references.
            string lastRecordGuid = ((cPrintRecord)((MyEntityDataSource)printDesigner.PrintObject.DataSource).FirstSelectedRecord).Guid;

            var copyRecord = ((cPrintRecord)((MyEntityDataSource)(printControl as PrintDesignerEditor).PrintObject.DataSource).FirstSelectedRecord).Copy();

            var newMessageId = await cInboundHelper.NewEmailMessage();

            var obj = new cLinkObject();

            // The link object carries the object name, an empty source view, the new message id,
            // the print design name and the record guid under these short keys.
            obj.Add("en", LayoutMainObjectName);
            obj.Add("srcView", "");
            obj.Add("uid", newMessageId);
            obj.Add("in", lastPrintDesignName);
            obj.Add("ri", lastRecordGuid);

            string link = cMainWindow.GetVelrinexLink("unified", obj);

            string guid_indicator_def_setting_guid = "579c07c7-427c-4668-9a45-2df40424639e";

            // Discards any recipient, subject or text kept from an earlier mail, since later
            // SendDocumentAsEMail calls reuse this field.
            EMail = new EMail();

            if (!string.IsNullOrEmpty(mailAdress))
                EMail.To = mailAdress;

            var result = await MyApiClient.Instance.HandleProcessAction(objName, lastRecordGuid, guid_indicator_def_setting_guid);
            // Only resultId 100 combined with a cMutationActionResult continues. Any other outcome
            // ends the method, and the message id created above stays unused.
            if (result.resultId == 100)
            {
                if (result.actionResult is cMutationActionResult r)
                {
                    var mutationResult = r.MutationResult;

                    // Ensures Messages exists before the result is performed.
                    if (mutationResult.Messages == null)
                        mutationResult.Messages = new Dictionary<string, List<MyApiMessage>>();

                    // Six references are added in turn: message id, search control guid, source
                    // record guid, source object name, source print name and attachment type. They
                    // are carried along when PerformActionResultAsync executes the mutation.
                    var reference = new cCDLSReference();

                    reference.Id = "MessageID";
                    reference.Value = newMessageId;

                    mutationResult.References.Add(reference);

                    reference = new cCDLSReference()
                    {
                        Id = "SearchControlGuid",
                        Name = "SearchControlGuid",
                        Value = scGuid
                    };

                    mutationResult.References.Add(reference);

                    reference = new cCDLSReference()
                    {
                        Id = "SrcLinkGuid",
                        Name = "SrcLinkGuid",
                        Value = lastRecordGuid
                    };

                    mutationResult.References.Add(reference);

                    reference = new cCDLSReference()
                    {
                        Id = "SrcLinkObjName",
                        Name = "SrcLinkObjName",
                        Value = LayoutMainObjectName
                    };

                    mutationResult.References.Add(reference);

                    reference = new cCDLSReference()
                    {
                        Id = "SrcLinkPrintName",
                        Name = "SrcLinkPrintName",
                        Value = lastPrintDesignName
                    };

                    mutationResult.References.Add(reference);

                    reference = new cCDLSReference()
                    {
                        Id = "AttachmentFileType",
                        Name = "AttachmentFileType",
                        Value = "http://velrinex.de/types/AttachmentFileType#InboundAttachment"
                    };

                    mutationResult.References.Add(reference);

                    await cProcessHelper.PerformActionResultAsync(r);
                }
            }
        }

        /// <summary>
        /// Renders the first report definition for objectName through the control factory, applies
        /// the selection filter, prints, restores unique field values and then opens the XPS file
        /// at fileName. It returns null when there are no definitions, when the first one is null,
        /// or when the factory's first element is not a MyPrintEngineSearchControlWrapper.
        /// </summary>
        public async Task<VelrinexXPSViewer> ShowXPSViewer(string fileName, string objectName, string printGuid, List<string> selectedGuids, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy)
        {
            var reportDefinitions = await GetReports();

            // An empty definition list shows an information message before returning null. A null
            // first entry returns null without a message.
            if (reportDefinitions.Count() == 0)
            {
                UIHelper.ShowMessage("Es existiert kein Dokument für diesen Objekttyp", LanguageHelper.TranslateMessage("Information"), MessageBoxButton.OK, MessageBoxImage.Information);
                return null;
            }

            var reportDefinition = reportDefinitions.FirstOrDefault();

            if (reportDefinition == null)
                return null;

            var reportConstructor = await GetReportConstructor(objectName, reportDefinition.PrintDesignName, LayoutGuid);

            string definitionName = reportConstructor.DefinitionName;

            var report = await Velrinex.Client.Common.Utils.Factories.cControlFactory.Instance
                .GetAsync<PrintDataControl>(objectName, reportDefinition.PrintDesignName, definitionName, LayoutGuid, null, null, true, listUniqueFieldValues, orderBy);

            if (report[0] is MyPrintEngineSearchControlWrapper wrapper)
            {
                // An explicit selection replaces SelectedGuids only when it is non-empty.
                // ApplyGuidFilter runs in every case.
                if (selectedGuids != null && selectedGuids.Count > 0)
                    wrapper.SearchControl.SearchControl.SelectedGuids = selectedGuids;
                wrapper.SearchControl.SearchControl.ApplyGuidFilter();

                // Values obtained before printing are written back by SetObjectUniqueFieldValue
                // after Print, so the search control ends with the values it had beforehand.
                List<string> olduniqueFieldValues = wrapper.SearchControl.SearchControl.PrintDefinition.GetObjectUniqueFieldValues(listUniqueFieldValues);

                // UnselectRowsAfterRefresh is set only around the Print call and only when an
                // explicit selection was given, then switched back off.
                if (selectedGuids != null && selectedGuids.Count > 0)
                    wrapper.SearchControl.SearchControl.UnselectRowsAfterRefresh = true;

                wrapper.SearchControl.Print();

                if (selectedGuids != null && selectedGuids.Count > 0)
                    wrapper.SearchControl.SearchControl.UnselectRowsAfterRefresh = false;

                await wrapper.SearchControl.SearchControl.SetObjectUniqueFieldValue(olduniqueFieldValues);

                // The file is opened read/write. It must already exist at fileName when the viewer
                // is created.
                return new VelrinexXPSViewer(new XpsDocument(fileName, FileAccess.ReadWrite));
            }

            return null;
        }

        public async Task OpenListLabelFieldSelector(string guid, bool bLabel, string objectName = null, List<UniqueFieldValues> uniqueFieldValues = null)
        {
            // Item1 and Item2 of the field lookup are passed on as the two field sets, with null
            // for the last two designer arguments.
            var resultFields = await cHelperLabelFields.GetListLabelFields(guid, bLabel);
            await OpenListLabelDesigner(guid, bLabel, resultFields.Item1, resultFields.Item2, objectName, null, null);
        }

        public async Task PrintDesignAsync()
        {
            using (new cWaitProgressIndicator())
            {
                // When the online-saving setting is on, the user is asked before the designer
                // opens whether to copy the current version into the backup. Result 0 is the first
                // button, "Ja".
                bool designBackup = cLocalSettings.ReadSetting_check_online_saving_of_print_designs() == true;

                if (designBackup &&
                    await Controls.BaseDialog.MessageDialog.Show("Papierkorbsicherung", "Soll diese Druckvorlagenversion einmalig in den Designer-Papierkorb kopiert werden?",
                    new MessageDialogWindowParameters(new[] { new DialogResult("Ja", false), new DialogResult("Nein", true) }, 1, 1)) == 0)
                {
                    await cProjectPrintDesignerSettingHelper.AddBackupVersion(ObjectName, PrintDesignNameToPrint);
                }

                var settings = cProjectPrintDesignerSettingHelper.GetDesignInformationSettingValues(ObjectName, PrintDesignNameToPrint);

                // Setting 14 must parse as a bool when present, because bool.Parse throws
                // otherwise. Setting 15 uses TryParse and is ignored when it cannot be parsed.
                var value = settings.FirstOrDefault(f => f.Setting.Id == 14);

                bool isSearchControlDesigner = false;

                if (value != null)
                    isSearchControlDesigner = bool.Parse(value.Value.Content);

                var paymentRuleUseFlagSetting = settings.FirstOrDefault(f => f.Setting.Id == 15);

                bool readOnly = false;

                if (paymentRuleUseFlagSetting != null && bool.TryParse(paymentRuleUseFlagSetting.Value.Content, out var bReadOnly))
                    readOnly = bReadOnly;

                // readOnly becomes true if setting 15 says so or the local read-only setting is
                // on. Any Operations privilege above 0 resets it to false. Later, a print guid
                // matching HeadLineSubForm or TotalSumSubForm forces it back to true regardless.
                if (!readOnly)
                    readOnly = cLocalSettings.ReadSetting_print_designer_read_only() == true;

                var clientPrivilegesOperations = MyApiClient.Instance.ClientPrivileges.Operations;

                if(readOnly && clientPrivilegesOperations > 0)
                {
                    readOnly = false;
                }


                DevPrintDock pDock = new DevPrintDock();

                // The editor is created with a paged renderer at PageScale and docked into a new
                // DevPrintDock before any data is loaded.
                var print = CreatePrintDesignEditor(new PagedPrintRenderer(PageScale));
          
                print.SearchControlDesigner = true;
                PrintHelper.AdjustRelativeExpressions(print, ObjectName);
                print.IsSearchControlDesable = isSearchControlDesigner;

                pDock.CanClosePrintControl = false;
                pDock.DockPrintControl(print, ObjectName, null, PrintDesignNameToPrint);

                print.SearchControlSelector = new cSearchControlTwinSync();

                // Structure data decides several later steps. When it exists and its name differs
                // from the localized "overview", its tree fills SchemeTree, the design hash uses
                // MD5hash and the template flag is computed. Otherwise cReplHelper.Md5 is used and
                // bTemplate stays false.
                var dataSet = await DataRetriever.RetrieveData<cPrintDesignStructure>(ObjectName, LayoutGuid, RecordGuid, true);

                if (dataSet != null && dataSet.Name != Program.Localized("overview"))
                    print.SchemeTree.TreeXML = dataSet.StructureTree;

                DevPrintScriptForm devPrintSForm = new DevPrintScriptForm(ObjectName);
                DevPrintReportForm devPrintRForm = new DevPrintReportForm(ObjectName);

                // After the script or message form closes, these handlers make the editor re-check
                // its additional script or tooltips.
                DevPrintScriptForm.FormClosedHandler formScriptClosedHandler = (sender, e) =>
                {
                    print.ReCheckAdditionalScript();
                };
                DevPrintReportForm.FormClosedHandler formReportClosedHandler = (sender, e) =>
                {
                    print.ReCheckToolTips();
                };

                // A script design change loads the sender's caption and script into the shared
                // script form, attaches a tag provider bound to this editor, subscribes the close
                // handler and shows the form.
                print.ScriptDesignChange += (s, e) =>
                {
                    IDocumentContent dc = (IDocumentContent)s;
                    devPrintSForm.SetSyntaxText(dc.Caption, e.AdditionalScript);
                    devPrintSForm.SslExpression.Document.Language.TagsProvider = new cSearchReportSslSchemeProvider(print);
                    devPrintSForm.PrintDesign = print;

                    devPrintSForm.FormClosedEvent += formScriptClosedHandler;
                    devPrintSForm.Show();
                };



                BarItem scriptButton = new BarButtonItem()
                {
                    Content = Program.Localized("Skript-Editor"),
                    ItemStyle = (Style)Application.Current.Resources["windowMenuButtonItem"],
                    Glyph = UIHelper.DrawImageInMenu("Scripting.ico"),
                    Id = 916,
                };

                // The toolbar button opens the same script form with the current object's script,
                // flagging pivot mode when the selected object is a grid.
                scriptButton.ItemClick += (ssss, eee) =>
                {
                    DevPrintScriptForm.ShowForm(devPrintSForm, print, print.ScriptDesignerableObject.AdditionalScript, isPivotGrid: print.SelectedObject.IsGrid);
                };
                pDock.barMDesign.ItemLinks.Add(scriptButton);

                // Mirrors the script handling for tooltip messages, using the shared report form.
                print.ReportDesignChange += (s, e) =>
                {
                    IDocumentContent dc = (IDocumentContent)s;
                    devPrintRForm.SetReportText(dc.Caption, e.ToolTip);
                    devPrintRForm.SReportText.Document.Language.TagsProvider = new cSearchReportSslSchemeProvider(print);
                    devPrintRForm.PrintDesign = print;
                    devPrintRForm.FormClosedEvent += formReportClosedHandler;
                    devPrintRForm.Show();
                };

                BarItem reportButton = new BarButtonItem()
                {
                    Content = "Meldungen",
                    ItemStyle = (Style)Application.Current.Resources["windowMenuButtonItem"],
                    Glyph = UIHelper.GetImageFromResources("Message_Information_16x16.png"),
                    Id = 5192,

                };

                // When a script-designable object exists, its name is appended in brackets to the
                // message button caption, giving for example "Meldungen [Name]".
                if (print.ScriptDesignerableObject != null)
                {
                    reportButton.Content = reportButton.Content + " [" + print.ScriptDesignerableObject.Name + "]";
                }

                reportButton.ItemClick += (ssss, eee) =>
                {
                    DevPrintReportForm.ShowForm(devPrintRForm, print, print.ReportDesignerableObject.ToolTip);
                };
                pDock.barMDesign.ItemLinks.Add(reportButton);

                // When design_equal is set, a message is shown and the method returns after the
                // dock and buttons are built but before scheme, design and read-only state are
                // loaded.
                if (design_equal)
                {
                    MessageBox.Show("Designstruktur wird zur Bearbeitung geöffnet!", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                var xml = await EditorHelper.GetDesignStructureXmlRecord(ObjectName);

                // Strips the exact attribute text from the scheme XML on a worker thread. An empty
                // result leaves the current scheme untouched.
                await Task.Run(() => xml = xml.Replace("ReportSecundaryTableId=\"@CollectionName\"", ""), CancellationToken.None);

                if (!string.IsNullOrEmpty(xml))
                {
                    print.ClearSchemeTree();

                    print.Scheme.LoadFromString(xml, Encoding.UTF8);
                    print.SchemeName = ObjectName;
                }

                // The saved design is loaded after the scheme so that it is applied against the
                // scheme just set.
                await print.LoadDesignPrintForServer(server, ObjectName, LayoutSubObjectName, LayoutSubSubObjectName, PrintDesignNameToPrint, false, false, false);

                string designEqual = null;
                bool bTemplate = false;

                if (dataSet != null && dataSet.Name != Program.Localized("overview"))
                {
                    // The hash is taken from SchemeStr after loading and stored in DesignEqual
                    // together with the template flag.
                    designEqual = MD5hash.GetHashFromString(print.SchemeStr);

                    bTemplate = IsTemplate(dataSet);
                }
                else
                {
                    designEqual = cReplHelper.Md5(print.SchemeStr);
                }

                // The second backup call is started without awaiting, so the method continues
                // while it runs.
                if (designBackup)
                    _ = cProjectPrintDesignerSettingHelper.AddBackupVersion(ObjectName, PrintDesignNameToPrint, true);

                switch (print.Guid)
                {
                    case EMailLibConstants.HeadLineSubForm:
                    case EMailLibConstants.TotalSumSubForm:
                        readOnly = true;
                        break;
                }

                print.ReadOnly_IgnoreSecurityCheck = readOnly;

                print.OnItemsInitialized();
                print.LayoutStateChanged();

                print.DesignEqual = designEqual;
                print.BTemplate = bTemplate;

                pDock.FloatingWindowsSetLocalizationGuid = RecordGuid;

                // Loads the editor template description, then the grid descriptions for the flag
                // pairs (false,false), (true,false) and (true,true).
                pDock.Print.EditorTemplateDescription_Load();
                pDock.Print.GridTemplateDescription_Load(false, false);
                pDock.Print.GridTemplateDescription_Load(true, false);

                pDock.Print.GridTemplateDescription_Load(true, true);
            }
        }

        /// <summary>
        /// Walks the list backwards so a removal never shifts entries that have not been visited
        /// yet. Fields named exactly "FIELD_NAME" are removed in place, and the same instance is
        /// returned. Example: [A, FIELD_NAME, B] gives i=2 keep B, i=1 remove, i=0 keep A,
        /// resulting in [A, B].
        /// </summary>
        private cOrderBy RemoveInvalidOrderByFields(cOrderBy orderBy)
        {
            for (int i = orderBy.OrderByFields.Count - 1; i >= 0; i--)
            {
                cOrderByField field = orderBy.OrderByFields[i];

                if (string.Equals(field.FieldName, "FIELD_NAME"))
                    orderBy.OrderByFields.Remove(field);
            }

            return orderBy;
        }

        private async Task PrintMenu_DoMethodAsync(object sender, PopupMenuDoMethodEventArgs e)
        {
            var printme = this;
                string objectName = ObjectName;
                string recordGuid = RecordGuid;
                // Forgets lastActiveObject when the object name differs from the one recorded on
                // the previous call, then records the current name before printing.
                if (lastObjectName != objectName) lastActiveObject = null;

                lastObjectName = objectName;

                printme.PrintReportFromMouse(sender, objectName, recordGuid);
        }

      

        /// <summary>
        /// Localises the template content, strips every '|' character, parses it as an XmlPage and
        /// loads its caches. It then recurses into sub-sequence templates and collects arguments
        /// from the dashboards of every section. Each non-blank segment of a semicolon-separated
        /// Arguments string becomes a (name, null) tuple. Every recursion level opens its own wait
        /// indicator.
        /// </summary>
        public async Task<List<System.Tuple<string, string>>>  GetDashboardVariablesFromDesignTemplate(IObjectDesignSetting template)
        {         
            using (new cWaitProgressIndicator(5, 0))
            {
                var result = new List<Tuple<string, string>>();

                var localContent = Program.Localized(template.Content);
                localContent = localContent.Replace("|", "");

                var xmlPage = XmlPage.LoadXml(localContent);

                //super important to load cache before any actions regarding schema content etc!!!
                await xmlPage.LoadCachesAsync();


                if (template.SubSequenceSetting != null)
                {
                    foreach (var sub in template.SubSequenceSetting)
                    {
                        var resList = await GetDashboardVariablesFromDesignTemplate(sub);
                        result.AddRange(resList);
                    }
                }

                foreach (var section in xmlPage.Body.Sections)
                {
                    // Multi-scheme sections contribute the dashboards of each of their defined
                    // sections. Plain sections contribute their own dashboards directly.
                    if (section is XmlSectionMultiScheme multischeme)
                    {
                        foreach (var sub in multischeme.DefinedSections)
                        {
                            foreach (var res in sub.Dashboards)
                            {
                                List<Tuple<string, string>> arguments = new List<Tuple<string, string>>();
                                if (!string.IsNullOrEmpty(res.Arguments))
                                {
                                    var currentParameters = res.Arguments.Split(';');
                                    foreach (var param in currentParameters)
                                    {
                                        if (!string.IsNullOrWhiteSpace(param))
                                        {
                                            arguments.Add(new Tuple<string, string>(param, null));
                                        }
                                    }
                                }
                                result.AddRange(arguments);
                            }
                        }
                    }
                    else if (section is XmlSection xmlSection)
                    {
                        foreach (var res in xmlSection.Dashboards)
                        {
                            List<Tuple<string, string>> arguments = new List<Tuple<string, string>>();
                            if (!string.IsNullOrEmpty(res.Arguments))
                            {
                                var currentParameters = res.Arguments.Split(';');
                                foreach (var param in currentParameters)
                                {
                                    if (!string.IsNullOrWhiteSpace(param))
                                    {
                                        arguments.Add(new Tuple<string, string>(param, null));
                                    }
                                }
                            }
                            result.AddRange(arguments);
                        }
                    }
                }

              

                // Tuple equality compares values, so repeated names collapse to their first
                // occurrence. Example: "a;b;;a" yields (a), (b), (a) after skipping the blank
                // segment, and (a), (b) after Distinct.
                result = result.Distinct().ToList();

                //Убрать дубликаты

                return result;
            }
        }

        /// <summary>
        /// Reports the printed state for the given unique field values, reloads data and then
        /// reselects the row that was current before the reload. A negative index skips reselection
        /// and the renderer refresh.
        /// </summary>
        public async Task SetPrinted(string objectName, List<UniqueFieldValues> listUniqueFieldValues)
        {
            using (new cWaitProgressIndicator(4, 0))
            {
                var result = MyApiClient.Instance.UpdateObjectPrinted(objectName, listUniqueFieldValues);

                // The index is read from the bound record before UpdateData replaces the data, so
                // the previous row position survives the reload.
                var index = ((cPrintRecord)((MyEntityDataSource)(printControl as PrintDesignerEditor).PrintObject.DataSource).FirstSelectedRecord).SearchControlCurrentRowIndex;
                await UpdateData();
                if (index >= 0)
                {
                    SearchControl.SetSelectedItemIndex(index);
                    printControl.Renderer.Refresh(RecordGuid);
                }
            }
        }

        /// <summary>
        /// Shows a send dialog that includes the caption, recipient, text and a checkbox. Results 4
        /// and 5 both append two line breaks to any non-empty text and subject and return the same
        /// instance. Every other result returns null. Example: a MailText of "Hi" becomes
        /// "Hi&lt;br/&gt;&lt;br/&gt;".
        /// </summary>
        public async Task<VelrinexEMail> GetExistingVelrinexEMail(VelrinexEMail eMail, string caption)
        {
			var checkbox = new cDialogCheckbox(Program.Localized("Bei gleichem Titel bestehende E-Mail anhängen ?"), false);

			var result = await cExecutionDialog.DoDialogAsync(DialogBox.EMailSend_WithExistingEMail, true, new List<object> { caption, eMail.To, eMail.MailText }, checkbox);


			if (result == 4)
            {
                if (!string.IsNullOrEmpty(eMail.MailText))
                    eMail.MailText += "<br/>" + "<br/>";

                if (!string.IsNullOrEmpty(eMail.Subject))
                    eMail.Subject += "<br/>" + "<br/>";

                return eMail;
            }
            if (result == 5)
            {
                if (!string.IsNullOrEmpty(eMail.MailText))
                    eMail.MailText += "<br/>" + "<br/>";

                if (!string.IsNullOrEmpty(eMail.Subject))
                    eMail.Subject += "<br/>" + "<br/>";

                return eMail;
            }

            return null;
        }

        public async Task GetEMailValues(EMail eMail)
        {
            // The template variant is chosen only when the user setting is exactly the string
            // "true".
            IDialog dialog = cInfoDialog.GetEMailDialog;

            if (cUserSetting.GetSetting("eMailWithTemplate", "") == "true")
            {
                dialog = cInfoDialog.GetEMailDialogWithTemplate;
            }

            var result = await cExecutionDialog.DoDialogAsync(dialog, true, new List<object> { ContextObject, _localizationGuid });

            // Result 4 prepends four line breaks. A null MailText becomes "<br/><br/><br/><br/>"
            // because concatenating with null yields an empty string, so the fallback text in
            // SendDocumentAsEMail is then not applied.
            if (result == 4)
            {
                eMail.MailText = "<br/><br/><br/><br/>" + eMail.MailText;
            }
        }
    }
}
