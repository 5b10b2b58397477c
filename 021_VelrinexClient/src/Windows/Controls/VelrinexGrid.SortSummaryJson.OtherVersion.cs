/*
 * Turns grid sort and summary settings into compact single-object JSON strings, and reads one
 * cell-style setter value from a column. Each serializer writes through a JsonTextWriter over a
 * StringWriter with Formatting.None, so the result is one line of text. Every property name and
 * enumeration text comes from NameLookup by numeric key, so the JSON keys change whenever those
 * entries change. The methods keep no shared state between calls. The header variant is the only
 * one that also reads the live grid, through Grid.Columns.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrinex.Types;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Text;
using System.Windows;
using DevExpress.Data;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Newtonsoft.Json.Converters;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Writes an object with two properties: the sort field name and a direction text.
        /// Ascending picks one NameLookup entry, and every other SortOrder value, None included,
        /// picks the second entry.
        /// </summary>
        private string SortInfoToJson(GridSortInfo sortInfo)
        {
            // The StringWriter is declared outside the using block so its text is still reachable
            // after the JSON writer is disposed.
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(stringWriter))
            {
                writer.Formatting = Formatting.None;
                writer.WriteStartObject();
                writer.WritePropertyName(NameLookup.GetString(9200));
                writer.WriteValue(sortInfo.FieldName);
                writer.WritePropertyName(NameLookup.GetString(44898));
                writer.WriteValue(sortInfo.SortOrder == ListSortDirection.Ascending
                    ? NameLookup.GetString(44938)
                    : NameLookup.GetString(55090));
                writer.WriteEndObject();
            }
            // Disposing the JsonTextWriter also closes the StringWriter, but StringWriter.ToString
            // still returns the text that was written.
            return stringWriter.ToString();
        }

        /// <summary>
        /// Built the same way as SortInfoToJson, except that the second property holds the column's
        /// display header instead of the sort direction.
        /// </summary>
        private string SortInfoToJsonWithHeader(GridSortInfo sortInfo)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(stringWriter))
            {
                writer.Formatting = Formatting.None;
                writer.WriteStartObject();
                writer.WritePropertyName(NameLookup.GetString(9200));
                writer.WriteValue(sortInfo.FieldName);
                writer.WritePropertyName(NameLookup.GetString(44992));
                // The header is found by indexing Grid.Columns with the sort field name, so the
                // sorted field must match a column in this grid.
                writer.WriteValue(Grid.Columns[sortInfo.FieldName].Header);
                writer.WriteEndObject();
            }
            return stringWriter.ToString();
        }

        /// <summary>
        /// Scans the column's CellStyle setters in order and returns the Value of the first one
        /// that targets the given property. It returns null when no setter matches.
        /// </summary>
        private object FindColumnSetterValue(GridColumn column, DependencyProperty property)
        {
            return column.CellStyle.Setters
                .Cast<Setter>()
                .Where(setter => setter.Property == property)
                .Select(setter => setter.Value)
                .FirstOrDefault();
        }

        /// <summary>
        /// Writes three properties: the field name, a summary type text and the display format. The
        /// object always keeps the same keys, whatever the summary type is.
        /// </summary>
        private string SummaryItemToJson(ISummaryItem summaryItem)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(stringWriter))
            {
                writer.Formatting = Formatting.None;
                writer.WriteStartObject();
                writer.WritePropertyName(NameLookup.GetString(15086));
                writer.WriteValue(summaryItem.FieldName);
                writer.WritePropertyName(NameLookup.GetString(55114));
                switch (summaryItem.SummaryType)
                {
                    case SummaryItemType.Sum:
                        writer.WriteValue(NameLookup.GetString(55178));
                        break;
                    case SummaryItemType.Min:
                        writer.WriteValue(NameLookup.GetString(55168));
                        break;
                    case SummaryItemType.Max:
                        writer.WriteValue(NameLookup.GetString(55158));
                        break;
                    case SummaryItemType.Count:
                        writer.WriteValue(NameLookup.GetString(15764));
                        break;
                    case SummaryItemType.Average:
                        writer.WriteValue(NameLookup.GetString(55140));
                        break;
                    case SummaryItemType.None:
                        writer.WriteValue(NameLookup.GetString(26916));
                        break;
                    // Summary types outside the six listed cases, such as Custom, are written as
                    // JSON null rather than being left out.
                    default:
                        writer.WriteNull();
                        break;
                }
                writer.WritePropertyName(NameLookup.GetString(55188));
                // The display format is written exactly as stored, so a null format becomes JSON
                // null.
                writer.WriteValue(summaryItem.DisplayFormat);
                writer.WriteEndObject();
            }
            return stringWriter.ToString();
        }
    }
}
