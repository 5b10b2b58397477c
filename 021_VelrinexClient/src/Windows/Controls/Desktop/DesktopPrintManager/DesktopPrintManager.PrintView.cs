/*
 * Starts a print preview for a report by passing the first available source of unique field values
 * to CreatePrintPreviewDocument. The sources are checked in a fixed order: the active report, the
 * design setting's report, the design setting with the print selection, report-type grid metadata,
 * and finally the print selection. The shorter overload defaults encryptFile to true.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database.Types;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;

public partial class DesktopPrintManager
{
    /// <summary>
    /// Forwards to the four-argument overload with encryptFile set to true.
    /// </summary>
    private async Task PrintReport(
        string guid,
        PrintType printType,
        bool bLabel)
    {
        await PrintReport(guid, printType, bLabel, true);
    }

    private async Task PrintReport(
        string guid,
        PrintType printType,
        bool bLabel,
        bool encryptFile)
    {
        // The first source that is present wins, and each branch returns, so later sources are
        // never consulted.
        if (ActiveReport != null)
        {
            await CreatePrintPreviewDocument(
                guid,
                printType,
                bLabel,
                encryptFile,
                ActiveReport.UniqueFieldValues);
            return;
        }

        if (DesignSetting != null)
        {
            if (DesignSetting.Report != null)
            {
                await CreatePrintPreviewDocument(
                    guid,
                    printType,
                    bLabel,
                    encryptFile,
                    DesignSetting.Report.UniqueFieldValues);
                return;
            }

            // The design setting has no report, so the preview uses DesignSetting.Guid instead of
            // the guid argument, together with the print selection's object name and value list.
            var objectName = PrintSelection.ObjectName;
            var listUniqueFieldValues = PrintSelection.ListUniqueFieldValues;

            await CreatePrintPreviewDocument(
                DesignSetting.Guid,
                printType,
                bLabel,
                encryptFile,
                objectName,
                listUniqueFieldValues,
                true);
            return;
        }

        // Grid metadata is used only when its grid type is Report; any other grid type falls
        // through.
        if (GridMetadata != null && GridMetadata.GridType == GridType.Report)
        {
            await CreatePrintPreviewDocument(
                guid,
                printType,
                bLabel,
                encryptFile,
                GridMetadata.UniqueFieldValues);
            return;
        }

        // This is the fallback when there is no active report, no design setting and no report
        // grid.
        await CreatePrintPreviewDocument(
            guid,
            printType,
            bLabel,
            encryptFile,
            PrintSelection.ObjectName,
            PrintSelection.ListUniqueFieldValues,
            true);
    }
}
