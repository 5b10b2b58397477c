/*
 * Exports a saved design report to a file the user picks. It resolves the object's design setting
 * and printer and paper settings, asks for a target path with a save dialog, and renders the
 * report table into that file. PrintSavedDesignReport only forwards to SendReport. The result is
 * false when design settings are missing, the dialog is cancelled, the path is empty or rendering
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Basics;
using System.Windows;
using Microsoft.Win32;
using System.Net.Mail;
using System.Security.AccessControl;
using Velrinex.Client.Common.Parsing;
using Velrinex.Database;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Common.DataLayer;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        public async Task<bool> PrintSavedDesignReport(string guid, string reportName, Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnectorDataTable reportTable, bool secureExport)
        {
            return await SendReport(guid, reportName, reportTable, secureExport);
        }

        public async Task<bool> SendReport(string guid, string reportName, IServerConnectorDataTable reportTable, bool secureExport)
        {
            this.LogInfo("<unreadable string 232006>", null, "<unreadable string 232072>");

            VelrinexListLabel reportLayout = new VelrinexListLabel(FullLabelName);

            // Without design settings nothing can be rendered, so the method stops before any
            // dialog is shown.
            if (DesignSettings == null)
                return false;

            try
            {
                // The grid's layout name is used first; the business object's name is used only
                // when there is no parent grid or its layout name is null.
                string objectName = ParentGrid?.LayoutName ?? businessObject.Name;
                string settingKey = ReportLayoutHelpers.GetDesignSettingKey(objectName, guid, false);

                // Both settings are awaited before the dialog opens. Exceptions from them are not
                // caught here and propagate after the finally block runs.
                IObjectDesignSetting labelObjectSetting = await GetObjectDesignSetting(guid, objectName, settingKey, false);
                List<Tuple<string, string>> printerPaperSettings = await GetPrinterPaperSettings(labelObjectSetting);

                SaveFileDialog saveFileDialog = new SaveFileDialog() { Title = Resources.ExportReport, FileName = reportName + exportReportFileExpansion };
                saveFileDialog.DefaultExt = exportReportFileExpansion;
                saveFileDialog.Filter = Resources.ReportExportFilter;

                bool? exportAsFile = saveFileDialog.ShowDialog();

                // A false or null result (dialog cancelled) skips the export and falls through to
                // the final return false.
                if (exportAsFile == true)
                {
                    #region Layout-Datei suchen

                    List<string> layoutFiles = ReportLayoutHelpers.FilterLayoutFiles(reportLayout.LayoutFiles, settingKey);
                    // If any layout file for this setting key has a GUID-format name, the report
                    // name is replaced before rendering.
                    if (layoutFiles.Any(IsValidGuidFormat))
                        reportName = "<unreadable string 28758>";

                    #endregion

                    try
                    {
                        var file = saveFileDialog.FileName;

                        if (file.Length > 0)
                        {
                            VelrinexListLabel labelRenderReport = new VelrinexListLabel(FullLabelName);

                            bool reportCreateState = ReportRenderHelpers.TryRenderReport(labelRenderReport, reportTable, objectName, reportName, DesignSettings.DesignSettingDataFull, file, secureExport, this.VelrinexBI?.fields, printerPaperSettings);

                            labelRenderReport.ModifyObject();  // Output-Bericht wieder schließen

                            return reportCreateState;
                        }

                        return false;
                    }
                    catch (Exception ex)
                    {
                        // Render errors are logged and shown to the user, then returned as false
                        // instead of propagating.
                        LogError(ex, "<unreadable string 232072>");
                        Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(string.Format(Resources.MessageErrorModifyReport, ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                        return false;
                    }
                }
            }
            finally
            {
                // This runs on every path through the try, including the returns inside it.
                reportLayout?.ModifyObject();
            }

            return false;
        }
    }
}
