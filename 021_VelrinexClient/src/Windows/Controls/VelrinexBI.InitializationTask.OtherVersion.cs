/*
 * Shows a waiting dialog, loads the report when the tree view's first item is a ReportObject, logs
 * load failures, then closes the dialog.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using System;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBI : UserControl, IPluginObject
    {
        private async void InitializationTask()
        {
            waitingDialog = new LoadingControl.WaitingDialog();
            waitingDialog.Show();
            // The exact type match means subclasses of ReportObject skip loading; the null and
            // count checks guard Model[0].
            if (treeListView1.Model != null && treeListView1.Model.Count > 0 && treeListView1.Model[0].GetType() == typeof(ReportObject))
            {
                try
                {
                    await LoadReportAsync();
                }
                catch (Exception ex)
                {
                    LoggerHelper.LogError(this, ex, "InitializationTask Error");
                }
            }
            // Also reached after a logged load failure, since that exception is caught.
            waitingDialog.Close();
        }
    }
}
