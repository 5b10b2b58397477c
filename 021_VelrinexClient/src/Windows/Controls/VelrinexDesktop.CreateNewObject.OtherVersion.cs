/*
 * Creates a database object by asking the server connector to copy an existing record, optionally
 * overriding fields to attach the copy to a contact. The busy indicator is set for the whole
 * operation and cleared in a finally block. On success the data grid is refreshed, the new record
 * is opened and a confirmation is shown. Any exception is logged and reported in a message box
 * instead of being rethrown.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Controls
{
  public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer, IComponentConnector
  {
    public async Task CreateNewObject(
      string copyGuid = "",
      string objectName = "",
      string contactGuid = "")
    {
      this.Log($"{NameLookup.Get(201126)}{copyGuid}{NameLookup.Get(93824)}{objectName}{NameLookup.Get(28676)}", null, NameLookup.Get(201196));
      try
      {
        BusyIndicator.Set(true);
        cFields fields = await Connector.GetObjectFields(objectName, false);
        cFields newFields = new cFields();
        // Overrides apply only when a contact is given, so with the empty default the copy goes to
        // the server with an empty override set. One field is cleared in the fetched definition
        // but never added to newFields, so it is not sent.
        if (contactGuid.Length > 0)
        {
          fields[NameLookup.Get(201236)].Value = null;
          fields[NameLookup.Get(199122)].Value = contactGuid;
          fields[NameLookup.Get(79864)].Value = DateProvider.Now;
          newFields.Add(NameLookup.Get(199122), fields[NameLookup.Get(199122)]);
          newFields.Add(NameLookup.Get(79864), fields[NameLookup.Get(79864)]);
        }
        IServerConnectorDataTable table = await Connector.CopyObjectAsync(objectName, copyGuid, newFields);
        // When DataGrid is null this awaits an already completed task, so the refresh is skipped.
        await (DataGrid?.RefreshAsync(false) ?? Task.CompletedTask);
        // The new record is opened only if the copy returned a table with fields.
        if (table != null && table.Fields.Count > 0)
        {
          VelrinexObject velrinexObject = new VelrinexObject(objectName + NameLookup.Get(201256), objectName, Connector.GetDatabaseObjectCaptionSingular(objectName), true, Convert.ToString(table.Fields[NameLookup.Get(17076)].Value));
          await OpenObjectAsync(velrinexObject, string.Empty, string.Empty, null, false, null, true);
        }
        // Shown on any run without an exception, even when nothing was opened.
        VelrinexMessageBox.Show(string.Format(Properties.Resources.ObjectCreated, Connector.GetDatabaseObjectCaptionSingular(objectName)), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
        TextBoxSearchV2.Focus();
      }
      catch (Exception ex)
      {
        ErrorLogger.Log(this, ex, NameLookup.Get(201196));
        VelrinexMessageBox.Show(string.Format(Properties.Resources.ObjectCreateFailed, ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
      }
      finally
      {
        BusyIndicator.Set(false);
      }
      // Written after both the success and the handled-failure paths.
      this.Log($"{NameLookup.Get(201126)}{copyGuid}{NameLookup.Get(93824)}{objectName}{NameLookup.Get(177484)}", null, NameLookup.Get(201196));
    }
  }
}
