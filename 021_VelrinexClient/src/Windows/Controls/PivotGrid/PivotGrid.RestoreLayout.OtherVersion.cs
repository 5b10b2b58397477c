/*
 * Restores a pivot grid's saved layout from a settings string and switches between designs by
 * identifier. RestoreLayout parses the string and hands its XML to the grid control inside one
 * BeginUpdate/EndUpdate pair. It then applies icon formats, saved column widths and the report's
 * field set on top of what the control restored. ChangeSelectedDesignByGuid finds a design in the
 * designs list, switches to it and reports the old and new designs with their indexes.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Parsing.ConcreteParsers.PivotGridLayoutSettings;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static Velrinex.Client.Windows.Helpers.DrawingImageHelpers;
using static Velrinex.Types.Constants.Colors;
using Color = System.Windows.Media.Color;
using IPluginObject = Velrinex.Client.Common.ServerConnector.IPluginObject;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    /// <summary>
    /// Interaktionslogik für PivotGrid.xaml
    /// </summary>
    public partial class PivotGrid : IPluginObject, IDesktopUserControlV2, IReportUIGrid
    {
        public void RestoreLayout(string layoutSettingsOriginal)
        {
            // The store mode is set before the empty check, so it applies even when nothing is
            // restored.
            DevExpress.Xpf.PivotGrid.PivotSerializationOptions.SetStoreLayoutMode(this.PivotGridControl, DevExpress.Xpf.PivotGrid.StoreLayoutMode.All);

            // Null or empty input leaves the current layout untouched.
            if (string.IsNullOrEmpty(layoutSettingsOriginal))
            {
                return;
            }

            using (var stream = new MemoryStream())
            {
                using (var writer = new StreamWriter(stream))
                {
                    // All changes below are batched, and the finally block ends the update even if
                    // parsing or restoring throws.
                    this.PivotGridControl.BeginUpdate();
                    try
                    {

                    var layoutSettings = new PivotGridLayoutSettingsXml(layoutSettingsOriginal);
                    layoutSettings.FormatConditions.List.ForEach(ApplyFormatCondition);

                    writer.Write(layoutSettings.RootXml.ToString());
                    writer.Flush();
                    // The stream must be rewound here because after writing it sits at its end,
                    // and the control would read nothing.
                    stream.Position = 0;
                    this.PivotGridControl.RestoreLayoutFromStream(stream);

                    var settings = new PivotGridLayoutSettingsXml(layoutSettingsOriginal);
                    var conditions = settings.FormatConditions;

                    // Saved conditions are paired with the control's conditions by position, so
                    // this step runs only when both counts agree. Otherwise the restored
                    // conditions stay as they are.
                    if (conditions != null && conditions.Count() == this.PivotGridControl.FormatConditions.Count)
                    {
                        var formatConditions = this.PivotGridControl.FormatConditions.ToList();
                        var list = new List<DevExpress.Xpf.PivotGrid.FormatConditionBase>();
                        var i = 0;

                        foreach (var gridExpressionFormatCondition in conditions)
                        {
                            var formatXml = gridExpressionFormatCondition.Format;

                            // An entry with no format, or with an icon key that Images does not
                            // contain, keeps the restored condition unchanged.
                            if (formatXml == null ||
                                !DrawingImageHelpers.Images.ContainsKey(formatXml.Icon))
                            {
                                list.Add(formatConditions[i]);
                                i++;
                                continue;
                            }

                            var expr = formatConditions[i] as DevExpress.Xpf.PivotGrid.ExpressionConditionBase;

                            if (expr == null)
                            {
                                i++;
                                continue;
                            }

                            list.Add(expr);

                            // The new Format carries the looked-up icon and the restored
                            // background. No other property of the restored format is copied.
                            var format = new DevExpress.Xpf.Core.ConditionalFormatting.Format
                            {
                                Icon = DrawingImageHelpers.Images[formatXml.Icon],
                                Background = expr.Format.Background
                            };

                            expr.Format = format;
                            i++;
                        }

                        this.PivotGridControl.FormatConditions.Clear();
                        this.PivotGridControl.FormatConditions.AddRange(list);
                    }

                    var jsonSettings = settings.ColumnWidthsString;

                    if (!string.IsNullOrEmpty(jsonSettings))
                    {
                        // The JSON maps field name to width, so {"Amount": 120} gives the field
                        // named Amount a width of 120.
                        var widths = JsonConvert.DeserializeObject<Dictionary<string, double>>(jsonSettings);

                        if (widths != null && widths.Any())
                        {
                            foreach (var caption in widths.Keys)
                            {
                                // A name with no matching field is skipped, and only the first
                                // field with that FieldName receives the width.
                                var field = this.PivotGridControl.Fields.FirstOrDefault(x => x.FieldName == caption);

                                if (field == null)
                                {
                                    continue;
                                }

                                // Best fit is cleared so that it does not recalculate the saved
                                // width.
                                field.BestFitArea = DevExpress.Xpf.PivotGrid.FieldBestFitArea.None;
                                field.Width = widths[caption];
                            }
                        }
                    }

                    // Fields whose FieldName is not among the report fields' captions are removed.
                    var names = this.ReportFields.Select(GetFieldCaption).ToArray();
                    // The list is copied into an array before removal, because removing items
                    // while enumerating the live collection would fail.
                    var fields = this.Fields.Where(x => !names.Contains(x.FieldName)).ToArray();

                    for (var i = 0; i < fields.Length; i++)
                    {
                        var pivotGridField = fields[i];
                        this.Fields.Remove(pivotGridField);
                    }

                    this.UpdateFields();
                    this.PivotGridControl.RefreshData();
                    }
                    finally
                    {
                        this.PivotGridControl.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Only the first design whose GUID matches is switched to. If none matches, nothing
        /// happens and no event is sent.
        /// </summary>
        public async Task ChangeSelectedDesignByGuid(string designGuid)
        {
            for (var i = 0; i < this.designs.Count; i++)
            {
                var design = this.designs[i];
                
                if (design.GetGuid() != designGuid)
                {
                    continue;
                }

                // The previous design is captured before switching, and an out-of-range
                // designIndex is reported as (null, 0).
                var oldDesign = (this.designIndex >= 0) && (this.designIndex < this.designs.Count) ? (this.designs[this.designIndex], this.designIndex) : ((null, 0));
                SwitchToDesign(design, i);
                await EventHelpers.SendDesignSwitchEvent(oldDesign, (design, i), MDesktop);
                
                break;
            }
        }
    }
}
