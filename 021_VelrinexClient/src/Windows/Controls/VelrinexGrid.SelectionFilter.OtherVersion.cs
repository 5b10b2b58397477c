/*
 * Loads server tables into the grid, keeps its local row table in step, and derives a selection
 * filter from the values the grid currently shows. CreateSelectionFilter reloads the grid through
 * OpenGrid and walks every grid column. It turns each column's distinct values into either an OR
 * of equality filters or a single range-style filter, ANDs the column filters together, then
 * regroups them in pairs by visible row count. LoadFilteredTable and TryApplyFilter both hand a
 * table to SetConnectorDataTable, which sets the row filter, binds the table's DefaultView and
 * rebuilds columns and layout. LoadDatabaseObject restores grid options and the condition list
 * from the settings JSON stored with the table. These members share ConnectorDataTable,
 * gridDataControl1, ListBoxCondition and the BuildListBoxCondition flag.
 */
#nullable enable
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using ComboBox = System.Windows.Controls.ComboBox;
using DocumentGroup = DevExpress.Xpf.Docking.DocumentGroup;
using TextBox = System.Windows.Controls.TextBox;
using eFieldType = Velrinex.Types.eFieldType;
using System;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
///     Interaction logic for VelrinexGrid.xaml
/// </summary>
public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainerCore, ITransversableElement,
    IFocusableElement, IReportUIGrid
{
    /// <summary>
    /// Reports documentGridFlag. LoadDatabaseObject uses it to switch off the data control for
    /// document grids and to set a 600 indicator width for all other grids.
    /// </summary>
    public bool IsDocumentGrid()
    {
        return documentGridFlag;
    }

    /// <summary>
    /// Reads the column description of objectName from the server and compares it with the given
    /// field names, recording the outcome in appendAdditionalData. That value is (false, empty)
    /// when the server returns no rows or the names match, and (true, new names) when they differ.
    /// The returned tuple always carries true. Its second item is the rebuilt names when the server
    /// described the object, and otherwise the fieldNames passed in. A null objectName skips the
    /// query and leaves appendAdditionalData untouched.
    /// </summary>
    public async Task<Tuple<bool, cFieldNames>> SetFieldNames(IServerConnector connector, string? objectName, cFieldNames fieldNames)
    {
        // Keeps the caller's names so the Equals check below compares against them after
        // fieldNames has been overwritten with the server's version.
        var myOriginalFieldNames = fieldNames;
        if (objectName != null)
        {
            var dbODTable = await QueryHelper.ExecuteColumnTypesQuery(connector, objectName);
            if (dbODTable.Rows.Count == 0)
                appendAdditionalData = (false, new cFieldNames());
            else

            {
                // From here on the rebuilt names replace fieldNames, both for the comparison and
                // for the value returned at the end.
                fieldNames = cFieldNames.FromODataFieldDescriber(dbODTable, true, objectName);
                if (myOriginalFieldNames.Equals(fieldNames))
                {
                    appendAdditionalData = (false, new cFieldNames());
                }
                else
                {
                    // Only when the server's names differ from the caller's are they stored with a
                    // true flag and SetExtensionData applied.
                    appendAdditionalData = (true, fieldNames);
                    if (objectName != null)
                        objectName = SetExtensionData(objectName);
                }
            }
        }

        this.LogTrace("SetFieldNames:" + fieldNames);
        return Tuple.Create(true, fieldNames);
    }

    /// <summary>
    /// Maps a row GUID to a grid row handle. GetTableRow finds the row's position in the connector
    /// table, and the grid converts that list index into its own row handle, which need not equal
    /// the index once the view is sorted or grouped.
    /// </summary>
    private int FindRowIndex(string guid)
    {
        var tableRow = GetTableRow(guid);
        return gridDataControl1.GetRowHandleByListIndex(tableRow);
    }

    /// <summary>
    /// Scans the connector table in order and returns the index of the first row whose GetGuid
    /// equals guid, or -1 when there is no table or no match. DeleteRowLocally relies on -1 meaning
    /// not found.
    /// </summary>
    private int GetTableRow(string guid)
    {
        var rows = ConnectorDataTable?.Rows;
        if (rows == null)
            return -1;
        for (var i = 0; i < ConnectorDataTable!.Rows.Count; i++)
        {
            // The static string.Equals is an ordinal, case-sensitive comparison, and two null
            // strings compare equal.
            if (string.Equals(ConnectorDataTable.Table.Rows[i].GetGuid(), guid))
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Builds a filter from the values currently shown in the grid, one sub-filter per column,
    /// combined with AND and then regrouped into pairs. Columns with more than 50 distinct values
    /// that are not Date fields get one range-style filter. All other columns get an OR of one
    /// filter per distinct value. A null connector throws ArgumentNullException before anything is
    /// loaded.
    /// </summary>
    public async Task<cFilter> CreateSelectionFilter(IServerConnector? connector, string objectName, string dummyFilterText)
    {
        if (connector == null)
            throw new ArgumentNullException(nameof(connector));

        // This sentinel is sent as the filter for the grid load. The comparison at the branch
        // below depends on it coming back unchanged in openedGrid.filterText.
        var FilterText = "xxxxxxx";
        // OpenGrid reloads the grid under the fixed filter text. The returned object supplies the
        // column map cc, the applied filter and the filterText that the rest of the method reads.
        var openedGrid = await OpenGrid(connector, objectName, new cFilter(FilterText), false);
        // hX counts the non-nullable columns met in the loop below and is also passed to ToInt32
        // there. Later it decides whether range filters display the row-0 value (hX == 0) or the
        // min/max text.
        var hX = 0;
        foreach (Column column in OriginalGridOptions.myColumns)
        {
            // Columns whose Nullable is false or null take part. Columns with Nullable true are
            // skipped and do not raise hX.
            if (column.Nullable != true)
            {
                var nullFilter = new cFilter(column.Name + " is null");
                if (gridDataControl1.GetTotalSummaryValue(openedGrid.cc.GetColumn(column.DisplayName)).ToInt32(hX) > 0)
                {
                    var filterAdd =
                        new cFilter(column.Name + " <> " + gridDataControl1.GetTotalSummaryValue(
                            openedGrid.cc.GetColumn(column.DisplayName)).ToInt32(hX));
                    // The display labels below are written through SubfilterCat[0].SubfilterCat[0]
                    // and SubfilterCat[1], so they depend on the nesting this array constructor
                    // produces.
                    var nullOrChildFilter = new cFilter([column.Name, null, "is", "null", filterAdd.FilterText], "or");
                    // The null test is labelled with the fixed text 'leer', and the second term
                    // with the column's total summary as text.
                    nullOrChildFilter.SubfilterCat[0].SubfilterCat[0].DisplayValue = "leer";
                    nullOrChildFilter.SubfilterCat[1].DisplayValue = gridDataControl1.GetTotalSummaryValue(openedGrid.cc.GetColumn(column.DisplayName)).ToString();
                    nullOrChildFilter.DisplayFieldName = column.DisplayName;
                    if (filterAdd.FilterText != String.Empty)
                        nullFilter.AddFilter(nullOrChildFilter, "and");
                }
                else
                {
                    nullFilter.DisplayValue = "leer";
                    nullFilter.DisplayFieldName = column.DisplayName;
                    if (nullFilter.FilterText != String.Empty)
                        nullFilter.AddFilter(nullFilter, "and");
                }

                // With two non-nullable columns in OriginalGridOptions, hX ends at 2 and every
                // later hX == 0 test is false.
                hX++;
            }
        }
        // Collects one AND-joined sub-filter per column that yields a non-empty filter text. It
        // stays empty when no column produces one.
        var result = new cFilter();

        if (openedGrid.filterText == FilterText)
            for (var i = 0; i < gridDataControl1.Columns.Count - 0; i++)
            {
                // Distinct values of the column, looked up through the cc column map by header
                // caption. An empty list skips the column entirely.
                var childFilter = gridDataControl1.GetDistinctColumnValues(openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString()));

                if (childFilter.Count > 0)
                {
                    var mainFilter = new cFilter();
                    // A column with more than 50 distinct values on a non-Date field takes the
                    // range path. One with 50 or fewer, or any Date field, lists each value
                    // separately. For example, 51 distinct numbers build a range filter, while 50
                    // build an OR of 50 value filters.
                    if ((childFilter.Count > 50) &&
                        (openedGrid.cc.GetFieldType(openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString())) !=
                         eFieldType.Date))
                    {
                        var minFilter = "";
                        var maxFilter = "";
                        // uniqueFilter is an equality filter on the value in row 0 of this column.
                        // It supplies the display text when hX is 0, and it replaces the whole
                        // column filter when there are exactly two distinct values and hX > 0.
                        var uniqueFilter = new cFilter();
                        var stringValue = gridDataControl1.GetCellValue(0,
                            gridDataControl1.Columns[i].HeaderCaption?.ToString())?.ToString();
                        // Row-0 text is trimmed. An empty string stays empty, and a null cell
                        // leaves DisplayValue null through the ?. operator.
                        uniqueFilter.DisplayValue = stringValue != string.Empty ? stringValue?.Trim() : "";
                        uniqueFilter.DataValue = GetMQLString(openedGrid.cc, gridDataControl1.Columns[i].HeaderCaption?.ToString(), 0);
                        uniqueFilter.DataFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                        uniqueFilter.DisplayFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                        uniqueFilter.FilterType = cFilter.filterType.Equal;
                        uniqueFilter.CreateFilterText();
                        // Every branch of this loop sets minFilter and maxFilter from row 0 of the
                        // grid, so after the loop both hold row-0 values. The exception is when
                        // every value's ToString is null; then both stay empty and the empty check
                        // further down applies.
                        foreach (var child in childFilter)
                        {
                            var testText = child.ToString();
                            if (testText == null)
                                continue;
                            if ((child.ToInt64(0) > 0) || cQ.VS(testText, 1).EndsWith(Math.Abs(child.ToInt64(0)).ToString(CultureInfo.InvariantCulture)))
                            {
                                minFilter = uniqueFilter.DisplayValue;
                                maxFilter = gridDataControl1.GetCellValue(0, gridDataControl1.Columns[i].HeaderCaption?.ToString())
                                    ?.ToString();
                            }
                            else
                            {
                                if (((child.ToInt64(0) > 0) && (minFilter == String.Empty)) ||
                                    ((child.ToInt64(0) > 0) && (maxFilter == String.Empty)))
                                {
                                    var filter = new cFilter();
                                    filter.DataValue = GetMQLString(openedGrid.cc, gridDataControl1.Columns[i].HeaderCaption?.ToString(),
                                        0)!;
                                    minFilter = gridDataControl1.GetCellValue(0, gridDataControl1.Columns[i].HeaderCaption?.ToString())
                                        ?.ToString()!;
                                    maxFilter = gridDataControl1.GetCellValue(0, gridDataControl1.Columns[i].HeaderCaption?.ToString())
                                        ?.ToString()!;
                                    filter.DataFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                                    filter.DisplayFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                                    filter.FilterType = cFilter.filterType.Equal;
                                    filter.CreateFilterText();
                                    mainFilter.AddFilter(filter, "or");
                                }

                                minFilter = minFilter != String.Empty
                                    ? minFilter
                                    : gridDataControl1.GetCellValue(0, gridDataControl1.Columns[i].HeaderCaption?.ToString())
                                        ?.ToString()!;
                                maxFilter = gridDataControl1.GetCellValue(0, gridDataControl1.Columns[i].HeaderCaption?.ToString())
                                    ?.ToString()!;
                            }
                        }

                        // Normalises the row-0 text by field type: TimeSpan, Double and Long
                        // values go through their Get...Value helpers, with 0 or 0.0 as fallback,
                        // and are written back as text. Double is printed in the current culture.
                        // Other types keep the raw cell text.
                        if (openedGrid.cc.GetFieldType(gridDataControl1.Columns[i].FieldName) ==
                            eFieldType.TimeSpan)
                        {
                            maxFilter = GetTimeSpanValue(maxFilter, 0).ToString();
                            minFilter = GetTimeSpanValue(minFilter, 0).ToString();
                        }
                        else if (openedGrid.cc.GetFieldType(gridDataControl1.Columns[i].FieldName) ==
                                 eFieldType.Double)
                        {
                            maxFilter = GetDoubleValue(maxFilter, 0.0).ToString(CultureInfo.CurrentCulture);
                            minFilter = GetDoubleValue(minFilter, 0.0).ToString(CultureInfo.CurrentCulture);
                        }

                        else if (openedGrid.cc.GetFieldType(gridDataControl1.Columns[i].FieldName) ==
                                 eFieldType.Long)
                        {
                            maxFilter = GetLongValue(maxFilter, 0).ToString();
                            minFilter = GetLongValue(minFilter, 0).ToString();
                        }

                        // rangeFilter's DataValue is minFilter followed directly by the column's
                        // Range group summary, with no separator inserted between them.
                        var rangeFilter = new cFilter();
                        rangeFilter.FilterType = cFilter.filterType.MultiEqual;
                        rangeFilter.DataValue = minFilter + gridDataControl1.GetGroupSummaryValue(null, new[]
                            { openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString()), PropertyCollector.GetBracketFree(cSummaryItem.aggregationType.Range.ToString()) }, 0);
                        // Boolean text in the combined value becomes 1 and 0 by plain substring
                        // replacement; for example 'True' turns into '1' wherever it appears.
                        rangeFilter.DataValue = (rangeFilter.DataValue.ToString() ?? "").Replace("True", "1");
                        rangeFilter.DataValue = (rangeFilter.DataValue.ToString() ?? "").Replace("False", "0");
                        rangeFilter.DataFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());

                        // If row 0's display text equals rangeFilter's value, minFilter becomes
                        // the text of double.MinValue; otherwise it takes that display text. The
                        // max side below does the same with double.MaxValue, but looks the cell up
                        // by header caption instead of field name.
                        var formattedFilterValue =
                            gridDataControl1.GetCellDisplayText(gridDataControl1.GetRowHandleByListIndex(0),
                                gridDataControl1.Columns[i].FieldName)?.ToString();
                        if (formattedFilterValue == rangeFilter.DataValue.ToString())
                            minFilter = double.MinValue.ToString();
                        else
                            minFilter = formattedFilterValue;
                        formattedFilterValue =
                            gridDataControl1.GetCellDisplayText(gridDataControl1.GetRowHandleByListIndex(0),
                                gridDataControl1.Columns[i].HeaderCaption?.ToString())?.ToString();
                        if (formattedFilterValue == rangeFilter.DataValue.ToString())
                            maxFilter = double.MaxValue.ToString(CultureInfo.CurrentCulture);
                        else
                            maxFilter = formattedFilterValue;

                        // When a bound is longer than three characters, the display gains ' ~ '
                        // plus that bound without its last character. Max is checked second and
                        // wins. For example, min '1234' and max '56789' give subStringValue
                        // '5678', while min '12' and max '345' add no suffix.
                        var subStringFilter = false;
                        var subStringValue = "";
                        if (minFilter.Length > 3)
                        {
                            subStringFilter = true;
                            subStringValue = minFilter[..^1];
                        }

                        if (maxFilter.Length > 3)
                        {
                            subStringFilter = true;
                            subStringValue = maxFilter[..^1];
                        }

                        // With both bounds empty, the column's first value under the opened grid's
                        // filter becomes the lower bound.
                        if ((minFilter == String.Empty) && (maxFilter == String.Empty))
                            minFilter = openedGrid.cc.GetFirstValue(openedGrid.filter, openedGrid.cc.GetColumn(gridDataControl1.Columns[i].FieldName))!;
                        // For example, min '1' and max '9' give '1# 9' for display, while the
                        // Between value below uses ' # ' with spaces on both sides, giving '1 #
                        // 9'.
                        var rangeText = minFilter + "# " + maxFilter;
                        // When hX is 0 the row-0 value is shown instead of the bounds, followed by
                        // the ' ~ ' suffix when one was set.
                        var xy = ((string?)(hX == 0 ? uniqueFilter.DisplayValue : rangeText))! +
                                 (subStringFilter ? " ~ " + subStringValue : String.Empty);
                        rangeFilter.DisplayValue = xy;
                        rangeFilter.DisplayFieldName = rangeFilter.DataFieldName;
                        mainFilter.DisplayFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                        // For Double fields both bounds are round-tripped through double.Parse in
                        // the current culture, so their text follows that culture's number format.
                        // Text that does not parse throws FormatException.
                        if (
                            openedGrid.cc.GetFieldType(openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString())) ==
                            eFieldType.Double)
                        {
                            minFilter = double.Parse(minFilter, CultureInfo.CurrentCulture).ToString(CultureInfo.CurrentCulture);
                            maxFilter = double.Parse(maxFilter, CultureInfo.CurrentCulture).ToString(CultureInfo.CurrentCulture);
                        }

                        // doubleFilter is a Between filter whose DataValue is 'min # max' and
                        // whose display is the rangeText built above.
                        var doubleFilter = new cFilter();
                        doubleFilter.DisplayValue = rangeText;
                        doubleFilter.DataFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                        doubleFilter.DisplayFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                        doubleFilter.FilterType = cFilter.filterType.Between;
                        doubleFilter.DataValue = minFilter + " # " + maxFilter;

                        // Exactly two distinct values with hX > 0 make the column filter the row-0
                        // equality filter alone, dropping anything already ORed into mainFilter.
                        if ((childFilter.Count == 2) && (hX > 0))
                            mainFilter = uniqueFilter;
                        else
                        {
                            if ((openedGrid.cc.GetFieldType(openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString())) ==
                                 eFieldType.Memo) ||
                                (openedGrid.cc.GetFieldType(openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString())) ==
                                 eFieldType.Text) ||
                                true)
                                mainFilter.AddFilter(rangeFilter, "or");
                            else
                            {
                                doubleFilter.CreateFilterText();
                                mainFilter.AddFilter(doubleFilter, "or");
                            }
                        }
                    }
                    else
                    {
                        // isFieldWithValueNull is reset per column and set when a DBNull value is
                        // met. It therefore reflects only the most recent column that took this
                        // path.
                        isFieldWithValueNull = false;
                        foreach (var child in childFilter)
                        {
                            var childStringValue =
                                GetMQLString(openedGrid.cc, gridDataControl1.Columns[i].HeaderCaption?.ToString(), child.ToString() ?? "-1");

                            if (child is DBNull)
                            {
                                childStringValue = "";
                                isFieldWithValueNull = true;
                            }

                            var valueFilter = new cFilter();
                            // DateTime values become a Between filter from the invariant-culture
                            // text to the same instant formatted as yyyy-MM-dd HH:mm:ss:fff. The
                            // visible text uses the current culture instead.
                            if (child is DateTime)
                            {
                                childStringValue = ((DateTime)child).ToString(CultureInfo.CurrentCulture);
                                valueFilter.DataValue = childStringValue;
                                valueFilter.DataFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                                valueFilter.DisplayValue = childStringValue;
                                valueFilter.DisplayFieldName = valueFilter.DataFieldName;
                                valueFilter.FilterType = cFilter.filterType.Between;
                                valueFilter.DataValue = ((DateTime)child).ToString(CultureInfo.InvariantCulture) + " # " +
                                                    ((DateTime)child).ToString("yyyy-MM-dd HH:mm:ss:fff",
                                                        CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // Bool columns map true and false to the integer codes of
                                // MQLDataFormat.format.True and False. Other types go through
                                // GetMQLString, and a null result skips the value.
                                if (gridDataControl1.Columns[i].DataType == typeof(bool))
                                    childStringValue =
                                        (bool)child ? ((int)MQLDataFormat.format.True).ToString() : ((int)MQLDataFormat.format.False).ToString();
                                else
                                    childStringValue = GetMQLString(openedGrid.cc, gridDataControl1.Columns[i].HeaderCaption?.ToString(), child.ToString() ?? "-1");

                                if (childStringValue == null)
                                    continue;

                                valueFilter.DataValue = childStringValue;
                                valueFilter.DataFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                                valueFilter.DisplayValue = valueFilter.DataValue.ToString();
                                valueFilter.DisplayFieldName = valueFilter.DataFieldName;
                                valueFilter.FilterType = cFilter.filterType.Equal;
                            }

                            valueFilter.CreateFilterText();
                            if (childStringValue == null)
                                continue;
                            // An empty value string ends the scan of this column rather than
                            // skipping one value, so distinct values listed after it are never
                            // added.
                            if (childStringValue != String.Empty)
                                mainFilter.AddFilter(valueFilter, "or");
                            else
                                break;
                        }
                    }

                    // A column whose combined filter text is empty adds nothing to the result.
                    if (mainFilter.FilterText != String.Empty)
                        result.AddFilter(mainFilter, "and");
                }
            }
        else
        {
            // Follows the same construction as the first branch, with these differences: most
            // lookups use the column's FieldName, and the field type is read once. Null and DBNull
            // values are skipped in the range scan. Integer instead of Double triggers the double
            // conversion. Memo and Text fields use the Between filter.
            for (var i = 0; i < gridDataControl1.Columns.Count; i++)
            {
                IList distinctFilterData = gridDataControl1.GetDistinctColumnValues(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                if (distinctFilterData.Count > 0)
                {
                    var mainFilter = new cFilter();
                    var fieldName = gridDataControl1.Columns[i].FieldName;
                    var fieldType = openedGrid.cc.GetFieldType(fieldName);
                    cQ.F("laksguol");
                    // Uses the same threshold as the first branch: over 50 distinct values on a
                    // non-Date field builds a range filter.
                    if ((distinctFilterData.Count > 50) &&
                        (fieldType != eFieldType.Date))
                    {
                        cQ.F("983qzrgzuse");
                        var minFilter = "";
                        var maxFilter = "";
                        var uniqueFilter = new cFilter();
                        var stringValue = gridDataControl1.GetCellValue(0, fieldName)?.ToString();
                        uniqueFilter.DisplayValue = stringValue != string.Empty ? stringValue?.Trim() : "";
                        uniqueFilter.DataValue = GetMQLString(openedGrid.cc, fieldName, 0);
                        uniqueFilter.DataFieldName = fieldName;
                        uniqueFilter.DisplayFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                        uniqueFilter.FilterType = cFilter.filterType.Equal;
                        uniqueFilter.CreateFilterText();
                        // As in the first branch, each counted value sets both bounds from row 0,
                        // so the loop ends with row-0 text in minFilter and maxFilter unless every
                        // value was skipped.
                        foreach (var child in distinctFilterData)
                        {
                            // Null and DBNull entries are skipped here, so a column of only nulls
                            // leaves both bounds empty.
                            if (child is null or DBNull)
                                continue;
                            cQ.F("983qzruyjgvmznhiuxzsohi");
                            var testText = child.ToString()!;
                            if ((child.ToInt64(0) > 0) || cQ.VS(testText, 1).EndsWith(Math.Abs(child.ToInt64(0)).ToString()))
                            {
                                cQ.F("ast4w8ghjzhf");
                                minFilter = uniqueFilter.DisplayValue;
                                maxFilter = gridDataControl1.GetCellValue(0, fieldName)?.ToString()!;
                            }
                            else
                            {
                                cQ.F("ast4w8ghjz98jzhf");
                                if (((child.ToInt64(0) > 0) && (minFilter == String.Empty)) ||
                                    ((child.ToInt64(0) > 0) && (maxFilter == String.Empty)))
                                {
                                    cQ.F("ast4w8ghjz9fdg8jzhf");
                                    var filter = new cFilter();
                                    filter.DataValue = GetMQLString(openedGrid.cc, fieldName, 0)!;
                                    minFilter = gridDataControl1.GetCellValue(0, fieldName)?.ToString()!;
                                    maxFilter = gridDataControl1.GetCellValue(0, fieldName)?.ToString()!;
                                    filter.DataFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                                    filter.DisplayFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                                    filter.FilterType = cFilter.filterType.Equal;
                                    filter.CreateFilterText();
                                    mainFilter.AddFilter(filter, "or");
                                }

                                cQ.F("983qzruyjg24zhgejkkxgdfvmznhiuxzsohi");
                                minFilter = minFilter != String.Empty
                                    ? minFilter
                                    : gridDataControl1.GetCellValue(0, fieldName)?.ToString()!;
                                maxFilter = gridDataControl1.GetCellValue(0, fieldName)?.ToString()!;
                                cQ.F("983qzrugssdgzuyjgvmznhiuxzsohi");
                            }
                        }

                        cQ.FG(() => $"983qzruyjgvmznhiuxzsohi fieldName: {fieldName} fieldType: {fieldType}", 20);
                        // TimeSpan and Long fields are parsed with 0 as fallback. Integer fields
                        // are parsed through GetDoubleValue with 0.0 as fallback and printed in
                        // the current culture.
                        if (eFieldType.TimeSpan == fieldType)
                        {
                            cQ.F("9aogtvgdfdgo");
                            maxFilter = GetTimeSpanValue(maxFilter, 0).ToString();
                            minFilter = GetTimeSpanValue(minFilter, 0).ToString();
                        }
                        else if (eFieldType.Integer == fieldType)
                        {
                            cQ.FG(() => $"983qzruyjgvmznhiuxzsohi maxFilter:{maxFilter} minFilter:{minFilter}", 30);
                            maxFilter = GetDoubleValue(maxFilter, 0.0).ToString(CultureInfo.CurrentCulture);
                            minFilter = GetDoubleValue(minFilter, 0.0).ToString(CultureInfo.CurrentCulture);
                            cQ.F("9aogtvgdfdgo45a");
                        }
                        else if (eFieldType.Long == fieldType)
                        {
                            cQ.F("9aogtvgdfdgo45abblde");
                            maxFilter = GetLongValue(maxFilter, 0).ToString();
                            minFilter = GetLongValue(minFilter, 0).ToString();
                        }

                        var rangeFilter = new cFilter();
                        // A lower bound of exactly '0' makes the range filter LessThanEqual; any
                        // other text, including '0.0', gives MultiEqual.
                        if (minFilter == "0")
                            rangeFilter.FilterType = cFilter.filterType.LessThanEqual;
                        else
                            rangeFilter.FilterType = cFilter.filterType.MultiEqual;
                        // Two summary lookups use the same range aggregation name and column. One
                        // is keyed by the raw minFilter for the data value, and the other by
                        // cQ.VS(minFilter, 0) for the display text.
                        var dataValueResult = GetGroupSummaryValue(new[]
                        {
                            minFilter,
                            PropertyCollector.GetBracketFree(cSummaryItem.summaryItemTypes.Range.ToString()!),
                            openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString())
                        });
                        var displayValueResult = GetGroupSummaryValue(new[]
                        {
                            cQ.VS(minFilter, 0),
                            PropertyCollector.GetBracketFree(cSummaryItem.summaryItemTypes.Range.ToString()!),
                            openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString())
                        });
                        cQ.F(minFilter + " a:" + dataValueResult + "b:" + displayValueResult);
                        // DateTimeOffset fields query the summary with the type name instead of
                        // the range name. That result becomes the data value, minFilter and
                        // maxFilter are read from it with VAsString(0) and VAsString(), and the
                        // display text becomes 'min# max'.
                        if (eFieldType.DateTimeOffset == fieldType)
                        {
                            var doubleValueDisplay = GetGroupSummaryValue(new[]
                            {
                                    minFilter,
                                    eFieldType.DateTimeOffset.ToString()!,
                                    openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString())
                            });
                            rangeFilter.DataValue = doubleValueDisplay;
                            minFilter = doubleValueDisplay.VAsString(0);
                            maxFilter = doubleValueDisplay.VAsString();
                            displayValueResult = minFilter + "# " + maxFilter;
                        }
                        else
                            rangeFilter.DataValue = $"{cQ.VS(dataValueResult)}";

                        // Only Boolean fields get the True/False rewrite here, using the
                        // MQLDataFormat integer codes rather than fixed digits.
                        if (eFieldType.Boolean == fieldType)
                        {
                            rangeFilter.DataValue = ((string)rangeFilter.DataValue).Replace("True", ((int) MQLDataFormat.format.True).ToString());
                            rangeFilter.DataValue = ((string)rangeFilter.DataValue).Replace("False", ((int)MQLDataFormat.format.False).ToString());
                        }

                        rangeFilter.DataFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());

                        var formattedFilterValue = gridDataControl1.GetCellDisplayText
                        (gridDataControl1.GetRowHandleByListIndex(0), fieldName)?.ToString();
                        // Row-0 display text replaces the bounds here too. When it equals the data
                        // value, the bounds become the text of double.MinValue and
                        // double.MaxValue.
                        if (formattedFilterValue == rangeFilter.DataValue.ToString())
                            minFilter = double.MinValue.ToString();
                        else
                            minFilter = formattedFilterValue;

                        cQ.F(formattedFilterValue + " a:" + dataValueResult + "b:" + displayValueResult);
                        formattedFilterValue =
                            gridDataControl1.GetCellDisplayText(gridDataControl1.GetRowHandleByListIndex(0),
                                gridDataControl1.Columns[i].HeaderCaption?.ToString())?.ToString();
                        if (formattedFilterValue == rangeFilter.DataValue.ToString())
                            maxFilter = double.MaxValue.ToString(CultureInfo.CurrentCulture);
                        else
                            maxFilter = formattedFilterValue;

                        var subStringFilter = false;
                        var subStringValue = "";
                        if (minFilter.Length > 3)
                        {
                            subStringFilter = true;
                            subStringValue = minFilter[..^1];
                        }

                        if (maxFilter.Length > 3)
                        {
                            subStringFilter = true;
                            subStringValue = maxFilter[..^1];
                        }

                        // As in the first branch, two empty bounds fall back to the first value
                        // under the opened grid's filter.
                        if ((minFilter == String.Empty) && (maxFilter == String.Empty))
                            minFilter = openedGrid.cc.GetFirstValue(openedGrid.filter, openedGrid.cc.GetColumn(gridDataControl1.Columns[i].FieldName))!;

                        cQ.F($"min: {minFilter}  max:{maxFilter} displayvalueresult: {displayValueResult}");
                        // hX == 0 shows the row-0 value. Otherwise the summary display text is
                        // shown, plus the ' ~ ' suffix when one was set.
                        var xy = (hX == 0 ? uniqueFilter.DisplayValue : displayValueResult) +
                                 (subStringFilter ? " ~ " + subStringValue : String.Empty);
                        rangeFilter.DisplayValue = xy;
                        rangeFilter.DisplayFieldName = rangeFilter.DataFieldName;
                        mainFilter.DisplayFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                        if (eFieldType.Double == openedGrid.cc.GetFieldType(openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString())))
                        {
                            cQ.F("9c34ucnr89cn3pcrnqpcgn");
                            minFilter = double.Parse(minFilter, CultureInfo.CurrentCulture)
                                .ToString(CultureInfo.CurrentCulture);
                            maxFilter = double.Parse(maxFilter, CultureInfo.CurrentCulture)
                                .ToString(CultureInfo.CurrentCulture);
                        }

                        var doubleFilter = new cFilter();
                        doubleFilter.DisplayValue = displayValueResult;
                        doubleFilter.DataFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                        doubleFilter.DisplayFieldName = openedGrid.cc.GetColumn(gridDataControl1.Columns[i].HeaderCaption?.ToString());
                        doubleFilter.FilterType = cFilter.filterType.Between;
                        doubleFilter.DataValue = minFilter + " # " + maxFilter;
                        cQ.F($"t:{distinctFilterData.Count}");
                        // Two distinct values with hX > 0 again reduce the column to the row-0
                        // equality filter.
                        if ((distinctFilterData.Count == 2) && (hX > 0))
                            mainFilter = uniqueFilter;
                        else
                        {
                            // Fields other than Memo and Text get the range filter, and Memo and
                            // Text get the Between filter on 'min # max'. In both cases
                            // CreateFilterText runs before the filter is ORed in.
                            if (fieldType != eFieldType.Memo &&
                                fieldType != eFieldType.Text &&
                                true)
                            {
                                rangeFilter.CreateFilterText();
                                mainFilter.AddFilter(rangeFilter, "or");
                            }
                            else
                            {
                                doubleFilter.CreateFilterText();
                                mainFilter.AddFilter(doubleFilter, "or");
                            }
                        }
                    }
                    else
                    {
                        isFieldWithValueNull = false;
                        foreach (var childFilterValue in distinctFilterData)
                        {
                            // Value path: one equality filter per distinct value, or a Between
                            // filter for DateTime values, ORed together.
                            var childFilterStringValue = GetMQLString(openedGrid.cc, gridDataControl1.Columns[i].HeaderCaption?.ToString(), childFilterValue.ToString() ?? "-1");

                            if(childFilterValue is DBNull)
                            {
                                childFilterStringValue = "";
                                isFieldWithValueNull = true;
                            }

                            var childFilter = new cFilter();
                            if (childFilterValue is DateTime)
                            {
                                childFilterStringValue = ((DateTime)childFilterValue).ToString(CultureInfo.CurrentCulture);
                                childFilter.DataValue = childFilterStringValue;
                                // Data field names here are mapped from FieldName through cc,
                                // whereas the first branch maps header captions.
                                childFilter.DataFieldName = openedGrid.cc.GetColumn(fieldName);
                                childFilter.DisplayValue = childFilterStringValue;
                                childFilter.DisplayFieldName = childFilter.DataFieldName;
                                childFilter.FilterType = cFilter.filterType.Between;
                                childFilter.DataValue = ((DateTime)childFilterValue).ToString(CultureInfo.InvariantCulture) + " # " +
                                                    ((DateTime)childFilterValue).ToString("yyyy-MM-dd HH:mm:ss:fff",
                                                        CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                cQ.F("g8qzgtvs");
                                // Bool columns use the MQLDataFormat True/False codes. Other
                                // values go through GetMQLString, and a null result skips the
                                // value.
                                if (gridDataControl1.Columns[i].DataType == typeof(bool))
                                    childFilterStringValue =
                                        (bool)childFilterValue ? ((int)MQLDataFormat.format.True).ToString() : ((int)MQLDataFormat.format.False).ToString();
                                else
                                    childFilterStringValue =
                                        GetMQLString(openedGrid.cc, gridDataControl1.Columns[i].HeaderCaption?.ToString(), childFilterValue.ToString() ?? "-1");

                                cQ.F($"childFilterStringValue: {childFilterStringValue}");
                                if (childFilterStringValue == null)
                                    continue;

                                childFilter.DataValue = childFilterStringValue;
                                childFilter.DataFieldName = openedGrid.cc.GetColumn(fieldName);
                                childFilter.DisplayValue = childFilter.DataValue.ToString();
                                childFilter.DisplayFieldName = childFilter.DataFieldName;
                                childFilter.FilterType = cFilter.filterType.Equal;
                                cQ.F($"childFilter.dataValue: {childFilter.DataValue}");
                            }

                            cQ.F("g8qzgtvs-end");
                            childFilter.CreateFilterText();
                            cQ.F("g8qzgtvs-end-wert");
                            if (childFilterStringValue == null)
                                continue;
                            // An empty string stops the scan for this column, as in the first
                            // branch.
                            if (childFilterStringValue != String.Empty)
                                mainFilter.AddFilter(childFilter, "or");
                            else
                                break;
                        }

                        cQ.F("g8qzgabstractMunixoabstractMunixotvs-end");
                    }

                    cQ.F("g8qzgtvs-end");
                    // Only columns with a non-empty combined filter text are ANDed into the
                    // result.
                    if (mainFilter.FilterText != String.Empty)
                        result.AddFilter(mainFilter, "and");
                }
            }

            cQ.F("g8qzgtvs-end");
        }

        cQ.F($"select filtertext Filteranzahl: {result.Count}");
        // Regrouping runs only when at least one column filter was produced; otherwise the empty
        // filter is returned as it is.
        if (result.Count > 0)
        {
            cQ.FG(() => $"select filtertext Filtertext: {result.FilterText}", 50);
            // Filter pairs are regrouped by visible row count: with 6 visible rows, totalCount is
            // 3, so up to three groups are built, one for each pair of subfilters; each pass takes
            // the first two entries and then removes them.
            var totalCount = gridDataControl1.VisibleRowCount / 2;
            var totalRowsHandeld = 0;
            // With fewer than two visible rows, totalCount is 0 and the result is returned
            // ungrouped.
            if (totalCount > 0)
            {
                // The result is rebuilt from its own FilterText before pairing. Count and
                // SubfilterCat are then read from this rebuilt object.
                result = new cFilter(result.FilterText);
                // Caps the number of groups at the number of pairs. For example, 5 sub-filters
                // give (5+1)/2 = 3 pairs, so with 10 visible rows totalCount is min(5, 3) = 3, and
                // the groups hold entries 1–2, 3–4 and 5.
                totalCount = Math.Min(totalCount, (result.Count + 1) / 2);
                var myArray = new cFilter[totalCount];
                for (var j = 0; j < totalCount; j++)
                {
                    myArray[j] = new cFilter();
                    // Earlier passes removed their entries, so each pair starts at index 0.
                    var y = 0;
                    myArray[j].AddFilter(result.SubfilterCat[y], "");
                    totalRowsHandeld++;
                    // The second entry is taken when there is one; an odd last entry stands alone.
                    if (result.Count > ((y) + 1))
                        myArray[j].AddFilter(result.SubfilterCat[y + 1], "");
                    // Removing index 0 twice drops the pair just copied. The second removal is
                    // guarded so that a single remaining entry does not remove past the end.
                    result.RemoveFilter(0);
                    if (result.Count > 0)
                        result.RemoveFilter(0);
                }

                cQ.FG(() => $"select filtertext Filtertext: {result.FilterText}", 60);
                // The pairs are ORed together into a fresh filter, each group holding up to two of
                // the former column terms.
                result = new cFilter();

                for (var i = 0; i < totalCount; i++)
                    result.AddFilter(myArray[i], "or");

                if ((result.Count == 1) && (gridDataControl1.VisibleRowCount == 1))
                {
                    result = result.SubfilterCat[0];
                    cQ.F($"select filtertext Filtertext: {result.FilterText}");
                    return result;
                }
            }
        }

        cQ.F("query22_2x2");
        return result;
    }

    /// <summary>
    /// Removes the row with the given GUID from the local connector table and reports whether a row
    /// was found. A missing table or an unknown GUID returns false.
    /// </summary>
    public bool DeleteRowLocally(string guid)
    {
        var myRow = GetTableRow(guid);
        if (myRow != -1)
        {
            // GetTableRow indexed this same Rows collection, so its index is valid for RemoveAt
            // here.
            ConnectorDataTable.Table.Rows.RemoveAt(myRow);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Acts only when ReportUI is set. It opens the header form for a new job2_header, passing the
    /// IDs collected from ReportUI, and awaits the dialog's answer.
    /// </summary>
    public async Task CreateOrUpdateRowLocally()
    {
        if (this.ReportUI != null)
        {
            job2_header jOB2Header = new job2_header();
            dialogAnswer resultMessage = await ReportUI.DisplayHeaderForm(jOB2Header, msharedmethods.GetIDsFromReportUI(this.ReportUI));
        }
    }

    /// <summary>
    /// Clears the grid's data, source and columns before OpenGrid, so the reload starts from an
    /// empty grid. An empty filter text is passed on as '*'.
    /// </summary>
    private async Task OpenDatabaseTable(cFilter filter, string filterText, bool fieldsOk, bool bSetFieldNames)
    {
        if (filterText == "")
            filterText = "*";
        clearGridData();
        BuildListBoxCondition = true;
        gridDataControl1.ItemsSource = null;
        gridDataControl1.Columns.Clear();

        // OpenGrid uses databaseConnection and the current ConnectorDataTable's ObjectName, so
        // ConnectorDataTable must already be set when this runs.
        await OpenGrid(databaseConnection, ConnectorDataTable.ObjectName, filter, filterText, fieldsOk, bSetFieldNames);
        BuildListBoxCondition = true;
        // BuildListBoxCondition is set both before and after the load, and ODataTableReadonly is
        // cleared only once the load has finished.
        ODataTableReadonly = false;
    }

    /// <summary>
    /// Clears the grid and binds the given table through SetConnectorDataTable, wrapping it in a
    /// completed task so the Result read there returns at once.
    /// </summary>
    private async Task LoadFilteredTable(cFilter filter, string filterText, ServerConnectorDataTable connectorDataTable)
    {
        clearGridData();
        this.SetConnectorDataTable(Task.FromResult(connectorDataTable));
    }

    /// <summary>
    /// Runs the filter through UpdateFilterText, then binds connectorDataTable the same way
    /// LoadFilteredTable does. Any call that does not throw returns true.
    /// </summary>
    private async Task<bool> TryApplyFilter(string filterText, cFilter myCleanFilter, ServerConnectorDataTable connectorDataTable)
    {
        if (filterText == "")
            filterText = "*";
        clearGridData();
        myCleanFilter = UpdateFilterText(myCleanFilter);

        SetConnectorDataTable(Task.FromResult(connectorDataTable));

        return true;
    }

    /// <summary>
    /// Binds a loaded table to the grid. dt.Result blocks until the task finishes, so callers in
    /// this code pass completed tasks. A null or empty table skips all binding, but
    /// LastFoundIDField and BuildListBoxCondition are still reset and the mark-as-read call is
    /// still queued.
    /// </summary>
    public async void SetConnectorDataTable(Task<ServerConnectorDataTable> dt)
    {
        var connectorDataTable = dt.Result;

        // The filter provider is created before binding but started only through StartCheck, after
        // the table is bound and the layout applied.
        var fFilterProviderDesktop = new FilterProvider(gridDataControl1, this, this);
        BuildListBoxCondition = true;
        // When the table does not allow new rows and the condition list is shown, the selected
        // condition's text becomes the row filter. Otherwise FormatCondition(null) sets it.
        // BuildListBoxCondition is always true here because it was set just above.
        if ((connectorDataTable != null) && (connectorDataTable.Rows.Count != 0))
        {
            if (!connectorDataTable.AllowNew && ShowConditionsListBox &&
                BuildListBoxCondition)
            {
                if (ListBoxCondition.SelectedValue != null)
                {
                    connectorDataTable.DefaultView.RowFilter =
                        FormatCondition(((DBFilterObject)ListBoxCondition.SelectedValue).FilterText);
                }
                else if (ListBoxCondition.Items.Count > 0)
                {
                    // With no selection but at least one condition, the first condition is
                    // selected and its filter applied.
                    ListBoxCondition.SelectedIndex = 0;
                    connectorDataTable.DefaultView.RowFilter =
                        FormatCondition(((DBFilterObject)ListBoxCondition.SelectedValue).FilterText);
                }
            }
            else
                connectorDataTable.DefaultView.RowFilter = FormatCondition(null);

            cQ.F(connectorDataTable.DefaultView.RowFilter);
            {
                var t = 0;
                // TestForFilter is called repeatedly with the same counter t until it returns
                // false. The loop body is empty, so all work happens inside the call and through
                // t.
                if (LastFoundIDField != "")
                    while (TestForFilter(LastFoundIDField, ref t))
                    {
                    }
            }

            // Captures the cleaned row filter as it stands before the prompt, so it can be
            // compared with the filter after layout is applied.
            var myCleanFilter = new cFilter(cFilter.cleanUI(connectorDataTable.DefaultView.RowFilter));
            string? extraFilter = null;
            // A Yes answer replaces the row filter with the text from the dialog; any other answer
            // keeps the current filter.
            var dialogAnswer = AskForAdditionalFilter(out extraFilter, myCleanFilter.FilterText, connectorDataTable.DefaultView.RowFilter);
            if (dialogAnswer == dialogAnswer.Yes)
                connectorDataTable.DefaultView.RowFilter = extraFilter;
            ReworkTableForMiniatureMode(connectorDataTable);
            // The view is bound first, then columns are rebuilt from the table and miniature
            // columns hidden, so ApplyUILayout sees the final column set.
            gridDataControl1.ItemsSource = connectorDataTable.DefaultView;
            gridDataControl1.MouseMove += OnGridMouseMove;
            gridDataControl1.PreviewMouseDown += OnGridMouseDown;

            gridDataControl1.Columns.Clear();
            gridDataControl1.SetColumns(connectorDataTable);
            gridDataControl1.OriginalDataTable = connectorDataTable;
            gridDataControl1.HideMiniatureViewColumns();
            ApplyUILayout();
            {
                // If the row filter after layout differs from the one captured before the prompt,
                // the condition list is pointed at a condition carrying that earlier text. The
                // returned task is discarded, not awaited.
                var odataCurrentFilter = new cFilter(cFilter.cleanUI(connectorDataTable.DefaultView.RowFilter));
                if (!odataCurrentFilter.Equals(myCleanFilter))
                {
                    cCondition c = new cCondition()
                    {
                        FilterText = myCleanFilter.FilterText
                    };
                    _ = ListBoxCondition.SetSelectedName(c);
                }
            }
            fFilterProviderDesktop.StartCheck();

            this.TableView.BestFitColumns();
            gridDataControl1.Focus();
        }

        // Reset after every call, so the next load starts without a pending ID search and without
        // condition-list rebuilding.
        LastFoundIDField = "";
        BuildListBoxCondition = false;

        // Queued at ContextIdle, so the message box and table browser are marked read only after
        // the dispatcher has finished higher-priority work such as layout and rendering. Nothing
        // is queued when no WPF Application exists.
        if (Application.Current != null) Application.Current.Dispatcher.BeginInvoke(() =>
        {
            if (MyMessageBox != null)
                this.LogTrace("MarkAsRead2");
            if (MyMessageBox != null) MyMessageBox.MarkAsRead();
            if (MyMessageBox != null)
                this.LogTrace("MarkAsRead21");
            if (MyTableBrowser != null)
                this.LogTrace("MarkAsRead23");
            if (MyTableBrowser != null) MyTableBrowser.MarkAsRead();
            if (MyTableBrowser != null)
                this.LogTrace("MarkAsRead24");
        }, DispatcherPriority.ContextIdle);
    }

    /// <summary>
    /// Loads a named database object only if the source registry knows it. The name is split into
    /// object name and filter text, the schema is refreshed, and the object becomes
    /// ConnectorDataTable. Saved settings JSON is deserialized into a GridArchive that supplies
    /// grid options and assigned conditions. Every other path clears the condition list.
    /// </summary>
    private async Task LoadDatabaseObject(IServerConnector connector, string databaseObjectName)
    {
        var helpConnector = connector;
        ProfieString = null;
        if (SourceRegistry.GetCurrent().SourceExists(databaseObjectName))
        {
            // The split name is stored, but the schema lookup below still uses the full
            // databaseObjectName.
            var newFilter = HandleFilterText(databaseObjectName, out var splitObjectName);
            this.databaseObjectName = splitObjectName;
            FilterText = newFilter;
            // The schema is refreshed before GetDatabaseObject, so the lookup runs against freshly
            // loaded schema data.
            connector.ServerSchema.RefreshData();
            ConnectorDataTable = connector.ServerSchema.GetDatabaseObject(databaseObjectName)!;
            // ConnectorDataTable is cast directly to ODataTable, so any other table type throws
            // InvalidCastException here.
            var myJSON = ((ODataTable)ConnectorDataTable).GetTableSettings()!.value;
            var myFGRSProfile = await VelrinexGrid.GetTable(helpConnector);

            var archive = JsonConvert.DeserializeObject<GridArchive>(myJSON, cJSonClasses.JsonSerializerSettings);
            if (archive != null)
            {
                OriginalGridOptions = archive.gridOptions;
                // ModifiedGridOptions is a deep copy, so changes to it leave OriginalGridOptions
                // as loaded. CreateSelectionFilter reads its columns from OriginalGridOptions.
                ModifiedGridOptions = archive.gridOptions.DeepCopy();

                akShowLookupEditors();
                if (IsDocumentGrid())
                {
                    SwitchOffDataControl();
                }
                else
                    TableView.IndicatorWidth = 600;

                // Conditions are restored only when the archive has any, and the saved selection
                // is reapplied only when it is not null.
                if (archive.assignedConditions.Count > 0)
                {
                    ListBoxCondition.ItemsSource = archive.assignedConditions;
                    ShowConditionsListBox = archive.ShowConditionsListBox;
                    if (archive.selectedCondition != null) ListBoxCondition.SelectedItem = archive.selectedCondition;
                }
                else
                    ListBoxCondition.Items.Clear();
            }
            else
                ListBoxCondition.Items.Clear();
        }
        else
            ListBoxCondition.Items.Clear();
    }

    /// <summary>
    /// Returns GetCaptionString for the given index, cast to string. A non-string result throws
    /// InvalidCastException.
    /// </summary>
    private object GetCellValue(int dataControlSource)
    {
        return (string)GetCaptionString(dataControlSource);
    }

    /// <summary>
    /// Reads the grid cell of field 'xxxType' at the given row handle.
    /// </summary>
    private object GetColumnHeader(int dataControlSource)
    {
        return gridDataControl1.GetCellValue(dataControlSource, "xxxType");
    }
}
