/*
 * Checks a document out to the current user and opens it locally. CheckOutDocument resolves the
 * target record and loads its row. If the document has changed, it asks whether to take the
 * check-out path (Yes) or open the stored document directly (No). Both paths open the file. Unless
 * a check-out already exists, they then stamp the record with user, local path, object name, flag
 * and time, refresh the active grid and reload the main window.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace DataLoading
{
  internal partial class DataLoader
  {
    /// <summary>
    /// Check-out state fields, written together on each new check-out; the user, path, object and
    /// flag are also read to decide whether the local copy can be reused.
    /// </summary>
    private const string cCheckOutUserField = "<string 17524>";
    private const string cCheckOutPathField = "<string 17552>";
    private const string cCheckedOutField = "<string 17580>";
    private const string cCheckOutDateField = "<string 17604>";
    private const string cCheckOutObjectField = "<string 17640>";
    /// <summary>
    /// Names used to find the stored document row by key and read the values passed to
    /// DocumentManagement.OpenDocument.
    /// </summary>
    private const string cDocumentFilterField = "<string 17076>";
    private const string cDocumentKeyField = "<string 76888>";
    private const string cDocumentTableName = "<string 168554>";
    private const string cDocumentVersionField = "<string 168602>";
    private const string cDocumentField1 = "<string 155636>";
    private const string cDocumentField2 = "<string 168624>";
    private const string cDocumentField3 = "<string 168644>";
    private const string cDocumentField4 = "<string 168660>";
    private const string cDocumentField5 = "<string 168680>";
    private const string cDocumentField6 = "<string 168708>";
    /// <summary>
    /// Who holds the check-out and since when, shown in the message when the record is already
    /// checked out.
    /// </summary>
    private const string cCheckedOutByField = "<string 172284>";
    private const string cCheckedOutAtField = "<string 172332>";

    /// <summary>
    /// Returns the local path of the opened document. Returns an empty string when nothing is
    /// opened: no row, an existing check-out that cannot be reused, or a dialog result other than
    /// Yes or No.
    /// </summary>
    private async Task<string> CheckOutDocument(string guid, string objectName)
    {
      // An empty guid falls back to the first selected GUID in the main window, which may itself
      // be null.
      string resolvedGuid = string.IsNullOrEmpty(guid) ? mainWindow.GetSelectedGUIDSWithDetail().FirstOrDefault() : guid;
      // The object name starts from the resource value rather than the objectName argument;
      // ResolveDocumentNames may then replace both values by reference.
      string resolvedObjectName = Velrinex.Client.Windows.Controls.Properties.Resources.DocumentObjectName;
      ResolveDocumentNames(ref resolvedGuid, ref resolvedObjectName);

      ServerConnectorDataTable dataTable = await LoadDocumentTable(resolvedGuid, objectName);
      if (dataTable.RowCount <= 0)
      {
        return string.Empty;
      }

      // Yes is the default, so an unchanged document goes straight to the check-out path without a
      // prompt.
      MessageBoxResult result = MessageBoxResult.Yes;
      if (IsDocumentChanged(dataTable.ObjectName))
      {
        result = Velrinex.Client.VelrinexMessageBox.Show(Velrinex.Client.Windows.Controls.Properties.Resources.DocumentChangedQuestion, DialogButtons.YesNo, string.Empty, MessageBoxImage.Question, null, null,
          Velrinex.Client.Windows.Controls.Properties.Resources.DocumentChangedYes, Velrinex.Client.Windows.Controls.Properties.Resources.DocumentChangedNo, null, false);
      }

      string localPath;
      if (result == MessageBoxResult.Yes)
      {
        localPath = string.Empty;
        // Reopen without touching the server only when this user checked out this object and the
        // recorded local file still exists.
        if (string.Equals(dataTable.Fields[cCheckOutObjectField].ValueString, resolvedObjectName)
          && string.Equals(dataTable.Fields[cCheckOutUserField].ValueString, Connector.LoginData.Username)
          && File.Exists(dataTable.Fields[cCheckOutPathField].ValueString))
        {
          localPath = dataTable.Fields[cCheckOutPathField].ValueString;
          DocumentManagement.StartProcess(localPath);
          return localPath;
        }

        // Reached when the flag is set but any of the three checks above failed, including this
        // user's own check-out whose file is gone; the message is shown and an empty path
        // returned.
        if (dataTable.Fields[cCheckedOutField].ValueBool)
        {
          string checkedOutBy = dataTable.Fields[cCheckedOutByField].ValueString;
          string checkedOutAt = dataTable.Fields[cCheckedOutAtField].ValueString;
          Velrinex.Client.VelrinexMessageBox.Show(string.Format(Velrinex.Client.Windows.Controls.Properties.Resources.DocumentCheckedOutByOther, checkedOutBy, checkedOutAt).Trim(), DialogButtons.Ok, null, MessageBoxImage.None,
            null, null, null, null, null, false);
          return localPath;
        }

        localPath = await OpenDocument(DocumentManagement.OpenDocumentDownloadType.CheckOutAndOpen, true, objectName, resolvedGuid);

        // Record the new check-out with the current local time.
        var fields = new cFields();
        fields[cCheckOutUserField].Value = Connector.LoginData.Username;
        fields[cCheckOutPathField].Value = localPath;
        fields[cCheckOutObjectField].Value = resolvedObjectName;
        fields[cCheckedOutField].Value = true;
        fields[cCheckOutDateField].Value = DateTime.Now;
        // An empty objectName falls back to the active object name for the update.
        await Connector.EditUpdateRecord(string.IsNullOrEmpty(objectName) ? mainWindow.GetActiveObjectName() : objectName, resolvedGuid, fields);

        // With no active grid the null-coalescing yields a completed task, so the await still
        // finishes before the window reload.
        await (mainWindow.ActiveGrid?.Refresh() ?? Task.CompletedTask);
        await mainWindow.ReloadAsync();
        return localPath;
      }

      if (result == MessageBoxResult.No)
      {
        // Load every column of the stored document row whose key matches the loaded record, so all
        // values needed for opening are present.
        var serverTable = new ServerConnectorDataTable(Connector, cDocumentTableName);
        var filter = new cFilter();
        filter.Comparisons.Add(new cFilterComparison(cDocumentFilterField, eFieldComparison.Equal, Convert.ToString(dataTable.Fields[cDocumentKeyField].Value)));
        serverTable.LoadAllColumns = true;
        await serverTable.Open(filter);

        string version = string.Empty;
        // The version stays empty when the row has no version field.
        if (serverTable.Fields[cDocumentVersionField] != null)
        {
          version = Convert.ToString(serverTable.Fields[cDocumentVersionField].Value);
        }

        localPath = await DocumentManagement.OpenDocument(mainWindow,
          Convert.ToString(serverTable.Fields[cDocumentField1].Value),
          Convert.ToString(serverTable.Fields[cDocumentField2].Value),
          Convert.ToString(serverTable.Fields[cDocumentField3].Value),
          Convert.ToString(serverTable.Fields[cDocumentField4].Value),
          version,
          serverTable.Fields[cDocumentField5].Value,
          Convert.ToBoolean(serverTable.Fields[cDocumentField6].Value),
          DocumentManagement.OpenDocumentDownloadType.CheckOutAndOpen, new StringCollection(), false);

        // An existing check-out is left as it is: the document is opened but the record is not
        // stamped again.
        if (dataTable.Fields[cCheckedOutField].ValueBool)
        {
          return localPath;
        }

        var fields = new cFields();
        fields[cCheckOutUserField].Value = Connector.LoginData.Username;
        fields[cCheckOutPathField].Value = localPath;
        fields[cCheckOutObjectField].Value = resolvedObjectName;
        fields[cCheckedOutField].Value = true;
        fields[cCheckOutDateField].Value = DateTime.Now;
        await Connector.EditUpdateRecord(string.IsNullOrEmpty(objectName) ? mainWindow.GetActiveObjectName() : objectName, resolvedGuid, fields);

        await (mainWindow.ActiveGrid?.Refresh() ?? Task.CompletedTask);
        await mainWindow.ReloadAsync();
        return localPath;
      }

      // Any other dialog result opens nothing.
      return string.Empty;
    }
  }
}
