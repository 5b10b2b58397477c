/*
 * Two mouse-button handlers load report data behind a waiting dialog, then print or preview the
 * report archive in ReportData.Zip. Both keep one order: create the dialog, call PrepareLoading,
 * await LoadData, refresh dataGrid, close the dialog, and only then take the first row of
 * treeListView1 as the report. The waitingDialog field is shared with the rest of the partial
 * class, and any exception goes to ErrorHandler with a code distinct to each handler.
 */
using DevExpress.DataAccess.ConnectionParameters;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Controls.Desktop;
using ValueType = Velrinex.Client.Common.DataLayer.ServerClasses.DataClasses.ValueType;
using System.Diagnostics.CodeAnalysis;
using Velrinex.Client.Common.Json;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexBI.xaml
    /// </summary>
    public partial class VelrinexBI : UserControl, IPluginObject
    {
        /// <summary>
        /// Prints the report named by the first tree row, but only when the refreshed grid shows at
        /// least one row.
        /// </summary>
        private async void ShowInPrintTabSample(object sender, MouseButtonEventArgs e)
        {
            try
            {
                waitingDialog = new LoadingControl.WaitingDialog();
                waitingDialog.Focus();
                PrepareLoading();
                await LoadData();
                // The grid is refreshed only after LoadData finishes, so VisibleRowCount below
                // counts the newly loaded rows.
                dataGrid.RefreshData();
                waitingDialog.Close();
                // Row handle 0 is the first row; if the tree is empty or that row is not a
                // ReportObject, the handler returns without printing or showing any message.
                ReportObject treeItem = treeListView1.GetRowByRowHandle(0) as ReportObject;
                if (treeItem == null)
                {
                    return;
                }
                if (dataGrid.VisibleRowCount > 0)
                {
                    await DesktopPrintManager.PrintZip(ReportData.Zip, treeItem.Name, DesktopPrintManager.PrintType.Print, false, false, Window.GetWindow(this));
                }
                else
                {
                    // The report name is appended directly to the resource text, so the message is
                    // that text followed by the name.
                    MessageBox.Show(Properties.Resources.NoDataAvailable + treeItem.Name);
                }
            }
            catch (Exception er)
            {
                ErrorHandler.Handle(this, er, "MUC270222023012156", ErrorHandler.Methode.Show);
            }
        }
        /// <summary>
        /// Same flow as ShowInPrintTabSample, but opens a preview and handles the empty grid first
        /// with an early return.
        /// </summary>
        private async void ShowInPreViewSample(object sender, MouseButtonEventArgs e)
        {
            try
            {
                waitingDialog = new LoadingControl.WaitingDialog();
                waitingDialog.Focus();
                PrepareLoading();
                await LoadData();
                dataGrid.RefreshData();
                waitingDialog.Close();
                ReportObject treeItem = treeListView1.GetRowByRowHandle(0) as ReportObject;
                if (treeItem == null)
                {
                    return;
                }
                if (dataGrid.VisibleRowCount <= 0)
                {
                    MessageBox.Show(Properties.Resources.NoDataAvailable + treeItem.Name);
                    return;
                }
                await DesktopPrintManager.PrintZip(ReportData.Zip, treeItem.Name, DesktopPrintManager.PrintType.Preview, false, false, Window.GetWindow(this));
            }
            catch (Exception er)
            {
                ErrorHandler.Handle(this, er, "MUC270222023012157", ErrorHandler.Methode.Show);
            }
        }
    }
}
