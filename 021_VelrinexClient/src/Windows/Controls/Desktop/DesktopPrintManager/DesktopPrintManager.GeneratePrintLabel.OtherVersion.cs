/*
 * Builds a print layout for a BI dashboard, a report grid or an object row, then either delivers
 * it to an address or stores it as a print job. With an empty guid, the local design file is
 * deleted and the layout is rebuilt; the text of the resulting file is sent through ModelObject
 * when TargetAddress is set. With a guid, the saved design is fetched and written to the design
 * path, and the generated text replaces any cached job and design with that guid before StorePrint
 * saves it. In every case the list label is disposed and the busy indicator is cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Client.Windows.Basics.WindowSettings;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using VelrinexPrintButton = Velrinex.Client.Windows.DataLayer.VelrinexPrintButton;
using VelrinexPrintLabel = Velrinex.Client.Windows.DataLayer.VelrinexPrintLabel;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        public async Task GeneratePrintLabel(
          string objectName,
          string guid,
          bool bLabel,
          List<string> selectedFields,
          List<string> selectedChildObjects,
          Dictionary<string, string> additionalVariables,
          Dictionary<string, string> dashboardVariables)
        {
            // One list label serves both branches, and the finally block disposes it even when an
            // exception escapes.
            VelrinexListLabel listLabel = new VelrinexListLabel(ModelObject);

            try
            {
                // An empty guid selects the path without a saved design. The guid must not be
                // null, because its Length is read here.
                if (guid.Length == 0)
                {
                    try
                    {
                        // For a report grid with no object name, the report-layout alias is used
                        // so that the deleted file is the one the report branch builds.
                        if (SystemData != null && SystemData.GridType == GridType.Report && string.IsNullOrEmpty(objectName))
                            objectName = ParsingAliasses.ReportLayout;

                        // Failures while deleting are only logged, so a missing or locked design
                        // file does not stop printing.
                        File.Delete(DesignXmlBuilder.GetDesignFilePath(objectName ?? objectDataRow.ObjectName, string.Empty, bLabel));
                    }
                    catch (Exception ex)
                    {
                        this.LogError(ex, "DesktopPrintManager.GeneratePrintLabel");
                    }

                    string printFile;

                    // The builders are chosen in this order: a BI object first, then a report
                    // grid, then the ordinary object row.
                    if (BiObject != null)
                    {
                        printFile = await listLabel.GetBiPrintlayout(objectName ?? objectDataRow.ObjectName, BiObject.Title, bLabel, BiObject.Layout, BiObject.Template, dashboardVariables);
                    }
                    else if (SystemData != null && SystemData.GridType == GridType.Report)
                    {
                        // The report branch always replaces objectName with the alias, even when a
                        // name was passed in.
                        objectName = ParsingAliasses.ReportLayout;
                        printFile = listLabel.GetReportPrintlayout(SystemData.ReportLayout, objectName, SystemData.Settings.Title, selectedFields, SystemData.Settings, dashboardVariables);
                    }
                    else
                    {
                        printFile = await listLabel.GetPrintlayout(objectName ?? objectDataRow.ObjectName, bLabel, objectDataRow.ModelObject, objectDataRow, selectedFields, selectedChildObjects, additionalVariables, dashboardVariables);
                    }

                    // In this branch the builder's result is a file path, and only an existing,
                    // non-empty file is delivered.
                    if (printFile.Length > 0 && File.Exists(printFile))
                    {
                        string content = File.ReadAllText(printFile, Encoding.UTF8);

                        if (content.Length > 0)
                        {
                            string address = TargetAddress;

                            // Delivery happens only when an address is set; otherwise the
                            // generated file is not used further.
                            if (address.Length > 0)
                            {
                                string name = objectName ?? objectDataRow.ObjectName;

                                if (string.IsNullOrEmpty(name) && SystemData != null && SystemData.GridType == GridType.Report)
                                    name = ParsingAliasses.ReportLayout;

                                string caption = bLabel ? LabelCaption : ReportCaption;

                                await ModelObject.DeliverPrint(name, true, address, caption, content);
                            }
                        }
                    }
                }
                else
                {
                    // In the guid branch, report grids use the alias whether or not a name was
                    // given.
                    if (SystemData != null && SystemData.GridType == GridType.Report)
                        objectName = ParsingAliasses.ReportLayout;

                    string designPath = DesignXmlBuilder.GetDesignFilePath(objectName ?? objectDataRow.ObjectName, string.Empty, bLabel);

                    ServerConnector.ObjectDesignSetting printDesign = await GetPrintDesign(guid, true, ModelObject, "");

                    // The fetched design is written before the layout is built below, at the path
                    // derived from the same object name and bLabel flag.
                    File.WriteAllText(designPath, printDesign.Design, Encoding.UTF8);

                    string printText;

                    if (BiObject != null)
                    {
                        printText = await listLabel.GetBiPrintlayout(objectName ?? objectDataRow.ObjectName, BiObject.Title, bLabel, BiObject.Layout, BiObject.Template, dashboardVariables);
                    }
                    else if (SystemData != null && SystemData.GridType == GridType.Report)
                    {
                        printText = listLabel.GetReportPrintlayout(SystemData.ReportLayout, objectName, SystemData.Settings.Title, selectedFields, SystemData.Settings, dashboardVariables);
                    }
                    else
                    {
                        printText = await listLabel.GetPrintlayout(objectName ?? objectDataRow.ObjectName, bLabel, objectDataRow.ModelObject, objectDataRow, selectedFields, selectedChildObjects, additionalVariables, dashboardVariables);
                    }

                    // Here the builder's result is stored as text rather than read as a path.
                    if (printText.Length > 0)
                    {
                        // Any existing job and cached design with this guid are removed before
                        // storing, and only the first match of each is removed.
                        PrintJobModels.PrintJob printJob = Store.FirstOrDefault(x => x.GUID == guid);

                        if (printJob != null)
                            Store.Remove(printJob);

                        VelrinexListLabelStoredDesign specificDesign = PrintDesigns.FirstOrDefault(x => x.Guid == guid);

                        if (specificDesign != null)
                            PrintDesigns.Remove(specificDesign);

                        await StorePrint(guid, printText);
                    }
                }
            }
            finally
            {
                listLabel.Dispose();
                // The busy indicator is cleared here so it also resets after a failure.
                BusyIndicator.SetBusy(false);
            }
        }
    }
}
