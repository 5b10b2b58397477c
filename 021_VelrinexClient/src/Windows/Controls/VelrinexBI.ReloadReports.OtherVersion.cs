/*
 * Reloads the report list of this partial user control behind a waiting dialog; the grid-view
 * button also opens a PDF print preview of the focused report. Both handlers store a new
 * WaitingDialog in the shared waitingDialog field, show it, mark the control busy, await
 * LoadReports and then close the dialog. Exceptions are caught in the handlers and shown through
 * ShowVelrinexError with a German message.
 */
using DevExpress.Xpf.Printing;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Velrinex.Client.Windows.Controls.Desktop;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;
using DevExpress.Mvvm;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using DevExpress.Mvvm.Native;
using LoadingControl;
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBI : UserControl, IPluginObject
    {
        /// <summary>
        /// Berichte mit Warteanzeige neu laden
        /// </summary>
        private async void ReloadReports()
        {
            try
            {
                // Each call replaces whatever dialog the waitingDialog field held before.
                waitingDialog = new WaitingDialog();
                DesktopHelper.ShowWaitElement(waitingDialog);
                DesktopHelper.SetBusy(this);
                // Because the method is async void, exceptions from LoadReports cannot reach a
                // caller, so the catch below is where they are handled.
                await LoadReports();
                waitingDialog.Close();
            }
            catch (Exception ex) { this.ShowVelrinexError(ex, "Fehler beim Laden der Berichte"); }
        }

        /// <summary>
        /// Gridansicht ausgewählt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void bTemplate_Grid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                waitingDialog = new WaitingDialog();
                DesktopHelper.ShowWaitElement(waitingDialog);
                DesktopHelper.SetBusy(this);
                await LoadReports();
                waitingDialog.Close();
                // Reads column 0 of the focused tree row; the as cast yields null for any
                // non-ReportObject value, and then nothing more happens.
                ReportObject? currentReport = treeListView1.GetRowValue(treeListView1.FocusedRowHandle, 0) as ReportObject;
                if (currentReport != null)
                {
                    // The preview opens only when the grid shows at least one row; otherwise the
                    // message is ReportTexts.NoData followed directly by the report name, with no
                    // separator.
                    if (dataGrid.VisibleRowCount > 0)
                        await DesktopPrintManager.ShowPrintPreview(ParentDesktop.Window, currentReport.FileName, DesktopPrintManager.PrintType.PDF, suppressOSLegacyPrintDialog: false, suppressPrintDialog: false, PrintLink);
                    else
                        MessageBox.Show(string.Concat(ReportTexts.NoData, currentReport.Name));
                }
            }
            catch (Exception ex) { this.ShowVelrinexError(ex, "Fehler bei der Erstellung der Gridansicht"); }
        }
    }
}
