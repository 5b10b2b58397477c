/*
 * Parses a whole list design from a raw JSON string and exposes its top-level entries as typed
 * properties. Each entry gets a JsonElementProperty wrapper over Root with its own converter.
 * Scalar values use DefaultConverters. Child arrays become JsonElementList collections of the
 * column, group-by, sort, variable and visible-icon classes through
 * JsonElementConverters.GetListOfChildren. ObjectDesktopExtensions and LayoutSettings use local
 * lambdas, and TableFontFamily goes through CreateTableFontFamily. Unlike ColumnJson, the setters
 * here assign straight through without comparing first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Column;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.GroupByColumn;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.SortColumn;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Variable;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.VisibleIcon;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.Interfaces;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns
{
    public class ListDesignJson : JsonElementContainerBase
    {
        private readonly JsonElementProperty<JsonElementList<ColumnJson>> columns;
        private readonly JsonElementProperty<LayoutSettingsXml> layoutSettings;
        private readonly JsonElementProperty<JsonElementList<GroupByColumnJson>> groupByColumns;
        private readonly JsonElementProperty<List<string>> objectDesktopExtensions;
        private readonly JsonElementProperty<bool> searchPanelOpened;
        private readonly JsonElementProperty<string> selectedFilter;
        private readonly JsonElementProperty<JsonElementList<SortColumnJson>> sortColumns;
        private readonly JsonElementProperty<IParsedSolidColorBrush> tableBackground;
        private readonly JsonElementProperty<string> tableFontFamily;
        private readonly JsonElementProperty<double> tableFontSize;
        private readonly JsonElementProperty<FontStyles> tableFontStyle;
        private readonly JsonElementProperty<FontWeights> tableFontWeight;
        private readonly JsonElementProperty<IParsedSolidColorBrush> tableForeground;
        private readonly JsonElementProperty<JsonElementList<VariableJson>> variables;
        private readonly JsonElementProperty<JsonElementList<VisibleIconJson>> visibleIcons;

        /// <summary>
        /// Takes the raw string and leaves parsing to the base constructor; the wrappers below are
        /// built afterwards, against the resulting Root.
        /// </summary>
        public ListDesignJson(string listDesignJsonRawStr) : base(listDesignJsonRawStr)
        {
            // The converter expects its input to be a JProperty whose value is a JArray; anything
            // else, including null or a non-array value, yields a new empty list rather than null.
            this.objectDesktopExtensions = new JsonElementProperty<List<string>>(Root,
                C.ObjectDesktopExtensions, s =>
                {
                    if (!(((s as JProperty)?.Value) is JArray value))
                    {
                        return new List<string>(0);
                    }

                    // Each element goes through Newtonsoft's explicit string conversion, so ["a",
                    // null] becomes a list holding "a" and null; an element that is an object or
                    // array makes the cast throw.
                    return value.Select(jt => (string)jt).ToList();
                }, default)
            {
                // Among the wrappers here, only this one and visibleIcons set
                // CreatePropertyWrapperIfNotExists.
                CreatePropertyWrapperIfNotExists = true
            };
            // LayoutSettings uses a literal key, not a constant from C. A null input, or one whose
            // text is empty or whitespace, yields null; any other text is passed to
            // LayoutSettingsXml to parse.
            this.layoutSettings = new JsonElementProperty<LayoutSettingsXml>(Root,
                "LayoutSettings", s =>
                {
                    string xmlStr = s is null
                        ? null
                        : s.ToString();

                    if (!string.IsNullOrWhiteSpace(xmlStr))
                    {
                        return new LayoutSettingsXml(xmlStr);
                    }

                    return null;
                }, default);
            // The five list wrappers all pass default, so their wrapper default is null.
            this.columns = new JsonElementProperty<JsonElementList<ColumnJson>>(Root, C.Columns,
                JsonElementConverters.GetListOfChildren<ColumnJson>(), default);
            this.groupByColumns =
                new JsonElementProperty<JsonElementList<GroupByColumnJson>>(Root, C.GroupByColumns
                    , JsonElementConverters.GetListOfChildren<GroupByColumnJson>(), default);
            this.searchPanelOpened = new JsonElementProperty<bool>(Root, C.SearchPanelOpened,
                DefaultConverters.ConvertBoolSafe(false), false);
            // SelectedFilter's converter falls back to an empty string, but the wrapper default is
            // null.
            this.selectedFilter = new JsonElementProperty<string>(Root, C.SelectedFilter,
                DefaultConverters.ConvertStringSafe(""), default);
            this.sortColumns = new JsonElementProperty<JsonElementList<SortColumnJson>>(Root,
                C.SortColumns, JsonElementConverters.GetListOfChildren<SortColumnJson>(), default);
            this.tableBackground = new JsonElementProperty<IParsedSolidColorBrush>(Root, C.TableBackground,
                DefaultConverters.ConvertSolidColorBrushSafe(null), default);
            // The converter is the instance method CreateTableFontFamily, which reads no field of
            // this class, so it can be handed over while the constructor is still running.
            this.tableFontFamily = new JsonElementProperty<string>(Root, C.TableFontFamily
                , CreateTableFontFamily, default);
            // Font size, style and weight are value types with defaults 0, FontStyles.None and
            // FontWeights.None; the enum converters get the same None value as their fallback.
            this.tableFontSize = new JsonElementProperty<double>(Root, C.TableFontSize,
                DefaultConverters.ConvertDoubleSafe(), 0);
            this.tableFontStyle = new JsonElementProperty<FontStyles>(Root, C.TableFontStyle,
                DefaultConverters.ConvertEnumSafe(FontStyles.None), FontStyles.None);
            this.tableFontWeight = new JsonElementProperty<FontWeights>(Root, C.TableFontWeight,
                DefaultConverters.ConvertEnumSafe(FontWeights.None), FontWeights.None);
            this.tableForeground = new JsonElementProperty<IParsedSolidColorBrush>(Root, C.TableForeground, DefaultConverters.ConvertSolidColorBrushSafe(null), default);
            this.variables = new JsonElementProperty<JsonElementList<VariableJson>>(Root, C.Variables,
                JsonElementConverters.GetListOfChildren<VariableJson>(), default);
            this.visibleIcons = new JsonElementProperty<JsonElementList<VisibleIconJson>>(Root,
                C.VisibleIcons, JsonElementConverters.GetListOfChildren<VisibleIconJson>(), default)
            {
                CreatePropertyWrapperIfNotExists = true
            };
        }

        public JsonElementList<ColumnJson> Columns
        {
            get => this.columns.Value;
            set => this.columns.Value = value;
        }

        public LayoutSettingsXml LayoutSettings
        {
            get => this.layoutSettings.Value;
            set => this.layoutSettings.Value = value;
        }

        public JsonElementList<GroupByColumnJson> GroupByColumns
        {
            get => this.groupByColumns.Value;
            set => this.groupByColumns.Value = value;
        }

        public List<string> ObjectDesktopExtensions
        {
            get => this.objectDesktopExtensions.Value;
            set => this.objectDesktopExtensions.Value = value;
        }

        public bool SearchPanelOpened
        {
            get => this.searchPanelOpened.Value;
            set => this.searchPanelOpened.Value = value;
        }

        public string SelectedFilter
        {
            get => this.selectedFilter.Value;
            set => this.selectedFilter.Value = value;
        }

        public JsonElementList<SortColumnJson> SortColumns
        {
            get => this.sortColumns.Value;
            set => this.sortColumns.Value = value;
        }

        public IParsedSolidColorBrush TableBackground
        {
            get => this.tableBackground.Value;
            set => this.tableBackground.Value = value;
        }

        public string TableFontFamily
        {
            get => this.tableFontFamily.Value;
            set => this.tableFontFamily.Value = value;
        }

        /// <summary>
        /// Keeps only the part after a single '#': "Fonts#Segoe UI" splits into two pieces and
        /// returns "Segoe UI", and "#Arial" returns "Arial". Null, empty or whitespace input
        /// returns string.Empty without logging. Text with no '#' (one piece) or with several (e.g.
        /// "a#b#c", three pieces) logs a warning under the layout category and also returns
        /// string.Empty.
        /// </summary>
        private string CreateTableFontFamily(object value)
        {
            string s = value?.ToString();
            if (!string.IsNullOrWhiteSpace(s))
            {
                string[] splittedFontFamilyStr = s.Split('#');
                if (splittedFontFamilyStr.Length == 2)
                {
                    return splittedFontFamilyStr[1];
                }
                else
                {
                    Log.Warn(this, $"Could not split the FontFamilyStr \"{s}\"", null, LoggingConstants.LayoutLoggingCategory);
                }
            }

            return string.Empty;
        }

        public double TableFontSize
        {
            get => this.tableFontSize.Value;
            set => this.tableFontSize.Value = value;
        }

        public FontStyles TableFontStyle
        {
            get => this.tableFontStyle.Value;
            set => this.tableFontStyle.Value = value;
        }

        public FontWeights TableFontWeight
        {
            get => this.tableFontWeight.Value;
            set => this.tableFontWeight.Value = value;
        }

        public IParsedSolidColorBrush TableForeground
        {
            get => this.tableForeground.Value;
            set => this.tableForeground.Value = value;
        }

        public JsonElementList<VariableJson> Variables
        {
            get => this.variables.Value;
            set => this.variables.Value = value;
        }

        public JsonElementList<VisibleIconJson> VisibleIcons
        {
            get => this.visibleIcons.Value;
            set => this.visibleIcons.Value = value;
        }

        /// <summary>
        /// Key names for the list design; each value equals its identifier through nameof, so
        /// renaming a constant changes the JSON key its wrapper reads.
        /// </summary>
        public static class C
        {
            public const string Columns = nameof(Columns);
            public const string FormatConditions = nameof(FormatConditions);
            public const string GroupByColumns = nameof(GroupByColumns);
            public const string ObjectDesktopExtensions = nameof(ObjectDesktopExtensions);
            public const string SearchPanelOpened = nameof(SearchPanelOpened);
            public const string SelectedFilter = nameof(SelectedFilter);
            public const string SortColumns = nameof(SortColumns);
            public const string TableBackground = nameof(TableBackground);
            public const string TableFontFamily = nameof(TableFontFamily);
            public const string TableFontSize = nameof(TableFontSize);
            public const string TableFontStyle = nameof(TableFontStyle);
            public const string TableFontWeight = nameof(TableFontWeight);
            public const string TableForeground = nameof(TableForeground);
            public const string TotalSummary = nameof(TotalSummary);
            public const string Variables = nameof(Variables);
            public const string VisibleIcons = nameof(VisibleIcons);
        }
    }
}
