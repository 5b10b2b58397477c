/*
 * Serializes the layout-relevant state of one detail-view element into a compact JSON object
 * string. The object records the element's control type, its name, and extra data for the
 * element's kind: header and collapsed state for layout groups, and referenced form plus grid
 * options for grids, property grids and detail controls. The grid row order can come from the grid
 * itself or, when the grid has none, from stored detail-grid settings looked up through
 * GetDetailGridSettingObject.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Models.Grid;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Utils.Types;
using static Velrinex.Client.Common.Utils.Extensions.StringExtensions;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Types;
using Velrinex.Client.Windows.Controls;
using static Velrinex.Client.Windows.Controls.VelrinexDetailViewEx;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Windows.Interop;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {

    

#pragma warning disable CS8602 // Dereference of a possibly null reference.
        /// <summary>
        /// Builds the JSON object through a JsonTextWriter over a StringWriter and returns the
        /// finished text. Only one element is handled per call; nested children are not visited.
        /// </summary>
        string SerializeElementSettings(UIElement visualElement)
        {
            using (StringWriter sw = new StringWriter())
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                // No indentation or line breaks, so the result is one compact line.
                writer.Formatting = Formatting.None;
                writer.WriteStartObject();

                writer.WritePropertyName(FormatPropertyName("ControlType"));
                string typeName = visualElement.GetType().Name;
                // Both grid implementation types are recorded under the single type name
                // "VelrinexGrid", so a reader need not tell them apart.
                if (typeName == "VelrinexGridEx" || typeName == "VelrinexGridBase")
                    writer.WriteValue("VelrinexGrid");
                else
                    writer.WriteValue(typeName);

                writer.WritePropertyName(FormatPropertyName("Name"));
                // The checks run in this order, so an element implementing IControl reports its
                // inner control's Name even if it is also one of the later types.
                if (visualElement is DevExpress.Xpf.Core.IControl childControl)
                    writer.WriteValue(childControl.Control.Name);
                else if (visualElement is VelrinexGrid)
                    writer.WriteValue(((VelrinexGrid)visualElement).Name);
                else if (visualElement is VelrinexPropertyGrid)
                    writer.WriteValue(((VelrinexPropertyGrid)visualElement).Name);
                else if (visualElement is IDetailViewDetailControl)
                    writer.WriteValue(((IDetailViewDetailControl)visualElement).ControlName);
                else if (visualElement is VelrinexDashboard)
                    writer.WriteValue(((VelrinexDashboard)visualElement).Name);
                else if (visualElement is Button)
                    writer.WriteValue(((Button)visualElement).Name);

                // Only the first matching branch runs. A LayoutGroup stores its header and its
                // IsCollapsed flag under the name "Converstate".
                if (visualElement is LayoutGroup lg)
                {
                    writer.WritePropertyName("LayoutGroupHeader");
                    writer.WriteValue(lg.Header);
                    writer.WritePropertyName("Converstate");
                    writer.WriteValue(lg.IsCollapsed);
                }
                else if(visualElement is VelrinexGrid)
                {
                    VelrinexGrid grid = visualElement as VelrinexGrid;
                    // ReferencedForm is written only when the grid's form has a non-null GridName.
                    if(grid.ReferencedForm.GridName != null)
                    {
                        writer.WritePropertyName("ReferencedForm");
                        writer.WriteValue(grid.ReferencedForm.GridName);
                    }
                    if(!string.IsNullOrEmpty(grid.RowOrder))
                    {
                        writer.WritePropertyName("RowOrder");
                        writer.WriteValue(grid.RowOrder);
                    }
                    else if(grid.RowOrder != string.Empty)
                    {
                        DetailGridSettingObjectModel model = GetDetailGridSettingObject(this, grid.ReferencedForm.GridName, grid.Name);
                        if(model != null && !string.IsNullOrEmpty(model.RowOrder))
                        {
                            writer.WritePropertyName("RowOrder");
                            writer.WriteValue(model.RowOrder);
                        }
                    }
                    bool hideAutoFilterRow = grid.HideAutoFilterRow;
                    // The property is written only when the filter row is hidden, so its value is
                    // always false; if it is absent, the row is visible.
                    if(hideAutoFilterRow)
                    {
                        // Unlike the other keys here, this name goes through FormatPropertyName;
                        // LayoutGroupHeader, Converstate, ReferencedForm and RowOrder are written
                        // as they stand.
                        writer.WritePropertyName(FormatPropertyName("IsAutoFilterRowVisible"));
                        writer.WriteValue(!hideAutoFilterRow);
                    }
                }
                else if(visualElement is VelrinexPropertyGrid)
                {
                    VelrinexPropertyGrid propertyGrid = visualElement as VelrinexPropertyGrid;
                    // Here ReferencedForm is written without checking GridName, so a null GridName
                    // is written as a JSON null.
                    writer.WritePropertyName("ReferencedForm");
                    writer.WriteValue(propertyGrid.ReferencedForm.GridName);
                }
                else if(visualElement is IDetailViewDetailControl)
                {
                    IDetailViewDetailControl detailControl = visualElement as IDetailViewDetailControl;
                    writer.WritePropertyName("ReferencedForm");
                    writer.WriteValue(detailControl.ReferencedForm.GridName);
                }

                // Closes the object before reading the buffer; sw.ToString then returns the
                // complete JSON text.
                writer.WriteEndObject();
                return sw.ToString();
            }
        }
#pragma warning restore CS8602 // Dereference of a possibly null reference.
    }
}
