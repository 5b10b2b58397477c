/*
 * Lets a user load source text from a chosen file into the detail view, and offers two database
 * checks. The upload handler reads the whole file, switches to edit mode, then loads the text
 * under the busy indicator, and logs and shows any exception. CheckIfDuplicateAsync queries CUSTOM
 * by workflow-state name; CanExecuteAutoDBActions inspects the current object's stored values.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
    private async void Upload_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Shows the open-file dialog; cancelling it ends the handler silently.
            var openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() != true) return;

            var filename = openFileDialog.FileName;
            if (filename.Length == 0) return;

            var reader = new StreamReader(filename);
            var sourceCode = reader.ReadToEnd();
            reader.Close();
            // An empty file stops here, before edit mode is entered, so the view stays unchanged.
            if (sourceCode == string.Empty) return;

            ShowEditMode();
            // Awaiting keeps loading failures inside the try, so they reach the catch below
            // instead of escaping the async void handler.
            await BusyIndicator.RunAsync(() => LoadSourceCodeAsync(sourceCode), true);
        }
        catch (Exception ex)
        {
            ServerComm.Log(this, ex, this.GetType().FullName + "." + MethodExtension.GetCurrentMethod().Name);
            VelrinexMessageBox.Show(Properties.Resources.ErrorOccurred + ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
        }
    }

    public async Task<bool> CheckIfDuplicateAsync(cWorkflowStateMethod wsm)
    {
        var cf = new cFilter();
        // Selects rows whose NAME equals the method's workflow state; the WORKFLOWSTATE column of
        // the match is then read.
        cf.Comparisons.Add(new cFilterComparison("NAME", eFieldComparison.Equal, wsm.WorkflowState));
        var fields = new cFieldNames() { "NAME", "WORKFLOWSTATE" };
        var val = await DbGetValueAsync(fields, "WORKFLOWSTATE", "CUSTOM", cf);
        // A missing row or a non-string value counts as no duplicate.
        if (val == null || !(val is string)) return false;
        // Returns true only when the stored WORKFLOWSTATE is not empty.
        return !string.IsNullOrEmpty(val.ToString());
    }

    protected async Task<bool> CanExecuteAutoDBActions()
    {
        var values = await DbObject.Connector.LoadValuesAsync(DbObject.Guid);
        // Only the presence of a TABLE key matters; its value is never inspected.
        return !values.ContainsKey("TABLE");
    }
}
