/*
 * Loads a stored field value from the server into this control's editor, and can re-run the
 * control's initialization on request. DoLoadData queries rows whose cf_cid matches the given
 * record id, then routes the value by control type: code-style types fill the syntax editor, while
 * RTF and HTML fill the rich text box and pass its document to Definition. Reinitialize marks the
 * control changed and queues BeginInitAsync on the dispatcher. Both methods catch and log their
 * own errors.
 */
using System;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Forms;
using Velrinex.Client.Common.ServerConnector;
using DevExpress.Xpf.Editors;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Interaction logic for VelrinexControlField.xaml
/// </summary>
public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
{
    /// <summary>
    /// Being async void, no caller can observe its exceptions, so every failure must be caught and
    /// logged here.
    /// </summary>
    private async void Reinitialize()
    {
        try
        {
            // Returns silently until the control has been initialized once, so nothing is marked
            // changed or re-run before then.
            if (!this.isInitialized)
                return;
            this.SetChanged(true);
            await this.Dispatcher.RunAsync(this.BeginInitAsync, true);
        }
        catch (Exception ex)
        {
            this.LogError(ex, "Reinitialize");
        }
    }

    protected async Task DoLoadData(string recordGuid, IServerConnector connector)
    {
        try
        {
            this.LogDebug("Loading data ...", null, "DoLoadData");
            cFilter filterTable = new cFilter();
            filterTable.Comparisons.Add(new cFilterComparison("cf_cid", eFieldComparison.Equal, recordGuid));
            ServerConnectorDataTable dat = new ServerConnectorDataTable(connector, "velrinex.controlfields.getall");
            await dat.Open(filterTable, null);
            // With no matching row, the editors keep their current contents and the control is not
            // marked changed.
            if (dat.RowCount > 0)
            {
                eControlType controlType = this.ControlType;
                switch (controlType)
                {
                    case eControlType.Memo:
                    case eControlType.CodeEditor:
                    case eControlType.Sql:
                    case eControlType.Xml:
                    case eControlType.Json:
                    case eControlType.CSharp:
                    case eControlType.JavaScript:
                    case eControlType.CSS:
                        // Code-style editors only accept plain values; a row flagged as RTF is
                        // skipped and leaves the editor untouched.
                        if (!Convert.ToBoolean(dat.Item("cf_isrtf")))
                        {
                            this.syntaxEditor.Text = dat.Item("cf_value").ToString();
                            this.SetChanged(true);
                        }
                        break;
                    case eControlType.RTF:
                    case eControlType.HTML:
                        if (Convert.ToBoolean(dat.Item("cf_isrtf")))
                            this.rtfBox.RtfText = dat.Item("cf_rtfvalue").ToString();
                        else
                            this.rtfBox.PlainText = dat.Item("cf_value").ToString();
                        // Runs whichever text property was set, so Definition always receives the
                        // box's current document.
                        this.Definition.Document = this.rtfBox.Document;
                        this.SetChanged(true);
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            this.LogError(ex, "DoLoadData");
            // Besides logging, the error is shown to the user with an information icon.
            VelrinexMessageBox.Show("Error loading data!\n\n" + ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
        }
    }
}
