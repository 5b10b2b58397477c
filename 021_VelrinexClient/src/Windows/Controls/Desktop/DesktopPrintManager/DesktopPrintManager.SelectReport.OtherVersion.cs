/*
 * Exports one PDF per selected lookup key of the current table, using the print design identified
 * by the given GUID. A save dialog appears only for the first key, and the folder picked there is
 * used for every key. Before each export the design is fetched from the server and written to the
 * default design file path, then exported through one shared report object. Any exception is
 * logged and reported in a message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;

public partial class DesktopPrintManager{
    public async Task SelectReport(string guid){
        string targetTableName = objectControlSettings.TableName;
        List<UniqueFieldValues> lookUpKeyValues = objectControlSettings.LookUpKeyValues;
        // With no selected keys, the method returns before any dialog or export.
        if (lookUpKeyValues.Count <= 0)
        {
            return;
        }
        string directory = string.Empty;
        string extension = "str_17952";
        // This default name (plural caption plus extension) is only replaced when the object-type
        // check matches and the lookup returns a row. Otherwise the name left from the previous
        // key is used again.
        string fileName = string.Concat(Connector.GetDatabaseObjectCaptionPlural(targetTableName), extension);
        try
        {
            // One report instance serves every key and is disposed after the loop.
            VelrinexListLabel report = new VelrinexListLabel(Connector);
            foreach (UniqueFieldValues values in lookUpKeyValues)
            {
                if (string.Equals(TableInfo.GetObjectType(Connector, targetTableName), "str_76604", StringComparison.OrdinalIgnoreCase))
                {
                    ServerConnectorDataTable serverConnectorDataTable = new ServerConnectorDataTable(Connector, targetTableName, new cFieldNames
                    {
                        "NAME",
                        "OBJECT_GUID"
                    });
                    cFilter filter = new cFilter();
                    // Only the first field of the key is compared in the filter.
                    filter.Comparisons.Add(new cFilterComparison("str_17076", eFieldComparison.Equal, values[0].Value.ToString()));
                    await serverConnectorDataTable.LoadDataAsync(filter, null);
                    if (serverConnectorDataTable.Data.Rows.Count > 0)
                    {
                        // The seven parts joined are the display name, the record NAME, the
                        // separator resource and the current time after its replacement, with "%"
                        // between each.
                        string[] array = new string[7];
                        array[0] = TableInfo.GetDisplayName(Connector, targetTableName);
                        array[1] = "%";
                        array[2] = serverConnectorDataTable.First<IDataRow>().Value("NAME").ToString();
                        array[3] = "%";
                        array[4] = ProjectResourceKeys.ExportDateSeparator;
                        array[5] = "%";
                        DateTime date = DateTime.Now;
                        array[6] = date.ToString().Replace("str_79724", "str_5336", StringComparison.Ordinal);
                        fileName = string.Concat(array);
                    }
                }
                // A reference match on the first list element means the dialog is shown once, on
                // the first pass.
                if (ReferenceEquals(values, lookUpKeyValues.First<UniqueFieldValues>()))
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog
                    {
                        Filter = ProjectResourceKeys.PrintExportFileFilter,
                        FileName = fileName,
                        DefaultExt = extension,
                        Title = ProjectResourceKeys.PrintExportReportTitle
                    };
                    if (saveFileDialog.ShowDialog() != true)
                    {
                        return;
                    }
                    string selectedFile = saveFileDialog.FileName;
                    if (selectedFile.Length <= 0)
                    {
                        return;
                    }
                    // Only the folder is kept from the dialog. The export path is rebuilt from the
                    // folder, a separator, fileName and extension.
                    directory = Path.GetDirectoryName(selectedFile);
                }
                string designPath = VelrinexListLabel.GetDefaultDesignFileName(targetTableName, guid, false);
                ServerConnector.ObjectDesignSetting design = await GetPrintDesign(guid, true, Connector, "");
                // The default design file is rewritten for every key before that key's export.
                File.WriteAllText(designPath, design.Content, Encoding.UTF8);
                // Passing a one-item list gives one PDF per key.
                await report.ExportPDF(targetTableName, guid, new List<UniqueFieldValues> { values }, null, true, false,
                    string.Concat(directory, "str_79724", fileName, extension), false, null);
            }
            report.Dispose();
        }
        catch (Exception exception)
        {
            // This catches failures from the lookup, dialog, file write and export alike.
            LogError(exception, "str_230808");
            Velrinex.Client.Windows.Basics.ClientMethods.ShowMessageBox(ProjectResourceKeys.FailedSaveExportReportError + exception.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
        }
    }
}
