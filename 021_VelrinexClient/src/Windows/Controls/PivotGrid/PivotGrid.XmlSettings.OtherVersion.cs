using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml.Linq;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.Parsing.ConcreteParsers.PivotGridLayoutSettings;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Newtonsoft.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    /// <summary>
    /// Interaction logic for PivotGrid.xaml
    /// </summary>
    public partial class PivotGrid : UserControl, IPluginObject, IDesktopUserControlV2, IDesktopUserControlWithSettings, IReportUIGrid
    {
        /// <summary>
        /// Gets the PivotGrid settings in XML format
        /// </summary>
        /// <returns>The Settings in xml format</returns>
        public string? GetXmlSettings()
        {
            // Save the xml data of the grid to a stream
            using (MemoryStream memoryStreamTable = new())
            {
                PivotGridControl.SaveLayoutToStream(memoryStreamTable);
                memoryStreamTable.Flush();
                // Rewind after saving, otherwise the reader starts at the end of the stream and
                // reads nothing.
                memoryStreamTable.Position = 0;

                // Read a string from the stream
                using (var reader = new StreamReader(memoryStreamTable))
                {
                    string xml = reader.ReadToEnd();

                    // Parse the table layout settings
                    PivotGridLayoutSettingsXml xmlSettings = new(xml);

                    // With no format conditions, the count check is skipped and the formatting in
                    // the saved layout is left unchanged.
                    if (formatConditions != null && formatConditions.Any())
                    {
                        // Get the count of the format conditions in the settings xml document
                        int? iCountXml = xmlSettings.FormatConditions?.Count;
                        // Get the count of the format conditions in the plugin settings
                        int iCountPlugin = formatConditions.Count;

                        // Update the format conditions if the format conditions of the plugin setting match the format conditions in the settings xml document
                        if (iCountXml == iCountPlugin)
                        {
                            // Parse the FormatConditions into an IEnumerable
                            using (IEnumerator<ExpressionConditionBase> enumEnumerator = formatConditions.OfType<ExpressionConditionBase>().GetEnumerator())
                            {
                                // Loop through all enumerations in the settings xml document and update the existing format configurations
                                int i = 0;
                                // The Nth expression condition is written into the Nth format
                                // condition of the settings, so both lists must keep the same
                                // order.
                                while (enumEnumerator.MoveNext())
                                {
                                    // get the current fomat configuration
                                    ExpressionConditionBase config = enumEnumerator.Current;

                                    // Get the current icon from the fomat configuration
                                    ImageSource? icon = config.Format.Icon;

                                    // A condition without a drawing icon leaves its settings entry as
                                    // the layout saved it.
                                    if (icon is DrawingImage drawingIcon)
                                    {
                                        // Convert the icon to a string
                                        string? strXml = XamlWriter.Save(drawingIcon);

                                        // Only a non-empty serialized icon is written into the
                                        // settings.
                                        if (!string.IsNullOrEmpty(strXml))
                                        {
                                            // Parse the style settings to a format setting xml object
                                            Helper.Helper.ParseXmlString(strXml, xmlSettings.Content.FormatStyleConditions[i].FormatSettings);
                                        }
                                    }

                                    // Increment for every condition, even one without an icon, so
                                    // that index i stays paired by position with the matching
                                    // condition in the settings.
                                    i++;
                                }
                            }
                        }
                        else
                        {
                            // Also reached when the settings hold no format conditions at all,
                            // since a null count never equals the plugin count.
                            throw new Exception(Multilanguage.DoLocalize(33876));
                        }
                    }

                    // Update the custom total
                    Dictionary<string, double> dicCustomTopals = PivotGridControl.Fields.ToDictionary(field => field.Name, field => field.Width);
                    // Stores each field's width keyed by field name, for example {"Region":120.0};
                    // ToDictionary throws if two fields share a name.
                    xmlSettings.ColumnWidthsString = JsonConvert.SerializeObject(dicCustomTopals);

                    // The returned text includes both the updated conditions and the widths.
                    return xmlSettings.ToString();
                }
            }
        }
    }
}
