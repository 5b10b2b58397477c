/*
 * Adds two async actions to the desktop control that work on the first selected file id of the
 * current part. WriteClientSpecificData picks one of two field sets by part name and opens a
 * server table filtered to that file id. It then passes the first matching row and the active
 * client's user name, domain, password and product name to ClientSpecificDataToBinaryStreamWriter.
 * OpenClientFile gets a file name for the same part and id through getFilename and opens it with
 * FileHelper. Both methods read PartName and the selection once at the start and return at once
 * when no file is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PivotGrid;

using DevExpress.Mvvm;

using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Microsoft.Win32;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Parsing;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
   /// <summary>
   /// Interaction logic for VelrinexDesktop.xaml
   /// </summary>
   public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
   {
      /// <summary>
      /// Part names that choose the field set in WriteClientSpecificData: the first two use the
      /// primary fields and the other four use the secondary fields, while any other part name
      /// writes nothing.
      /// </summary>
      private const string PrimaryPartName1 = "<part-a1>";
      private const string PrimaryPartName2 = "<part-a2>";
      private const string SecondaryPartName1 = "<part-b1>";
      private const string SecondaryPartName2 = "<part-b2>";
      private const string SecondaryPartName3 = "<part-b3>";
      private const string SecondaryPartName4 = "<part-b4>";

      /// <summary>
      /// Field compared for equality against the first selected file id to narrow each table query.
      /// </summary>
      private const string FileIdFieldName = "<field-file-id>";

      private const string PrimaryField1 = "<field-a1>";
      private const string PrimaryField2 = "<field-a2>";
      private const string PrimaryField3 = "<field-a3>";
      private const string PrimaryField4 = "<field-a4>";

      private const string SecondaryField1 = "<field-b1>";
      private const string SecondaryField2 = "<field-b2>";
      private const string SecondaryField3 = "<field-b3>";
      private const string SecondaryField4 = "<field-b4>";

      /// <summary>
      /// Only the first selected id is used even when several are selected, and only the first
      /// returned row is written.
      /// </summary>
      private async Task WriteClientSpecificData()
      {
         // Reading PartName into a local keeps the branch choice and the queried part the same,
         // even if PartName changes while the query is awaited.
         string partName = PartName;
         List<string> fileIds = GetSelectedFileIds();
         if (fileIds.Count <= 0)
            return;

         cFieldNames fieldNames = new cFieldNames();
         cFilter filter = new cFilter();
         // Client data is fetched before the branch, so it is requested even when the part name
         // matches neither set.
         IActiveClientInfo clientInfo = Connector.GetActiveClientData();

         if (partName == PrimaryPartName1 || partName == PrimaryPartName2)
         {
            fieldNames.Add(PrimaryField1);
            fieldNames.Add(PrimaryField2);
            fieldNames.Add(PrimaryField3);
            fieldNames.Add(PrimaryField4);
            ServerConnectorDataTable table = new ServerConnectorDataTable(Connector, partName, fieldNames);

            // A single equality comparison on the file id field, so the query returns only rows
            // for that one file.
            filter.Comparisons.Add(new cFilterComparison(FileIdFieldName, eFieldComparison.Equal, fileIds[0]));

            await table.Open(filter, null);

            // With no matching row, nothing is written and the method simply completes.
            if (table.Rows.Count > 0)
            {
               IDataRow row = table.Rows.ElementAt(0);
               // The second field is passed ahead of the first, and the third and fourth follow in
               // declared order after the four client values.
               ClientSpecificDataToBinaryStreamWriter.WriteDataToClientStream(
                  clientInfo.Username, clientInfo.Domain, clientInfo.Password, clientInfo.ProductName,
                  row[PrimaryField2], row[PrimaryField1], row[PrimaryField3], row[PrimaryField4]);
            }
         }
         else if (partName == SecondaryPartName1 || partName == SecondaryPartName2 ||
                  partName == SecondaryPartName3 || partName == SecondaryPartName4)
         {
            fieldNames.Add(SecondaryField1);
            fieldNames.Add(SecondaryField2);
            fieldNames.Add(SecondaryField3);
            fieldNames.Add(SecondaryField4);
            ServerConnectorDataTable table = new ServerConnectorDataTable(Connector, partName, fieldNames);

            filter.Comparisons.Add(new cFilterComparison(FileIdFieldName, eFieldComparison.Equal, fileIds[0]));

            // Rows are read only after this await completes, so the count check below sees the
            // loaded result.
            await table.Open(filter, null);

            if (table.Rows.Count > 0)
            {
               IDataRow row = table.Rows.ElementAt(0);
               // Same argument layout as the primary branch, with the secondary fields in the
               // order second, first, third, fourth.
               ClientSpecificDataToBinaryStreamWriter.WriteDataToClientStream(
                  clientInfo.Username, clientInfo.Domain, clientInfo.Password, clientInfo.ProductName,
                  row[SecondaryField2], row[SecondaryField1], row[SecondaryField3], row[SecondaryField4]);
            }
         }
      }

      /// <summary>
      /// Other selected ids are ignored, and an empty selection returns before any lookup is made.
      /// </summary>
      private async Task OpenClientFile()
      {
         string partName = PartName;
         List<string> fileIds = GetSelectedFileIds();
         if (fileIds.Count <= 0)
            return;

         // The resolved name is passed unchanged to FileHelper.OpenFile once the asynchronous
         // lookup finishes.
         string fileName = await getFilename(partName, fileIds[0]);
         FileHelper.OpenFile(fileName);
      }
   }
}
