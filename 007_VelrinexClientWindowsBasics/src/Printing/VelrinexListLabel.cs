/*
 * Drives a report engine for a server connection to open report designs and export reports to PDF.
 * Design entry points take a design file name of the form object_guid_module, look the design up
 * on the server where needed, and hand off to list-creation or print routines. The export methods
 * write the design GUID into a data file and build a DataTableProvider over a table. They then add
 * field and dashboard variables, set PDF options, bind the data and export. All of these steps run
 * on the one ListLabel2 engine, and each binds its data before calling Design or Export on it.
 */
using evrilix.Reporting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Basics.ReportPrinting;
using Velrinex.Client.Windows.Helpers;
using Velrinex.DataBinding;
using Velrinex.Database;
using Common.Logging;

namespace Velrinex.Client.Windows.Basics.Printing
{
    [UsedByPlugins]
    public partial class VelrinexListLabel : IDisposable
    {
        /// <summary>
        /// Supplies the base URL for REST calls, the login for ActiveUser and design lookups, and
        /// is passed to every DataTableProvider built here.
        /// </summary>
        private IServerConnector serverConnector;
        private LoadingControl.WaitingDialog waitingDialog;

        /// <summary>
        /// Every method here binds data, adds variables and sets export options on this one engine
        /// object.
        /// </summary>
        public ListLabel ListLabel2;

        /// <summary>
        /// Overwritten by each constructor call, so it refers to the most recently constructed
        /// instance.
        /// </summary>
        internal static VelrinexListLabel Instance;

        /// <summary>
        /// Display names of the designs opened through DesignWithLoadingTab on this instance.
        /// </summary>
        private readonly HashSet<string> _requestedGuids = new HashSet<string>();

        /// <summary>
        /// A report engine of its own for the connector's data. The instance made last is the one
        /// VelrinexListLabelProvider hands out.
        /// </summary>
        public VelrinexListLabel(IServerConnector serverConnector)
        {
            // Stored as given; methods that read BaseUrl, LoginData or QueryOne from it need a
            // non-null connector.
            this.serverConnector = serverConnector;
            ListLabel2 = new ListLabel();
            Instance = this;
        }

        /// <summary>
        /// The user reports are printed for: the connection's user name and the parameters the
        /// reports read (company, system, the single logon's flex parameters).
        /// </summary>
        private ReportUser ActiveUser => activeUser ??= new ReportUser { UserName = serverConnector?.LoginData?.Username };

        /// <summary>
        /// Backing field for ActiveUser: built on first read and kept afterwards, so a later change
        /// of login does not update the cached user name.
        /// </summary>
        private ReportUser activeUser;

        /// <summary>
        /// Calls the server's web API at the url below its base address with the body as JSON.
        /// </summary>
        private async Task<RestSharp.RestResponse> call<T>(string url, string body, RestSharp.Method method)
        {
            // A new client is created for each call and disposed when the method returns; relative
            // urls resolve against the connector's BaseUrl.
            using var client = new RestSharp.RestClient(serverConnector.BaseUrl);
            var request = new RestSharp.RestRequest(url, method);
            // An empty or null body sends the request with no content, so GET-style calls can pass
            // null.
            if (!string.IsNullOrEmpty(body))
                RestSharp.RestRequestExtensions.AddStringBody(request, body, RestSharp.DataFormat.Json);
            // The RestSharp response is returned without its status being checked here, so callers
            // inspect it for HTTP errors.
            return await client.ExecuteAsync(request);
        }

        /// <summary>
        /// Reads object name, GUID and module from a design file named as ExportFromDesignFile
        /// names them ("object_guid_module"); another name is taken whole as the GUID.
        /// </summary>
        private static string ReadObjectNameAndGuidFromDesign(string designFile, out string front, out string tail)
        {
            // Example: "Orders_ab12_Sales.lst" gives front "Orders", tail "Sales" and returns
            // "ab12". With four or more parts such as "a_b_c_d", front is "a", tail is "d" and "c"
            // is dropped.
            string name = Path.GetFileNameWithoutExtension(designFile);
            string[] parts = name.Split('_');
            // Fewer than three parts means the name does not follow the object_guid_module
            // pattern, so the whole name is returned as the GUID and both outs are empty.
            if (parts.Length < 3)
            {
                front = string.Empty;
                tail = string.Empty;
                return name;
            }
            front = parts[0];
            tail = parts[parts.Length - 1];
            return parts[1];
        }

        /// <summary>
        /// The fields the designer loads for a design: the selected ones, all when none are.
        /// </summary>
        private static IEnumerable<string> NeededFields(IEnumerable<string> selectedFields, string querystring)
        {
            // The query string is not consulted; the selected fields are passed through unchanged.
            return selectedFields;
        }

        /// <summary>
        /// Copies a plugin-facing function description onto an engine DesignerFunction and
        /// registers it so it appears in the designer.
        /// </summary>
        public void AddDesignerFunction(DesignerFunctionWrapper function)
        {
            evrilix.Reporting.DesignerFunction f = new evrilix.Reporting.DesignerFunction();
            f.FunctionName = function.FunctionName;
            f.Description = function.Description;
            f.GroupName = function.GroupName;
            f.Visible = function.Visible;
            f.MinimalParameters = function.MinimalParameters;
            f.MaximumParameters = function.MaximumParameters;
            // The flag is inverted: a function marked constant for constant data (true) is
            // registered with NonDeterministic false.
            f.NonDeterministic = !function.IsConstantForConstantData;
            // Unset parameter wrappers leave their slot null, so only the slots the wrapper fills
            // are described.
            f.ResultType = function.ResultType.ToLlParamType();
            // The engine gives each parameter slot its own description.
            f.Parameter1 = function.Parameter1?.ToLlDesignerParam();
            f.Parameter2 = function.Parameter2?.ToLlDesignerParam();
            f.Parameter3 = function.Parameter3?.ToLlDesignerParam();
            f.Parameter4 = function.Parameter4?.ToLlDesignerParam();
            // Autocomplete is optional, so a null handler is skipped; Evaluate is called
            // without a null check, so a missing one throws only when the designer evaluates the
            // function.
            f.ParameterAutoComplete += (sender, e) => function.AutoComplete?.Invoke(sender, e.ToParamAutoCompleteEventArgs());
            f.EvaluateFunction += (sender, e) => function.Evaluate(sender, e.ToEvaluateArgs());
            // Added to the engine's collection, so the function is available to designs opened
            // afterwards on this instance.
            ListLabel2.DesignerFunctions.Add(f);
        }

        public async Task<string> Design(string p, bool bLabel, List<UniqueFieldValues> listUniqueFieldValues = null, 
            IEnumerable<Tuple<string, string>> dashBoardVariables = null)
        {
            // Under the two licence types that carry run-time fees, the design is opened from its
            // .lle counterpart instead of the given extension.
            if (ListLabel2.LicenseUsageType == LlUsageType.Source_Distribution_With_Run_Time_Fees || ListLabel2.LicenseUsageType == LlUsageType.Client_Server_With_Run_Time_Fees)
            {
                p = Path.ChangeExtension(p, ".lle");
            }

            var guid = ReadObjectNameAndGuidFromDesign(p, out _, out _);

            // A null list of unique field values becomes an empty list, so ShowListLabelDesign
            // never receives null for it.
            return await ShowListLabelDesign(p, bLabel, listUniqueFieldValues ?? new List<UniqueFieldValues>(), dashBoardVariables);
        }

        public async Task<string> DesignWithLoadingTab(string p, bool bLabel, List<UniqueFieldValues> listUniqueFieldValues, ISpinningWheelContainer desktop,
            IEnumerable<string> selectedFields, IEnumerable<string> selectedChildObjects, IEnumerable<string> additionalVariables, IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            try
            {
                // The container shows a loading indicator while the design is resolved; the
                // repeat-request path collapses it itself.
                var tabItem = desktop;
                tabItem.ShowLoadingInTab();

                {
                    // The name is read from the .lst form of the path regardless of the extension
                    // passed in.
                    p = Path.ChangeExtension(p, ".lst");
                    string front, tail;
                    var guid = ReadObjectNameAndGuidFromDesign(p, out front, out tail);
                    // The design's display name is looked up by GUID in the designs list view. If
                    // QueryOne returns null here, reading DisplayName throws, and the catch below
                    // logs and rethrows.
                    var designName = serverConnector.QueryOne<Velrinex.Database.cDesign>(DatabaseNames.DesignsListView, $"{DatabaseNames.DesignsListView}.guid=:guid", new { guid = guid }).DisplayName;
                    // A display name already opened through this method on this instance is not
                    // opened again; the loading indicator is collapsed and the module part of the
                    // name is returned.
                    if (_requestedGuids.Contains(designName))
                    {
                        tabItem.CollapseLoadingInTab();
                        return tail;
                    }

                    _requestedGuids.Add(designName);

                    // The full design row is read from the designs table; a missing row is handled
                    // by creating one in memory below.
                    var design = serverConnector.QueryOne<Velrinex.Database.cDesign>(DatabaseNames.Designs, "Designs.guid = :guid", new { guid = guid });
                    if (design == null)
                    {
                        // Path.ChangeExtension adds the dot itself, so "x_g_m.lst" becomes
                        // "x_g_m.lle" before the server is told to keep that file.
                        var result =
                            await
                                serverConnector.SetPreventFileDeletion(Path.ChangeExtension(p, "lle"), true);
                        design = new Velrinex.Database.cDesign();
                        design.ChildObject = front;
                        design.guid = guid;
                        design.ObjectName = tail;
                    }

                    if (design.IsDashboard())
                    {
                        // Dashboards are written to a file of their own with ordering cleared, and
                        // that file replaces the design path passed on.
                        design.OrderBy = "";
                        p = Designer.WriteDashboardFile(design);
                    }

                    // The selected fields pass through NeededFields with the design's query string
                    // before list creation.
                    return await CreateListAsync(desktop, p, bLabel,
                        listUniqueFieldValues, dashBoardVariables, NeededFields(selectedFields, design.Querystring),
                        selectedChildObjects, additionalVariables);
                     
                }

             
            }
            catch (Exception ex)
            {
                // Errors are logged with a localized message and then rethrown to the caller.
                this.LogError(ex, Program.Localized("Unexpected error"));
                throw ex;
            }
        }

        /// <summary>
        /// Only the second value read from the design's name (its GUID) is used; the others are read and
        /// dropped.
        /// </summary>
        private string QueryServerValues(string designFileName)
        {
            string first;
            string second = string.Empty;
            string third = string.Empty;
            string fourth;

            first = string.Empty;
            // Example: "Orders_ab12_Sales.lst" returns "ab12".
            second = ReadObjectNameAndGuidFromDesign(designFileName, out first, out third);
            fourth = Path.GetExtension(designFileName);

            return second;
        }

        public async Task<string> Design(string p, cFields cFields1, bool bLabel, cFields cFields2, ServerConnectorDataTable table,
            IEnumerable<string> additionalVariables, IEnumerable<Tuple<string, string>> dashBoardVariables = null)
        {
            // Hands off to PrintAsync with cFields2 and the additional variables. The overload
            // below passes null for those variables.
            return await PrintAsync(p, bLabel, table, dashBoardVariables, additionalVariables, cFields2);
        }

        public async Task<string> Design(string p, cFields cFields1, bool bLabel, cFields cFields2, ServerConnectorDataTable table,
            IEnumerable<Tuple<string, string>> dashBoardVariables = null)
        {
            return await PrintAsync(p, bLabel, table, dashBoardVariables, null, cFields2);
        }

        public string DesignReport(string reportName, string tableToSaveTo, cFields reportFields, IEnumerable<string> selectedFieldNames, IServerConnectorDataTable reportTable, IEnumerable<Tuple<string,string>> dashBoardVariables = null)
        {
            // The parameter file is created for the table the report is saved to; its path is also
            // the method's return value.
            var parameterFileName = Designer.CreateParameterFile(tableToSaveTo, string.Empty, false);

            if (File.Exists(parameterFileName))
            {
                // A design that uses the print-variable GUID identifier is shown under the
                // localized read-only reports name instead of the given one.
                if (ListLabel2.Core.LlGetUsedIdentifiers(parameterFileName)
                    .Any(l => l == Designer.VelrinexPrintVarGuid))
                {
                    reportName = Program.Localized("Reports (read only)");
                }
            }

            // The selection is materialized once so that each Contains call in the filter below
            // does not enumerate the source again.
            var selectedFields = selectedFieldNames as IList<string> ?? selectedFieldNames.ToList();
            // Only report fields whose keys are among the selected names are handed to the data
            // provider, in the order of reportFields.
            ReportDataProvider reportDataProvider = new ReportDataProvider(reportName, reportTable, true, reportFields.Where(kvp => selectedFields.Contains(kvp.Key)).Select(kvp => kvp.Value).ToList());
            if (dashBoardVariables != null)
            {
                foreach (var keyVal in dashBoardVariables)
                {
                    // Dashboard variables are added as plain name/value pairs before the designer
                    // opens, so the design can refer to them.
                    ListLabel2.Variables.Add(keyVal.Item1, keyVal.Item2);
                }
            }
            try
            {
                ListLabel2.SetDataBinding(reportDataProvider, reportName);
                ListLabel2.Design(Program.Localized("Report designer"), LlProject.List, parameterFileName, false);
            }
            catch (Exception ex)
            {
                this.LogError(ex, Program.Localized("Unexpected error"));
                // A user cancelling the designer is only logged; any other failure is also shown
                // to the user in an error dialog.
                if (!(ex is LL_User_Aborted_Exception))
                {
                    var message = Program.Localized("Details: ") + ex.Message;
                    ClientMethods.ShowException(this, ex, message, false, LogLevel.Error, Program.Localized("Unexpected error"));
                }
            }
            // Returned whether the designer succeeded, failed or was cancelled.
            return parameterFileName;
        }

        /// <summary>
        /// Exports to PDF and shows the result. With secureExport the file is encrypted; the owner
        /// password is a new random one that nobody is told and the user password is empty, so the
        /// file opens without a password.
        /// </summary>
        public bool ExportPdfReport(IServerConnectorDataTable reportTable, string objectName, string reportName, string designGuid,
            string pdfFilename, bool secureExport, cFields additionalFields = null, IEnumerable<Tuple<string,string>> dashBoardVariables = null)
        {

            // Writes the design GUID into a data file for the object; the returned path is the
            // project used for the export.
            string design = Designer.WriteDesignGuidIntoDataFile(objectName, designGuid);
            // The stored design for the GUID and the dashboard variables go to the provider, and
            // ForLable is false so the report is exported as a list.
            DataTableProvider dataTableProvider = new DataTableProvider(objectName, serverConnector, ListLabel2, reportTable, ListLabelStoredDesigns.StoredDesigns.Item(designGuid), false, null, selectedDashboardVariables: dashBoardVariables){ForLable = false};
            if (additionalFields != null)
            {
                foreach (var field in additionalFields)
                {
                    AddFieldVariable(field);
                }
            }

            try
            {
                this.ListLabel2.SetDataBinding(dataTableProvider, reportName);
                ExportConfiguration exportConfiguration = new ExportConfiguration(LlExportTarget.Pdf, pdfFilename, design)
                {
                    ShowResult = true
                };
                if (secureExport)
                {
                    // With secureExport, encryption and the printing, changing and copying
                    // permissions are set before the passwords below.
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEncryptFile, "ADBE");
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnablePrinting, "ADBE");
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnableChanging, "ADBE_2");
                    ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnableCopying, "ADBE");
                }
                ListLabel2.ExportOptions.SetOption(LlExportOption.ExportShowResult, bool.TrueString);
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfUserPassword, "");
                // The owner password is a fresh GUID in "N" format (32 hex digits, no dashes) each
                // time and is not kept anywhere here.
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfOwnerPassword, Guid.NewGuid().ToString("N"));
                this.ListLabel2.Export(exportConfiguration);
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown, so true is returned only after Export has
                // returned.
                this.LogError(ex);
                throw;
            }

            return true;
        }

        [UsedByPlugins]
        public async Task<bool> ExportPDF(string objectName, string designGuid, List<UniqueFieldValues> list, cOrderBy cOrderBy, bool p3, bool p4, string pdfFilename, bool bLabel)
        {
            // Same export with no dashboard variables.
            return await ExportPDF(objectName, designGuid, list, cOrderBy, p3, p4, pdfFilename, bLabel, null);
        }
      
        public async Task<bool> ExportPDF(string objectName, string designGuid, List<UniqueFieldValues> list, cOrderBy cOrderBy, bool p3, bool p4, string pdfFilename, bool bLabel, IEnumerable<Tuple<string, string>> dashBoardVariables)
        {
            // Success means ExportXPS returned a non-empty string; null or empty maps to false.
            return !string.IsNullOrEmpty(await ExportXPS(objectName, designGuid, list, cOrderBy, p3, pdfFilename, bLabel, dashBoardVariables));
        }

        public async Task<bool> ExportPDFBI(string objectName, string guid, ServerConnectorDataTable table, bool p, bool encryptFile, bool bLabel, cFields cFields, 
            string pdfFilename)
        {
            // Same export with no dashboard variables.
            return await ExportPDFBI(objectName, guid, table, p, encryptFile, bLabel, cFields, pdfFilename, null);
        }

        public async Task<bool> ExportPDFBI(string objectName, string guid, ServerConnectorDataTable table, bool p, bool encryptFile, bool bLabel, cFields cFields,
            string pdfFilename, IEnumerable<Tuple<string,string>> dashBoardVariables)
        {

            string design = Designer.WriteDesignGuidIntoDataFile(objectName, guid);
            DataTableProvider dataTableProvider = new DataTableProvider(objectName, serverConnector, ListLabel2, table, ListLabelStoredDesigns.StoredDesigns.Item(guid), bLabel, null, selectedDashboardVariables: dashBoardVariables);
            if (encryptFile)
            {
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEncryptFile, "ADBE");
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnablePrinting, "ADBE");
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnableChanging, "ADBE_2");
                ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnableCopying, "ADBE");
                ListLabel2.ExportOptions.SetOption(LlExportOption.ExportShowResult, "");
            }

            // Set after the encryption block, so the show-result option ends up as the value of p
            // whether or not encryptFile was set.
            ListLabel2.ExportOptions.SetOption(LlExportOption.ExportShowResult, p.ToString());
            // Likewise written after the block, so the printing permission ends up as "True" in
            // both cases.
            ListLabel2.ExportOptions.SetOption(LlExportOption.PdfEncryptionEnablePrinting, bool.TrueString);

            if (cFields != null)
            {
                foreach (var field in cFields)
                {
                    AddFieldVariable(field);
                }
            }
            try
            {
                // Binding and export run on the thread pool rather than the caller's thread, one
                // after the other, each awaited.
                await Task.Run((() => ListLabel2.SetDataBinding(dataTableProvider, Program.Localized("Reports (read only)"))));
                ExportConfiguration destination = new ExportConfiguration(LlExportTarget.Pdf, pdfFilename, design);
                // The result is shown only when p is true.
                destination.ShowResult = p;
                await Task.Run((() => ListLabel2.Export(destination)));
            }
            catch (Exception ex)
            {
                this.LogError(ex, Program.Localized("Unexpected error"));
                throw;
            }
            return true;
        }

        public async Task<string> ExportXPSBI(string objectName, string guid, ServerConnectorDataTable table, bool p, bool encryptFile, bool bLabel, cFields cFields, 
            Dictionary<string, object> additionalVariables)
        {
            return await ExportXPSBI(objectName, guid, table, p, encryptFile, bLabel, cFields, additionalVariables, null);
        }
        
        public async Task<string> ExportXPSBI(string objectName, string guid, ServerConnectorDataTable table, bool p, bool encryptFile, bool bLabel, cFields cFields,
            Dictionary<string, object> additionalVariables, IEnumerable<Tuple<string,string>> dashBoardVariables)
        {
            // The output file is named after the design GUID in the temp folder, so exporting the
            // same GUID again writes to the same path.
            string file = Path.GetTempPath() + @"\" + guid + ".pdf";
            string design = Designer.WriteDesignGuidIntoDataFile(objectName, guid);
            DataTableProvider dataTableProvider = new DataTableProvider(objectName, serverConnector, ListLabel2, table, ListLabelStoredDesigns.StoredDesigns.Item(guid), bLabel, null, selectedDashboardVariables: dashBoardVariables);
            if (cFields != null)
            {
                foreach (var field in cFields)
                {
                    AddFieldVariable(field);
                }
            }
            // additionalVariables must not be null, since it is enumerated without a check.
            foreach (var variable in additionalVariables)
            {
                // Variable names get the Velrinex namespace prefix, so a key "Customer" is
                // registered as that prefix followed by "Customer".
                ListLabel2.Variables.Add(Designer.NamespaceVelrinex + variable.Key, variable.Value);
            }

            string returnMessage = "";
            try
            {
                await Task.Run((() => ListLabel2.SetDataBinding(dataTableProvider, Program.Localized("Reports (read only)"))));
                ExportConfiguration destination = new ExportConfiguration(LlExportTarget.Pdf, file, design);
                destination.ShowResult = true;
                await Task.Run((() => ListLabel2.Export(destination)));
                returnMessage = "file://" + file;
                return returnMessage;
            }
            catch (Exception ex)
            {
                this.LogError(ex, Program.Localized("Unexpected error"));
                // Failures are logged and returned as an "ERROR 1 : " message rather than thrown,
                // so callers must check the returned string.
                returnMessage = "ERROR 1 : " + ex.Message;
                return returnMessage;
            }
        }
    }
}
