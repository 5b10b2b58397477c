/*
 * Serializes the grid's current settings into one indented JSON object and returns it as a string.
 * The single method writes, in a fixed order, grid properties, dashboard variable values,
 * master-detail link data, and then summary items, sort info and column data read from
 * DatabaseObjectControl cast to GridDataControl. A JsonTextWriter writes into a StringWriter, and
 * the text is read only after the writer's using block ends. Readers of this output get property
 * order from write order, and some properties appear only under conditions described below.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Brush = System.Windows.Media.Brush;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid
    {
        /// <summary>
        /// Builds the settings JSON from the grid's live state; each property name is taken from
        /// nameof of the matching member unless a literal is written, so renaming a member renames
        /// its JSON key.
        /// </summary>
        private string GetJSONSetting()
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(stringWriter))
            {
                writer.Formatting = Formatting.Indented;

                writer.WriteStartObject();

                writer.WritePropertyName(nameof(SelectedDesignName));
                writer.WriteValue(SelectedDesignName);
                
                writer.WritePropertyName(nameof(SelectedFilterName));
                writer.WriteValue(SelectedFilterName);

                writer.WritePropertyName(nameof(DesignIsActive));
                writer.WriteValue(DesignIsActive);
    
                writer.WritePropertyName(nameof(ProgressBisActive));
                writer.WriteValue(ProgressBisActive);

                writer.WritePropertyName(nameof(CheckboxMultipleSelectionActive));
                writer.WriteValue(CheckboxMultipleSelectionActive);
                
                writer.WritePropertyName(nameof(DecimalValuesToDisplayCustom));
                writer.WriteValue(DecimalValuesToDisplayCustom);
                
                writer.WritePropertyName(nameof(FooterName));
                writer.WriteValue(FooterName);
                
                writer.WritePropertyName(nameof(GroupSummaryDisplayMode));
                writer.WriteValue(GroupSummaryDisplayMode.ToString());
                
                writer.WritePropertyName(nameof(ImageColumnDisplaySize));
                writer.WriteValue(ImageColumnDisplaySize);
                
                
                // Only entries that are DashboardVariableWithValueViewModel are written; any other
                // container entry is skipped, so the array can be shorter than the container or
                // empty.
                writer.WritePropertyName("DashboardVariables");
                {
                    writer.WriteStartArray();

                    foreach (var dveo in Dashboard.DashboardVariablesContainer)
                    {
                        if (!(dveo is DashboardVariableWithValueViewModel dvwo)) { continue; }

                        writer.WriteStartObject();

                        {
                            writer.WritePropertyName(nameof(dveo.DashboardVariableName));
                            writer.WriteValue(dveo.DashboardVariableName);

                            // The ActualValue key is written before its value is chosen; each
                            // branch below supplies the value for this key.
                            writer.WritePropertyName("ActualValue");
                        }

                        // A checkbox variable is written as null for ALL, true for YES and false
                        // for NO.
                        if (dvwo.Value is CheckboxVariableWrapper cvw)
                        {
                            switch (cvw.Type)
                            {
                                case CheckboxVariableType.ALL:
                                    writer.WriteNull();
                                    break;
                                case CheckboxVariableType.YES:
                                    writer.WriteValue(true);
                                    break;
                                case CheckboxVariableType.NO:
                                    writer.WriteValue(false);
                                    break;
                            }
                        }
                        else if (dvwo is RelativeDateDashboardVariableWithValueViewModel div)
                        {
                            // A relative date is written as its interval followed by a suffix
                            // picked by whether the unit is Week, for example an interval of 3 in
                            // weeks gives "3Ja" and 3 in any other unit gives "3Nein".
                            var unit = div.DateIntervalType.Type == DateIntervalMeasurement.Week ? "Ja" : "Nein";
                            writer.WriteValue(div.Interval.ToString() + unit);
                        }
                        else if (dvwo.Value is SettingObjectModel som)
                        {
                            // Setting objects are written as their SettingsString rather than as
                            // the object itself.
                            writer.WriteValue(som.SettingsString);
                        }
                        else
                        {
                            // Any other value is handed to the writer as is.
                            writer.WriteValue(dvwo.Value);
                        }

                        writer.WriteEndObject();
                    }

                    writer.WriteEndArray();
                }

                writer.WritePropertyName(nameof(IsVScrollbarVisible));
                {
                    // The vertical scrollbar setting is passed through VisibilityToBoolConverter
                    // and the converter's result is written instead of the raw property value.
                    var cvw = new VelrinexGridSettings.VisibilityToBoolConverter();

                    writer.WriteValue(cvw.Convert(IsVScrollbarVisible, typeof(bool), null, null));
                }
                
                writer.WritePropertyName(nameof(IsHorizontalLineVisible));
                writer.WriteValue(IsHorizontalLineVisible);
                
                writer.WritePropertyName(nameof(IsVerticalLineVisible));
                writer.WriteValue(IsVerticalLineVisible);
                
                writer.WritePropertyName(nameof(BackgroundColor));
                // A null BackgroundColor falls back to white, so this key always holds a color
                // string, for example "#FFFFFFFF".
                writer.WriteValue(this.BackgroundColor?.ToString() ?? Colors.White.ToString());

                writer.WritePropertyName(nameof(HierarchyLevelCount));
                // HierarchyLevelCount is written as its name string, not as a number.
                writer.WriteValue(HierarchyLevelCount.ToString());

                writer.WritePropertyName(nameof(NumericValuesTotal));
                writer.WriteValue(NumericValuesTotal);

                // PakTypeOfMasterDetail is written only for master-detail grids, so a reader must
                // handle the key being absent.
                if (HierarchyLevelCount == GridHierarchyType.MasterDetail)
                {
                    writer.WritePropertyName(nameof(PakTypeOfMasterDetail));
                    writer.WriteValue(PakTypeOfMasterDetail.ToString());
                }
                


                // The key is the literal text "GridControl" and the value is the ClientTypeName of
                // the gridDataControl1 member, or null when that member is null.
                writer.WritePropertyName($"{nameof(GridControl)}");
                writer.WriteValue(gridDataControl1?.ClientTypeName);  
                
                writer.WritePropertyName(nameof(MasterDetailLink));
                // Only the link's TableName is stored; a null MasterDetailLink writes null.
                writer.WriteValue(MasterDetailLink?.TableName);

                writer.WritePropertyName(nameof(MasterDetailAssociatedColumnOfParent));
                writer.WriteValue(MasterDetailAssociatedColumnOfParent);
                
                writer.WritePropertyName(nameof(MasterDetailAssociatedColumnOfChild));
                writer.WriteValue(MasterDetailAssociatedColumnOfChild);

                writer.WritePropertyName("GridSummaryItems");
                {
                    writer.WriteStartArray();
                    
                    // DatabaseObjectControl must be a GridDataControl here, or the cast throws and
                    // no JSON is returned.
                    var gridDataControl1 = (GridDataControl)DatabaseObjectControl;

                    foreach (var vendingMachine in gridDataControl1.SummaryItems)
                    {
                        writer.WriteStartObject();

                        // Items that are not VelrinexGridSummaryItem still produce an entry, but
                        // as an empty object {}, so the array length matches SummaryItems.
                        if (vendingMachine is VelrinexGridSummaryItem mgsi)
                        {

                            writer.WritePropertyName(nameof(mgsi.FieldName));
                            writer.WriteValue(mgsi.FieldName);

                            writer.WritePropertyName(nameof(mgsi.SummaryType));
                            writer.WriteValue(mgsi.SummaryType.ToString());
                        }
                        writer.WriteEndObject();
                    }

                    writer.WriteEndArray();
                }
                
                
                writer.WritePropertyName("GridSortInfo");
                {
                    writer.WriteStartArray();
                    
                    var gridDataControl1 = (GridDataControl)DatabaseObjectControl;
                    
                    // Each SortInfo entry is cast to GridSortInfo and kept only when FieldName and
                    // SortOrder pass the non-null pattern; SortOrder is stored as its name string.
                    foreach (var vendingMachine in 
                             from GridSortInfo item in gridDataControl1.SortInfo 
                             where item is { FieldName: { }, SortOrder: { } } 
                             select item)
                    {
                        writer.WriteStartObject();
                        
                        writer.WritePropertyName(nameof(vendingMachine.FieldName));
                        writer.WriteValue(vendingMachine.FieldName);
                        
                        writer.WritePropertyName(nameof(vendingMachine.SortOrder));
                        writer.WriteValue(vendingMachine.SortOrder.ToString());
                        
                        writer.WriteEndObject();
                    }
                    
                    writer.WriteEndArray();
                }


                // Records whether the Columns_Sorted array has been opened so the catch block can
                // close it and the JSON written afterwards stays correctly nested.
                var sortedArrayOpen = false;
                try
                {

                writer.WritePropertyName("Columns_Sorted");
                {
                    writer.WriteStartArray();
                    sortedArrayOpen = true;

                    // Only columns with a positive ActualWidth are written, so hidden or collapsed
                    // columns do not appear in this array.
                    var columns = this.ExtractGridColumnCollection().Where(sorted => sorted.ActualWidth > 0);
                    
                    foreach (var sortedColumn in columns)
                    {
                        writer.WriteStartObject();

                        writer.WritePropertyName(nameof(sortedColumn.FieldName));
                        writer.WriteValue(sortedColumn.FieldName);

                        writer.WritePropertyName(nameof(sortedColumn.ReadOnly));
                        writer.WriteValue(sortedColumn.ReadOnly);

                        writer.WritePropertyName(nameof(sortedColumn.ShowInColumnChooser));
                        writer.WriteValue(sortedColumn.ShowInColumnChooser);

                        writer.WritePropertyName(nameof(sortedColumn.AllowEditing));
                        writer.WriteValue(sortedColumn.AllowEditing);

                        writer.WritePropertyName(nameof(sortedColumn.AllowHiding));
                        writer.WriteValue(sortedColumn.AllowHiding);

                        writer.WritePropertyName(nameof(sortedColumn.AllowMoving));
                        writer.WriteValue(sortedColumn.AllowMoving);

                        // The width written is the rendered ActualWidth at the time of the call.
                        writer.WritePropertyName(nameof(sortedColumn.ActualWidth));
                        writer.WriteValue(sortedColumn.ActualWidth);

                        writer.WriteEndObject();
                    }

                    writer.WriteEndArray();
                    sortedArrayOpen = false;
                }
                }
                catch (Exception e)
                {
                    // The exception is logged and then swallowed, so serialization continues with
                    // Columns_Layout; the Columns_Sorted array may then be partial.
                    e.LogException(this, "Cols_Sorted");
                    if (sortedArrayOpen)
                    {
                        writer.WriteEndArray();
                    }
                }
                
                writer.WritePropertyName("Columns_Layout");
                {
                    writer.WriteStartArray();

                    // Unlike Columns_Sorted, the layout array is not filtered by width and carries
                    // Visible and VisibleIndex for each column returned by ExtractGridLayout.
                    var columns = this.ExtractGridLayout();

                    foreach (var column in columns)
                    {
                        writer.WriteStartObject();

                        writer.WritePropertyName(nameof(column.FieldName));
                        writer.WriteValue(column.FieldName);

                        writer.WritePropertyName(nameof(column.Visible));
                        writer.WriteValue(column.Visible);

                        writer.WritePropertyName(nameof(column.VisibleIndex));
                        writer.WriteValue(column.VisibleIndex);

                        writer.WritePropertyName(nameof(column.ActualWidth));
                        writer.WriteValue(column.ActualWidth);

                        writer.WriteEndObject();
                    }


                    writer.WriteEndArray();
                }
                
                
                // Closes the root object opened at the start of the method; every array and object
                // above is closed before this point.
                writer.WriteEndObject();
            }

            // The string is taken after the using block has ended, once the writer has been
            // disposed and its output is complete.
            return stringWriter.ToString();
        }
    }
}
