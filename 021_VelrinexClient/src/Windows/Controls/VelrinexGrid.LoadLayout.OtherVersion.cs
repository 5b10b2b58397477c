/*
 * Restores a grid layout from a layout string, then reapplies per-column editor settings, fixed
 * view options and icon images named in the layout XML. Column settings are captured by field name
 * before the restore, the parsed layout XML is written into a memory stream for
 * RestoreLayoutFromStream, and afterwards each column is configured and those for which
 * HasEditorSettings returns true are removed. A table view and, when the grid is hierarchical, a
 * tree list view get fixed read-only, row-navigation and summary settings. Format conditions are
 * then paired by position with the XML's conditions to swap in images, all inside a
 * BeginDataUpdate/EndDataUpdate block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        public async Task LoadLayout(string layoutString)
        {
            using (var layoutStream = new MemoryStream())
            {
                // The writer and its stream stay open until the restore has read back the flushed
                // layout text.
                using (var layoutStreamWriter = new StreamWriter(layoutStream))
                {
                    var columnConfigurator = new ColumnConfigurator();
                    // Returning here happens before BeginDataUpdate, so no update block is left
                    // open on this path.
                    if (gridDataControl1?.Columns == null)
                    {
                        return;
                    }

                    // Captures settings for every current column, keyed by field name;
                    // ToDictionary throws if two columns produce the same key.
                    columnConfigurator.EditorSettingsByName = gridDataControl1.Columns.ToDictionary(
                        DelegateCache.SingletonInstance.GetColumnFieldName2,
                        DelegateCache.SingletonInstance.CreateColumnSettings);
                    // Paired with EndDataUpdate at the end of the method, so the column and format
                    // changes below are applied as one update.
                    gridDataControl1.BeginDataUpdate();

                    var layoutRootXml = new LayoutSettingsXml(layoutString);
                    // Conditions in the first parse go through ApplyFormatElements before the XML
                    // is serialized, so any change made to them is part of what gets restored.
                    if (layoutRootXml.View?.FormatConditions != null && layoutRootXml.View.FormatConditions.Any())
                    {
                        CollectionHelpers.ForEach(layoutRootXml.View.FormatConditions, DelegateCache.SingletonInstance.ApplyFormatElements);
                    }

                    layoutStreamWriter.Write(layoutRootXml.RootXml.ToString());
                    layoutStreamWriter.Flush();
                    // Rewinds the stream after Flush; otherwise the restore would start reading at
                    // the end of the written text and find nothing.
                    layoutStream.Position = 0L;
                    gridDataControl1.RestoreLayoutFromStream(layoutStream);

                    // Iterates over a copied list of the columns rather than the live collection.
                    gridDataControl1.Columns.ToList().ForEach(columnConfigurator.Configure);
                    gridDataControl1.Columns.RemoveAll(columnConfigurator.HasEditorSettings);

                    // A separate parse of the same string whose conditions did not pass through
                    // ApplyFormatElements; it is used only for positional matching against the
                    // restored conditions.
                    var formatSettingsXml = new LayoutSettingsXml(layoutString);

                    // These options are set regardless of what the restored layout specified.
                    var tableView = gridDataControl1.View as TableView;
                    if (tableView != null)
                    {
                        tableView.AutoWidth = true;
                        tableView.AllowEditing = false;
                        tableView.NavigationStyle = GridViewNavigationStyle.Row;
                        tableView.GroupSummaryDisplayMode = GroupSummaryDisplayMode.AlignByColumns;
                        tableView.ShowGroupFooters = true;
                        tableView.ShowFixedTotalSummary = true;
                        gridDataControl1.SelectionMode = MultiSelectMode.Row;
                    }

                    var treeListView = TreeListView;
                    // The tree list is configured only when the grid is hierarchical; the await
                    // yields control while the data update block is still open.
                    if (treeListView != null && IsHierarchical)
                    {
                        var hierarchyFieldNames = await GetHierarchyFieldNamesAsync();
                        // Item1 supplies the key field and Item2 the parent field for the tree.
                        treeListView.KeyFieldName = hierarchyFieldNames.Item1;
                        treeListView.ParentFieldName = hierarchyFieldNames.Item2;
                        treeListView.AllowEditing = false;
                        treeListView.NavigationStyle = GridViewNavigationStyle.Row;
                        treeListView.AutoWidth = true;
                        gridDataControl1.SelectionMode = MultiSelectMode.Row;
                        treeListView.ShowTotalSummary = true;
                    }

                    // Conditions are matched by index only when both counts are equal; for example
                    // 3 XML and 3 view conditions pair indexes 0 to 2, while 3 against 2 skips
                    // this block and leaves the restored conditions as they are.
                    if (formatSettingsXml.View?.FormatConditions != null && tableView != null
                        && formatSettingsXml.View.FormatConditions.Count == tableView.FormatConditions.Count)
                    {
                        var formatConditions = new List<FormatConditionBase>();
                        var localFormatConditionsList = tableView.FormatConditions.ToList();
                        var conditionIndex = 0;

                        foreach (var formatConditionXml in formatSettingsXml.View.FormatConditions)
                        {
                            // For expression conditions whose XML icon name is a key in Images,
                            // the format is replaced by a new one carrying that image and copying
                            // the existing format's other properties.
                            if (localFormatConditionsList[conditionIndex] is ExpressionConditionBase expressionConditionBase)
                            {
                                formatConditions.Add(expressionConditionBase);

                                if (formatConditionXml?.Format?.Icon != null
                                    && DrawingImageHelpers.Images.ContainsKey(formatConditionXml.Format.Icon))
                                {
                                    var sourceFormat = expressionConditionBase.Format;
                                    var conditionFormat = new Format();
                                    conditionFormat.Icon = DrawingImageHelpers.Images[formatConditionXml.Format.Icon];
                                    conditionFormat.IconVerticalAlignment = sourceFormat.IconVerticalAlignment;
                                    conditionFormat.TextDecorations = sourceFormat.TextDecorations;

                                    // Background, FontFamily and Foreground are copied only when
                                    // set, so unset values keep the new Format's defaults.
                                    if (sourceFormat.Background != null)
                                    {
                                        conditionFormat.Background = sourceFormat.Background;
                                    }

                                    if (sourceFormat.FontFamily != null)
                                    {
                                        conditionFormat.FontFamily = sourceFormat.FontFamily;
                                    }

                                    // A font size of zero is treated as unset and not copied.
                                    if (Math.Abs(sourceFormat.FontSize) > double.Epsilon)
                                    {
                                        conditionFormat.FontSize = sourceFormat.FontSize;
                                    }

                                    conditionFormat.FontWeight = sourceFormat.FontWeight;
                                    conditionFormat.FontStyle = sourceFormat.FontStyle;
                                    conditionFormat.FontStretch = sourceFormat.FontStretch;

                                    if (sourceFormat.Foreground != null)
                                    {
                                        conditionFormat.Foreground = sourceFormat.Foreground;
                                    }

                                    expressionConditionBase.Format = conditionFormat;
                                }
                            }
                            else if (formatConditionXml?.Format?.Icon != null
                                && localFormatConditionsList[conditionIndex] is IconSetFormatCondition iconSetFormatCondition)
                            {
                                // Builds one new element per existing icon-set element, keeping
                                // its threshold and comparison type and taking the icon from the
                                // XML element at the same position; for example 3 existing
                                // elements against 2 XML elements give the third a null icon, and
                                // a name absent from Images also yields null.
                                var formatElementIndex = 0;
                                var localIcons = new List<IconSetElement>();

                                foreach (var icon in iconSetFormatCondition.Format.Elements)
                                {
                                    var formatElements = formatConditionXml.Format.Elements;
                                    var element = new IconSetElement
                                    {
                                        Icon = formatElements.Count > formatElementIndex
                                            ? DrawingImageHelpers.Images.GetValueOrDefault(formatElements[formatElementIndex++].Icon)
                                            : null,
                                        Threshold = icon.Threshold,
                                        ThresholdComparisonType = icon.ThresholdComparisonType
                                    };
                                    localIcons.Add(element);
                                }

                                // A new collection and IconSetFormat are built rather than editing
                                // the existing elements, copying alignment, threshold type and
                                // icon set type.
                                var thisIconSet = new IconSetElementCollection();
                                localIcons.ForEach(thisIconSet.Add);

                                var sourceIconSetFormat = iconSetFormatCondition.Format;
                                var format = new IconSetFormat
                                {
                                    IconVerticalAlignment = sourceIconSetFormat.IconVerticalAlignment,
                                    ElementThresholdType = sourceIconSetFormat.ElementThresholdType,
                                    Elements = thisIconSet,
                                    IconSetType = sourceIconSetFormat.IconSetType
                                };
                                iconSetFormatCondition.Format = format;

                                formatConditions.Add(localFormatConditionsList[conditionIndex]);
                            }
                            else
                            {
                                // Any other condition type is kept unchanged.
                                formatConditions.Add(localFormatConditionsList[conditionIndex]);
                            }

                            // Advances once per XML condition so the positional pairing stays
                            // aligned.
                            conditionIndex++;
                        }

                        // Every original condition is re-added in the same order, so the net
                        // effect is the view's list with the updated formats.
                        tableView.FormatConditions.Clear();
                        tableView.FormatConditions.AddRange(formatConditions);
                    }

                    // Closes the update block opened before the restore.
                    gridDataControl1.EndDataUpdate();
                }
            }
        }
    }
}
