/*
 * Prints report designs through the reporting engine held in ListLabel2. Each entry point gets a
 * ServerConnectorDataTable, either passed in or fetched through serverConnector, and wraps it in a
 * ReportDataProvider bound under a data name. It then adds report variables, taken from the active
 * user's XParameters or from dashboard name/value tuples. It resolves the design file with
 * GetDefaultDesignFileNameWithCheck and hands it to ListLabel2.Print or PrintCurHitsL. Most Print
 * overloads run a preview print and then a normal print with the given or a new PrinterSettings,
 * and the thin overloads forward to the one taking unique field values and dashboard tuples. The
 * state these methods share is serverConnector, which is created when first needed, and
 * ListLabel2, which Dispose releases.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using Velrinex.Client.Windows.Basics.ReportPrinting;
using evrilix.Reporting;
using Velrinex.Database;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Types;
using Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using RestSharp;
using Newtonsoft.Json;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        /// <summary>
        /// Every print path reaches the engine core through this property, so after Dispose has set
        /// ListLabel2 to null, reading it throws a NullReferenceException.
        /// </summary>
        public LlCore Core => ListLabel2.Core;

        /// <summary>
        /// Compares the value against four LanguageHelper values with ==, in order German, French,
        /// Russian and Dutch, and returns the first match; any other language falls through to
        /// English.
        /// </summary>
        private LlLanguage ConvertLanguage(Language language)
        {
            if (language == LanguageHelper.German)
            {
                return LlLanguage.German;
            }

            if (language == LanguageHelper.French)
            {
                return LlLanguage.French;
            }

            if (language == LanguageHelper.Russian)
            {
                return LlLanguage.Russian;
            }

            if (language == LanguageHelper.Dutch)
            {
                return LlLanguage.Dutch;
            }

            return LlLanguage.English;
        }

        /// <summary>
        /// Prints synchronously a table the caller has already loaded, in normal mode with the
        /// EmptyWait box and reportName as the job title. Unlike the Print overloads, it does not
        /// rethrow engine errors: the user sees them instead.
        /// </summary>
        public void PrintReport(IServerConnectorDataTable reportTable, string objectName, string reportName, string designGuid, PrinterSettings printerSettings, PageSettings pageSettings)
        {
            // The design file path comes from the object name and design GUID; the check flag is
            // passed as false, as in every other method here.
            string reportFile = GetDefaultDesignFileNameWithCheck(objectName, designGuid, false);

            ReportDataProvider dataprovider = new ReportDataProvider(reportName, reportTable, false, null);

            // A fresh id for each call, made by stripping the extension from a random file name,
            // so "k3j2a1b0.x5q" becomes "k3j2a1b0". The other methods pass the fixed id
            // "ReportProject" instead.
            string strFileID = Path.ChangeExtension(Path.GetRandomFileName(), null);

            try
            {
                // The data is bound under reportName, the same string later passed to Print as the
                // job title.
                ListLabel2.SetDataBinding(dataprovider, reportName);

                var reportFileExists = File.Exists(reportFile);

                // The printer file is written only in two cases: the caller passed settings, or no
                // settings were passed and the design file does not exist yet. With null settings
                // and an existing design file, no LlSetPrinterInPrinterFile call is made at all.
                if (printerSettings == null)
                {
                    if (!reportFileExists)
                    {
                        // A new PrinterSettings starts on the system default printer; pageSettings
                        // is passed through as received and may be null.
                        printerSettings = new PrinterSettings();
                        Core.LlSetPrinterInPrinterFile(LlProject.List, reportFile, printerSettings, pageSettings);
                    }
                }
                else
                {
                    Core.LlSetPrinterInPrinterFile(LlProject.List, reportFile, printerSettings, pageSettings);
                }

                // Both options are set on Core just before Print, so they apply to this print job.
                Core.LlSetOption(LlOption.NoPrintJobSupervision, 0);
                Core.LlSetOption(LlOption.SuppressTaskbarButtonProgressState, 0); // Taskbar Status Grafik anzeigen

                ListLabel2.Print(LlProject.List, reportFile, false, LlPrintMode.Normal, LlBoxType.EmptyWait, reportName, true, strFileID);
            }
            catch (ListLabelException lle)
            {
                // Every engine exception is logged first, including a user abort.
                this.LogError(lle, string.Concat($"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}"));

                // A user abort ends the method quietly; any other engine error is shown in a
                // dialog. In both cases the exception is not rethrown, so the caller returns
                // normally.
                if (!(lle is LL_User_Aborted_Exception))
                {
                    var txt = Program.Localized("Printing failed: ") + lle.Message;
                    ClientMethods.ShowException(this, lle, txt, false, LogLevel.Error, string.Concat($"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}"));
                }
            }
            catch (Exception ex)
            {
                // Exceptions that do not come from the engine are logged and then propagate to the
                // caller.
                this.LogError(ex, string.Concat($"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}"));
                throw;
            }
        }

        /// <summary>
        /// Loads the object's rows from the server with the given filter, binds them under
        /// Resources.ReportDataName, sets the variables, then runs a preview print followed by a
        /// normal print of the resolved design.
        /// </summary>
        public async Task Print(string objectName, string printDesignGuid, cFilter? filter, cOrderBy? orderBy, bool bFirst, bool bLabel, bool showPrinterDialog, PrinterSettings printerSettings, PageSettings pageSettings, cFields? additionalFields, IEnumerable<Tuple<string, string>>? dashBoardVariables)
        {
            try
            {
                string strFileID = "ReportProject";

                // The connector is created once and reused on later calls; Dispose sets it back to
                // null, so the next call creates a new one.
                serverConnector ??= ConnectorProvider.GetConnector();

                // The filter is passed through unchanged; a null filter is handed to
                // GetObjectsAsync as it is.
                var reportTable = await serverConnector.GetObjectsAsync(ConnectorProvider.Environment, objectName, false, filter);

                ReportDataProvider dataprovider = new ReportDataProvider(objectName, reportTable, false, null);

                ListLabel2.SetDataBinding(dataprovider, Resources.ReportDataName);

                // Without dashboard tuples, the values come from the single-logon host and the
                // active user; with tuples, only the tuples are used for this step.
                if (dashBoardVariables == null)
                {

                    // adding standard LL-variables/parameters, if available
                    // new single logon
                    var hostApp = ConnectorProvider.Environment.SingleLogon;

                    // If SingleLogon is null, the comparison is against null and is false, so the
                    // whole copy block is skipped.
                    if (hostApp?.ParamsForLogon.Count > 0)
                    {
                        // adding them to the ActiveUser
                        if ((ActiveUser!=null)
                            && (!ActiveUser.XParameters.Contains(ClientSettings.Parameters.XParameterXFlexParameter1)
                                || ((ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter1] as string)?.Length == 0)))
                        {
                            // Logon parameter slot n takes the nth entry, through Skip(n - 1). A
                            // slot is written only when its key is missing or holds an empty
                            // string; a non-string value makes the `as string` null, so `?.Length
                            // == 0` is false and the stored value is kept.
                            ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter1] = hostApp.ParamsForLogon.FirstOrDefault().Value;
                        }

                        if ((ActiveUser != null)
                            && (!ActiveUser.XParameters.Contains(ClientSettings.Parameters.XParameterXFlexParameter2)
                                || ((ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter2] as string)?.Length == 0)))
                        {
                            // The second slot takes the second logon entry, with the same rule for
                            // missing or empty keys.
                            ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter2] = hostApp.ParamsForLogon.Skip(1).FirstOrDefault().Value;
                        }

                        if ((ActiveUser != null)
                            && (!ActiveUser.XParameters.Contains(ClientSettings.Parameters.XParameterXFlexParameter3)
                                || ((ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter3] as string)?.Length == 0)))
                        {
                            // The third slot takes the third logon entry.
                            ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter3] = hostApp.ParamsForLogon.Skip(2).FirstOrDefault().Value;
                        }

                        if ((ActiveUser != null)
                            && (!ActiveUser.XParameters.Contains(ClientSettings.Parameters.XParameterXFlexParameter4)
                                || ((ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter4] as string)?.Length == 0)))
                        {
                            // The fourth slot takes the fourth logon entry.
                            ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter4] = hostApp.ParamsForLogon.Skip(3).FirstOrDefault().Value;
                        }

                        if ((ActiveUser != null)
                            && (!ActiveUser.XParameters.Contains(ClientSettings.Parameters.XParameterXFlexParameter5)
                                || ((ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter5] as string)?.Length == 0)))
                        {
                            // The fifth slot takes the fifth logon entry; at most five logon
                            // parameters are copied, and any further ones are ignored.
                            ActiveUser.XParameters[ClientSettings.Parameters.XParameterXFlexParameter5] = hostApp.ParamsForLogon.Skip(4).FirstOrDefault().Value;
                        }

                    }
                    // additional environment variables
                    if (ActiveUser?.XParameters.Contains("CompanyID") == true)
                    {
                        ListLabel2.Variables.Add("CompanyID", Convert.ToString(ActiveUser.XParameters["CompanyID"]));
                    }
                } else
                {
                    // adding given LL-variables/parameters
                    foreach (var varFieldValue in dashBoardVariables)
                    {
                        // Any exception from adding one variable is swallowed, so the remaining
                        // tuples are still added.
                        try
                        {
                            ListLabel2.Variables.Add(varFieldValue.Item1, Convert.ToString(varFieldValue.Item2));
                        }
                        catch
                        {
                            // do nothing here
                        }
                    }
                    


                }
                // This runs whatever the dashboard branch did. Here XSystemImage gets the XSystem
                // value as text, whereas the table-fetching overloads further down put
                // Resources.SetupIcon there only when XSystem equals 1.
                if (ActiveUser != null)
                {
                    if (ActiveUser.XParameters.Contains("XSystem"))
                    {
                        ListLabel2.Variables.Add("XSystemImage", Convert.ToString(ActiveUser.XParameters["XSystem"]));
                    }
                    if (ActiveUser.XParameters.Contains("CompanyID"))
                    {
                        ListLabel2.Variables.Add("CompanyID", Convert.ToString(ActiveUser.XParameters["CompanyID"]));
                    }
                }

                ListLabel2.ProjectRelease();

                // The design path is resolved only after the data and variables are in place, and
                // the same path is used for both print calls below.
                var picFilePath = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, false);

                // The first call prints in preview mode with the EmptyWait box and the title
                // "Velsalia Preview".
                ListLabel2.Print(LlProject.List, picFilePath, false, LlPrintMode.Preview, LlBoxType.EmptyWait, "Velsalia Preview", true, strFileID);

                // Property 107 is set to 0 between the preview and the normal print, and set to 5
                // again once the normal print has returned.
                ListLabel2.PrintingSetLLProperty(LlProject.List, picFilePath, 107, 0); // Taskbar Status Grafik anzeigen

                // Asking for the printer dialog replaces the caller's settings with a new
                // PrinterSettings on the default printer. Otherwise the caller's settings are
                // passed on, even when null, under the null-forgiving operator.
                if (showPrinterDialog == true)
                {
                    printerSettings = new PrinterSettings();
                }

                // The second call prints in normal mode with no box, reusing the same file id as
                // the preview.
                ListLabel2.Print(LlProject.List, picFilePath, false, LlPrintMode.Normal, LlBoxType.None,
                    "Velsalia Print", false, strFileID, printerSettings!, pageSettings!, true);
                //printing finished, use old Property value
                ListLabel2.PrintingSetLLProperty(LlProject.List, picFilePath, 107, 5); // Taskbar Status Grafik anzeigen
            }
            catch (ListLabelException lle)
            {
                // A user abort is not logged; every other engine error is logged with the object
                // name in brackets, for example "[Invoice] <message>".
                if (!(lle is LL_User_Aborted_Exception))
                {
                    var txt = $"[{objectName}] {lle.Message}";
                    Velrinex.Client.Common.Logging.Log.LogAtLevel(this, txt, LogLevel.Error, null, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                }

                // Unlike PrintReport, engine errors are rethrown here, so the caller has to handle
                // them, aborts included.
                throw;
            }
            catch (Exception ex)
            {
                // Exceptions that do not come from the engine are logged and rethrown.
                this.LogError(ex, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                throw;
            }
        }

        /// <summary>
        /// Same flow as the fetching overload, but for a table supplied by the caller: nothing is
        /// loaded from the server, no single-logon parameters are copied and no XSystemImage
        /// variable is set.
        /// </summary>
        public async Task Print(string objectName, string printDesignGuid, ServerConnectorDataTable table, bool bLabel, bool showPrinterDialog, PrinterSettings? printerSettings, PageSettings? pageSettings, cFields? additionalFields, IEnumerable<Tuple<string, string>>? dashBoardVariables)
        {
            try
            {
                string strFileID = "ReportProject";

                serverConnector ??= ConnectorProvider.GetConnector();

                // The provider is named Resources.ReportDataName here, while the fetching
                // overloads name it after objectName.
                ReportDataProvider dataprovider = new ReportDataProvider(Resources.ReportDataName, table, false, null);

                ListLabel2.SetDataBinding(dataprovider, Resources.ReportDataName);

                if (dashBoardVariables == null)
                {
                    // additional environment variables
                    if (ActiveUser?.XParameters.Contains("CompanyID") == true)
                    {
                        ListLabel2.Variables.Add("CompanyID", Convert.ToString(ActiveUser.XParameters["CompanyID"]));
                    }
                }
                else
                {
                    // adding given LL-variables/parameters
                    foreach (var varFieldValue in dashBoardVariables)
                    {
                        // A failure to add one tuple is swallowed, so the remaining tuples are
                        // still processed.
                        try
                        {
                            ListLabel2.Variables.Add(varFieldValue.Item1, Convert.ToString(varFieldValue.Item2));
                        }
                        catch
                        {
                            // do nothing here
                        }
                    }



                }

                ListLabel2.ProjectRelease();

                var picFilePath = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, false);

                ListLabel2.Print(LlProject.List, picFilePath, false, LlPrintMode.Preview, LlBoxType.EmptyWait, "Velsalia Preview", true, strFileID);

                ListLabel2.PrintingSetLLProperty(LlProject.List, picFilePath, 107, 0); // Taskbar Status Grafik anzeigen

                // The printer settings rule is the same as in the fetching overload: the dialog
                // flag means a new default PrinterSettings.
                if (showPrinterDialog == true)
                {
                    printerSettings = new PrinterSettings();
                }

                ListLabel2.Print(LlProject.List, picFilePath, false, LlPrintMode.Normal, LlBoxType.None,
                    "Velsalia Print", false, strFileID, printerSettings!, pageSettings!, true);
                //printing finished, use old Property value
                ListLabel2.PrintingSetLLProperty(LlProject.List, picFilePath, 107, 5); // Taskbar Status Grafik anzeigen

            }
            catch (ListLabelException lle)
            {
                if (!(lle is LL_User_Aborted_Exception))
                {
                    var txt = $"[{objectName}] {lle.Message}";
                    Velrinex.Client.Common.Logging.Log.LogAtLevel(this, txt, LogLevel.Error, null, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                }

                throw;
            }
            catch (Exception ex)
            {
                this.LogError(ex, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                throw;
            }
        }

        /// <summary>
        /// Forwards all of its arguments to the overload that takes an additional-variables
        /// dictionary plus dashboard tuples, with the tuples set to null.
        /// </summary>
        public async Task Print(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cFilter? filter, cOrderBy? orderBy, bool bFirst, bool bLabel, bool showPrinterDialog, PrinterSettings printerSettings, PageSettings pageSettings, cFields? additionalFields, Dictionary<string, object> additionalVariables)
        {
            await Print(objectName, printDesignGuid, listUniqueFieldValues, filter, orderBy, bFirst, bLabel, showPrinterDialog, printerSettings, pageSettings, additionalFields, additionalVariables, dashBoardVariables: null);
        }

        /// <summary>
        /// Forwards to the overload that takes unique field values and dashboard tuples, keeping
        /// filter, order, flags, settings and fields as they are.
        /// </summary>
        public async Task Print(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cFilter? filter, cOrderBy? orderBy, bool bFirst, bool bLabel, bool showPrinterDialog, PrinterSettings printerSettings, PageSettings? pageSettings, cFields? additionalFields, Dictionary<string, object> additionalVariables, IEnumerable<Tuple<string, string>>? dashBoardVariables)
        {
            await Print(objectName, printDesignGuid, listUniqueFieldValues, filter, orderBy, bFirst,
                bLabel, showPrinterDialog, printerSettings, pageSettings, additionalFields, dashBoardVariables);
        }

        /// <summary>
        /// Forwards to the unique-field overload with dashboard tuples set to null.
        /// </summary>
        public async Task Print(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cFilter? filter, cOrderBy? orderBy, bool bFirst, bool bLabel, bool showPrinterDialog, PrinterSettings printerSettings, PageSettings? pageSettings, cFields? additionalFields)
        {
            await Print(objectName, printDesignGuid, listUniqueFieldValues, filter, orderBy, bFirst, bLabel, showPrinterDialog, printerSettings, pageSettings, additionalFields, dashBoardVariables: null);
        }

        /// <summary>
        /// The main unique-field print. It first requires a positive row count, then loads the
        /// filtered rows, sets the variables, binds the data, and runs a preview print followed by
        /// a normal print.
        /// </summary>
        public async Task Print(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cFilter? filter, cOrderBy? orderBy, bool bFirst, bool bLabel, bool showPrinterDialog, PrinterSettings printerSettings, PageSettings pageSettings, cFields? additionalFields, IEnumerable<Tuple<string, string>>? dashBoardVariables)
        {
            try
            {
                // warning in case filter not contains all unique fields!
                var rowCount = 0;

                // Only entries with a non-empty XTable trigger a row-count query, and the loop
                // stops at the next such entry once a count above 0 has been seen. An empty list,
                // or a list in which no entry has an XTable, leaves rowCount at 0.
                foreach (var unique in listUniqueFieldValues)
                {
                    var dbObject = string.IsNullOrEmpty(unique.XTable) ? null : unique.XTable;
                    if (dbObject == null)
                    {
                        continue;
                    }

                    if (rowCount > 0)
                    {
                        break;
                    }

                    rowCount = await Core.Data_GetMetaDataRowCountAsync();
                }

                // With a count of 0, the user sees a message box and the method returns without
                // printing or throwing.
                if (rowCount == 0)
                {
                    var t = Program.Localized($"Hmm...{Environment.NewLine}{Environment.NewLine}Your setting don't allow to open the selected data.");
                    ClientMethods.ShowMessageBox(t, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, "Print labels");
                    return;
                }

                serverConnector ??= ConnectorProvider.GetConnector();

                // The additional fields are sent to the server as their ToString() text; null
                // fields send null.
                var reportTable = await serverConnector.GetObjectsAsync(ConnectorProvider.Environment, objectName, false, filter, additionalFields?.ToString());

                VelrinexListLabel? obj = await VelrinexListLabelProvider.GetVelrinexListLabel();

                // The provider also gets the additional field values as a list, or null when no
                // fields were given.
                ReportDataProvider dataprovider = new ReportDataProvider(objectName, reportTable, false, additionalFields?.Values.ToList());

                // Without an active user, the engine keeps whatever user name it already had.
                ListLabel2.UserName = ActiveUser?.UserName ?? ListLabel2.UserName;

                // The core is initialised with the engine's current language before any variables
                // are added.
                Core.Init(ListLabel2.Language);

                string strFileID = "ReportProject";

                if (ActiveUser != null)
                {
                    // XSystemImage is added only when XSystem converts to the integer 1. A value
                    // that cannot be converted throws, and the general catch below logs it and
                    // rethrows it.
                    if (ActiveUser.XParameters.Contains("XSystem") && (Convert.ToInt32(ActiveUser.XParameters["XSystem"]) == 1))
                    {
                        ListLabel2.Variables.Add("XSystemImage", Resources.SetupIcon);
                    }
                }

                if (dashBoardVariables != null)
                {
                    foreach (var varFieldValue in dashBoardVariables)
                    {
                        try
                        {
                            // Tuple values are added as the strings they already are, and a
                            // failing entry is skipped so the remaining ones are still added.
                            ListLabel2.Variables.Add(varFieldValue.Item1, varFieldValue.Item2);
                        }
                        catch
                        {
                            // do nothing here
                        }
                    }
                }


                if (ActiveUser?.XParameters.Contains("CompanyID") == true)
                {
                    ListLabel2.Variables.Add("CompanyID", Convert.ToString(ActiveUser.XParameters["CompanyID"]));
                }

                // The data is bound after the variables are set here, while the other Print
                // overloads call it before setting them.
                ListLabel2.SetDataBinding(dataprovider, Resources.ReportDataName);

                // The dialog flag swaps in a new default PrinterSettings; otherwise the caller's
                // settings, possibly null, reach the normal print.
                if (showPrinterDialog == true)
                {
                    printerSettings = new PrinterSettings();
                }


                //try with table (dataset), so that hitlisting is possible...
                ListLabel2.ProjectRelease();

                // The design is resolved after ProjectRelease, and the same path serves both print
                // calls.
                string picFilePath = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, false);

                ListLabel2.Print(LlProject.List, picFilePath, false, LlPrintMode.Preview, LlBoxType.EmptyWait, 
                    "Velsalia Preview", true, strFileID);

                ListLabel2.PrintingSetLLProperty(LlProject.List, picFilePath, 107, 0); // Taskbar Status Grafik anzeigen

                
                // The normal print reuses the "ReportProject" file id from the preview.
                ListLabel2.Print(LlProject.List, picFilePath, false, LlPrintMode.Normal, LlBoxType.None,
                    "Velsalia Print", false, strFileID, printerSettings!, pageSettings!, true);

                //printing finished, use old Property value
                ListLabel2.PrintingSetLLProperty(LlProject.List, picFilePath, 107, 5); // Taskbar Status Grafik anzeigen

            }
            catch (ListLabelException lle)
            {
                // The error handling matches the other Print overloads: a user abort is not
                // logged, and every engine error is rethrown.
                if (!(lle is LL_User_Aborted_Exception))
                {
                    var txt = $"[{objectName}] {lle.Message}";
                    Velrinex.Client.Common.Logging.Log.LogAtLevel(this, txt, LogLevel.Error, null, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                }

                throw;
            }
            catch (Exception ex)
            {
                this.LogError(ex, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                throw;
            }
        }

        [UsedByPlugins]
        public async Task Print(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy? orderBy, bool bFirst, bool bLabel, bool showPrinterDialog, PrinterSettings printerSettings, PageSettings? pageSettings, cFields? additionalFields)
        {
            await Print(objectName, printDesignGuid, listUniqueFieldValues, null, orderBy, bFirst, bLabel, showPrinterDialog, printerSettings, pageSettings, additionalFields);
        }

        public async Task Print(string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy? orderBy, bool bFirst, bool bLabel, bool showPrinterDialog, PrinterSettings printerSettings, PageSettings? pageSettings, cFields? additionalFields, IEnumerable<Tuple<string, string>>? dashBoardVariables)
        {
            await Print(objectName, printDesignGuid, listUniqueFieldValues, null, orderBy, bFirst, bLabel, showPrinterDialog, printerSettings, pageSettings!, additionalFields, dashBoardVariables);
        }

        /// <summary>
        /// Prints a table supplied by the caller in the same preview-then-normal sequence. The
        /// dashboard tuples go into the shared environment variables rather than into the report
        /// variables.
        /// </summary>
        public async Task PrintBI(string objectName, string printDesignGuid, ServerConnectorDataTable table, bool bLabel, bool showPrinterDialog, PrinterSettings? printerSettings, PageSettings? pageSettings, cFields cFields, IEnumerable<Tuple<string, string>>? dashBoardVariables)
        {
            try
            {
                string strFileID = "ReportProject";

                if (dashBoardVariables != null)
                {
                    // Each key is removed before it is added, so a tuple replaces any existing
                    // entry with the same name. These entries stay in
                    // ConnectorProvider.Environment after this method returns.
                    foreach (var v in dashBoardVariables)
                    {
                        ConnectorProvider.Environment.EnvironmentVariables.Remove(v.Item1);
                        ConnectorProvider.Environment.EnvironmentVariables.Add(v.Item1, v.Item2);
                    }
                }

                serverConnector ??= ConnectorProvider.GetConnector();

                VelrinexListLabel? obj = await VelrinexListLabelProvider.GetVelrinexListLabel();

                ReportDataProvider dataprovider = new ReportDataProvider(objectName, table, false, null);

                // User name, core initialisation and the XSystem and CompanyID variables follow
                // the same rules as the unique-field overload.
                ListLabel2.UserName = ActiveUser?.UserName ?? ListLabel2.UserName;

                Core.Init(ListLabel2.Language);

                if (ActiveUser != null)
                {
                    if (ActiveUser.XParameters.Contains("XSystem") && (Convert.ToInt32(ActiveUser.XParameters["XSystem"]) == 1))
                    {
                        ListLabel2.Variables.Add("XSystemImage", Resources.SetupIcon);
                    }
                }

                if (ActiveUser?.XParameters.Contains("CompanyID") == true)
                {
                    ListLabel2.Variables.Add("CompanyID", Convert.ToString(ActiveUser.XParameters["CompanyID"]));
                }

                ListLabel2.SetDataBinding(dataprovider, Resources.ReportDataName);

                // Asking for the printer dialog discards the caller's printer settings in favour
                // of a new default PrinterSettings.
                if (showPrinterDialog == true)
                {
                    printerSettings = new PrinterSettings();
                }

                var fileNameWithPath = GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, false);

                // This path goes straight from resolving the design to the preview print; no
                // ProjectRelease call comes before it.
                ListLabel2.Print(LlProject.List, fileNameWithPath, false, LlPrintMode.Preview, LlBoxType.EmptyWait,
                    "Velsalia Preview", true, strFileID);

                ListLabel2.PrintingSetLLProperty(LlProject.List, fileNameWithPath, 107, 0); // Taskbar Status Grafik anzeigen

                ListLabel2.Print(LlProject.List, fileNameWithPath, false, LlPrintMode.Normal, LlBoxType.None,
                    "Velsalia Print", false, strFileID, printerSettings!, pageSettings!, true);

                //printing finished, use old Property value
                ListLabel2.PrintingSetLLProperty(LlProject.List, fileNameWithPath, 107, 5); // Taskbar Status Grafik anzeigen

            }
            catch (ListLabelException lle)
            {
                if (!(lle is LL_User_Aborted_Exception))
                {
                    var txt = $"[{objectName}] {lle.Message}";
                    Velrinex.Client.Common.Logging.Log.LogAtLevel(this, txt, LogLevel.Error, null, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                }

                throw;
            }
            catch (Exception ex)
            {
                this.LogError(ex, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                throw;
            }
        }

        /// <summary>
        /// Prints labels for the articles whose quantity is above 0. It first checks through a REST
        /// count query that the user can see rows, then binds the object's table and prints with
        /// PrintCurHitsL.
        /// </summary>
        public async Task PrintLabels(string objectName, string printDesignGuid, List<LabelQuantity> labelQuantities, IEnumerable<Tuple<string, string>>? dashBoardVariables)
        {
            try
            {
                string wherestat = null;

                string strFileID = "ReportProject";

                var wc = "";
                // Entries whose quantity is 0 or less are left out of the filter. For GUIDs g1 and
                // g2 the text built here is "[GUID] = 'g1' OR [GUID] = 'g2'".
                foreach (var ri in labelQuantities.Where(a => a.Quantity > 0))
                {
                    if (!string.IsNullOrEmpty(wc))
                    {
                        wc += " OR ";
                    }

                    // Each article is picked by its GUID.
                    string v = ri.GUID;
                    wc += $"[GUID] = '{v}'";
                   
                }

                // Here a new connector is always taken, replacing any earlier one, rather than
                // reusing an existing one.
                serverConnector = ConnectorProvider.GetConnector();

                // If no entry has a positive quantity, wherestat stays null; null interpolates as
                // empty text, so the URL carries no filter.
                if (!string.IsNullOrEmpty(wc))
                {
                    wherestat = $"&tfilters[<AND>][<OR>][{wc}]";
                }

                // For the two GUIDs above, the query becomes
                // "getcount=true&tfilters[<AND>][<OR>][[GUID] = 'g1' OR [GUID] = 'g2']".
                string url = $"{objectName}/longsearchdialog/getobjects/json?getcount=true{wherestat}";       

                string tableString = "";

                // The count request is posted with an empty body, and the JSON response is read as
                // a dictionary.
                RestResponse response = await call<string>($"{url}", tableString, Method.Post);
                var responseValue = response.Content;

                Dictionary<string, object>? rowDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseValue);
                
                // A null dictionary, or one without a TableRows key, ends the method silently,
                // with no message shown.
                if (rowDictionary?.TryGetValue("TableRows", out object? value) != true)
                {
                    return;
                }
               
                ArrayList obList = (ArrayList)value;

                // An empty or null row list means the user may not see the data, so a message box
                // is shown instead of printing.
                if ((obList?.Count ?? 0) == 0)
                {
                    var t = Program.Localized($"Hmm...{Environment.NewLine}{Environment.NewLine}Your setting doesn't allow to open the selected data.");
                    ClientMethods.ShowMessageBox(t, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, "Print labels");
                    return;
                }

                // The report table is fetched with a null filter; the GUID filter above is used
                // only for the row check.
                var reportTable = await serverConnector.GetObjectsAsync(ConnectorProvider.Environment, objectName, false, null);

                // The table is renamed to Resources.ReportDataName, the same name that
                // SetDataBinding uses below.
                reportTable.Table.TableName = Resources.ReportDataName;

                ReportDataProvider dataprovider = new ReportDataProvider(objectName, reportTable, false, null);

                ListLabel2.UserName = ActiveUser?.UserName ?? ListLabel2.UserName;

                Core.Init(ListLabel2.Language);


                if (ActiveUser != null)
                {
                    if (ActiveUser.XParameters.Contains("XSystem") && (Convert.ToInt32(ActiveUser.XParameters["XSystem"]) == 1))
                    {
                        ListLabel2.Variables.Add("XSystemImage", Resources.SetupIcon);
                    }
                }

                if (dashBoardVariables != null)
                {
                    foreach (var varFieldValue in dashBoardVariables)
                    {
                        try
                        {
                            ListLabel2.Variables.Add(varFieldValue.Item1, varFieldValue.Item2);
                        }
                        catch
                        {
                            // do nothing here
                        }
                    }
                }


                if ( ActiveUser?.XParameters.Contains("CompanyID") == true)
                {
                    ListLabel2.Variables.Add("CompanyID", Convert.ToString(ActiveUser.XParameters["CompanyID"]));
                }

                ListLabel2.SetDataBinding(dataprovider, Resources.ReportDataName);

                 // Pages are set to be spaced side by side before PrintCurHitsL prints the design
                 // with the "Fenvatec Preview" title and the EmptyWait box.
                 ListLabel2.SpacePagesSideBySide = true;

                ListLabel2.PrintCurHitsL(LlProject.List, GetDefaultDesignFileNameWithCheck(objectName, printDesignGuid, false), "Fenvatec Preview", LlBoxType.EmptyWait, strFileID);
            }
            catch (ListLabelException lle)
            {
                if (!(lle is LL_User_Aborted_Exception))
                {
                    var txt = $"[{objectName}] {lle.Message}";
                    Velrinex.Client.Common.Logging.Log.LogAtLevel(this, txt, LogLevel.Error, null, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                }

                throw;
            }
            catch (Exception ex)
            {
                this.LogError(ex, $"{nameof(VelrinexListLabel)}.{nameof(PrintReport)}");
                throw;
            }
        }

        /// <summary>
        /// Drops the connector and disposes the engine. A second call finds ListLabel2 already null
        /// and skips Dispose through the ?. operator; any print call after this one fails when it
        /// reaches ListLabel2 or Core.
        /// </summary>
        [UsedByPlugins]
        public void Dispose()
        {
            serverConnector = null;

            ListLabel2?.Dispose();
            ListLabel2 = null;
        }

        /// <summary>
        /// Holds a VelrinexListLabel instance together with a Handled flag. Both properties read
        /// and write their backing fields directly, with no checks.
        /// </summary>
        public class OnRegisterLLFunctionsArgs
        {
            private VelrinexListLabel listLabel;
            private bool handled;

            public VelrinexListLabel ListLabel
            {
                get => listLabel;
                set => listLabel = value;
            }

            public bool Handled
            {
                get => handled;
                set => handled = value;
            }
        }

        public partial class EventListLabelGetAdditionalFields
        {
            /// <summary>
            /// Only ObjectName has a property in this part of the class; the other fields here have
            /// no accessor in this part.
            /// </summary>
            private string objectName;
            private bool bLabel;
            private bool bDesign;
            private cFields additionalFields;
            private bool handledFlag;
            private List<LabelQuantity> labelQuantities;

            public string ObjectName
            {
                get => objectName;
                set => objectName = value;
            }
        }
    }
}
