/*
 * Exposes one list-design column as typed properties over an already-parsed Newtonsoft JContainer
 * node. The constructor builds one JsonElementProperty wrapper per JSON key. Each wrapper pairs a
 * key from JsonPropertyName with a converter and a default value. Every public property reads and
 * writes through its wrapper, so the JSON node stays the backing state. Setters compare against
 * the current converted value and skip the write when nothing changed. Width and OrderPosition
 * take their converters from the two nullable converter fields, whose null branch returns null, so
 * those two properties can be null.
 */
using System;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.PropertyWrappers;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Column
{
    public partial class ColumnJson : JsonElementContainerBase
    {
        /// <summary>
        /// The class keeps no copy of its own; every read and write goes through the matching
        /// wrapper over Root.
        /// </summary>
        private readonly JsonElementProperty<bool> alignHorizontalProperty;
        private readonly JsonElementProperty<bool> displayTemplateKeepPlainValue;
        private readonly JsonElementProperty<string> headerText;
        private readonly JsonElementProperty<bool> isFilterValueList;
        private readonly JsonElementProperty<bool> isGroupValue;
        private readonly JsonElementProperty<bool> isNotNullableColumn;
        private readonly JsonElementProperty<bool> isNotUpdateableColumn;
        private readonly JsonElementProperty<bool> isReadOnlySearch;
        private readonly JsonElementProperty<bool> isSearchable;
        private readonly JsonElementProperty<bool> isSortable;
        private readonly JsonElementProperty<bool> isSummary;
        private readonly JsonElementProperty<bool> isVisible;
        private readonly JsonElementProperty<string> name;
        private readonly JsonElementProperty<string> nullValue;
        /// <summary>
        /// orderPosition and width are the only nullable wrappers here; both get their converters
        /// from the fields below and have a null default.
        /// </summary>
        private readonly JsonElementProperty<uint?> orderPosition;
        private readonly JsonElementProperty<double?> width;

        /// <summary>
        /// Field initializers run before the base constructor and the constructor body, so this
        /// converter exists by the time the width wrapper is built. ConvertNullable takes a
        /// separate delegate for null, here returning null, and hands other values to
        /// ConvertDoubleSafe.
        /// </summary>
        private readonly Func<object, double?> convertNullableDoubleSafeWithNull =
            DefaultConverters.ConvertNullable<double>(
                nullConverter: () => null,
                systemNetTypeConverter: DefaultConverters.ConvertDoubleSafe());

        /// <summary>
        /// Same pattern for OrderPosition, with ConvertUint32Safe for non-null values; the result
        /// type is uint?, so a negative position cannot be held.
        /// </summary>
        private readonly Func<object, uint?> convertNullableUint32SafeWithNull =
            DefaultConverters.ConvertNullable<uint>(
                nullConverter: () => null,
                systemNetTypeConverter: DefaultConverters.ConvertUint32Safe());

        /// <summary>
        /// Wraps an already-parsed node, not a raw string; every wrapper is built over the same
        /// Root, so they all read and write the same JSON object.
        /// </summary>
        public ColumnJson(JContainer rootJson) : base(rootJson)
        {
            // To avoid "virtual" fun call in the ctor (https://resharper-support.jetbrains.com/hc/en-us/articles/360001912419)
            _lazyField = new JsonElementProperty<String>(Root, "fieldName", DefaultConverters.ConvertStringSafe(""), default(String));
            this.alignHorizontalProperty = new JsonElementProperty<bool>(Root, JsonPropertyName.AlignHorizontal,
                DefaultConverters.ConvertBoolSafe(false), false);
            // NullValue pairs an empty-string converter fallback with a null default, unlike Name
            // and HeaderText, whose converters get no argument.
            this.nullValue = new JsonElementProperty<string>(Root, JsonPropertyName.NullValue,
                DefaultConverters.ConvertStringSafe(""), null);
            this.isNotNullableColumn = new JsonElementProperty<bool>(Root, JsonPropertyName.IsNotNullableColumn,
                DefaultConverters.ConvertBoolSafe(false), false);
            this.isNotUpdateableColumn = new JsonElementProperty<bool>(Root, JsonPropertyName.IsNotUpdateableColumn,
                DefaultConverters.ConvertBoolSafe(false), false);
            this.isReadOnlySearch = new JsonElementProperty<bool>(Root, JsonPropertyName.IsReadOnlySearch,
                DefaultConverters.ConvertBoolSafe(false), false);
            this.isGroupValue = new JsonElementProperty<bool>(Root, JsonPropertyName.IsGroupValue,
                DefaultConverters.ConvertBoolSafe(false), false);
            this.isFilterValueList = new JsonElementProperty<bool>(Root, JsonPropertyName.IsFilterValueList,
                DefaultConverters.ConvertBoolSafe(false), false);
            this.displayTemplateKeepPlainValue =
                new JsonElementProperty<bool>(Root, JsonPropertyName.DisplayTemplateKeepPlainValue,
                    DefaultConverters.ConvertBoolSafe(false), false);
            this.isVisible = new JsonElementProperty<bool>(Root, JsonPropertyName.IsVisible,
                DefaultConverters.ConvertBoolSafe(false), false);
            // Width uses the nullable converter field rather than a direct DefaultConverters call,
            // so the null branch yields a null Width.
            this.width = new JsonElementProperty<double?>(Root, JsonPropertyName.Width, this.convertNullableDoubleSafeWithNull,
                null);
            this.orderPosition = new JsonElementProperty<uint?>(Root, JsonPropertyName.OrderPosition,
                this.convertNullableUint32SafeWithNull, null);
            this.isSortable = new JsonElementProperty<bool>(Root, JsonPropertyName.IsSortable,
                DefaultConverters.ConvertBoolSafe(false), false);
            this.isSearchable = new JsonElementProperty<bool>(Root, JsonPropertyName.IsSearchable,
                DefaultConverters.ConvertBoolSafe(false), false);
            this.isSummary = new JsonElementProperty<bool>(Root, JsonPropertyName.IsSummary,
                DefaultConverters.ConvertBoolSafe(false), false);
            // Name and HeaderText default to null and use ConvertStringSafe with no explicit
            // fallback.
            this.name = new JsonElementProperty<string>(Root, JsonPropertyName.Name, DefaultConverters.ConvertStringSafe(),
                null);
            this.headerText = new JsonElementProperty<string>(Root, JsonPropertyName.HeaderText,
                DefaultConverters.ConvertStringSafe(), null);
        }

        public bool AlignHorizontal
        {
            get => this.alignHorizontalProperty.Value;
            set
            {
                // Every setter in this class follows this guard: compare with the current
                // converted value and write only on change, so assigning the value just read never
                // touches the wrapper.
                if (this.alignHorizontalProperty.Value == value)
                {
                    return;
                }

                this.alignHorizontalProperty.Value = value;
            }
        }

        public string NullValue
        {
            get => this.nullValue.Value;
            set
            {
                // String == compares contents ordinally, so two separately built equal strings
                // count as unchanged; null equals only null.
                if (this.nullValue.Value == value)
                {
                    return;
                }

                this.nullValue.Value = value;
            }
        }

        public bool IsNotNullableColumn
        {
            get => this.isNotNullableColumn.Value;
            set
            {
                if (this.isNotNullableColumn.Value == value)
                {
                    return;
                }

                this.isNotNullableColumn.Value = value;
            }
        }

        public bool IsNotUpdateableColumn
        {
            get => this.isNotUpdateableColumn.Value;
            set
            {
                if (this.isNotUpdateableColumn.Value == value)
                {
                    return;
                }

                this.isNotUpdateableColumn.Value = value;
            }
        }

        public bool IsReadOnlySearch
        {
            get => this.isReadOnlySearch.Value;
            set
            {
                if (this.isReadOnlySearch.Value == value)
                {
                    return;
                }

                this.isReadOnlySearch.Value = value;
            }
        }

        public bool IsGroupValue
        {
            get => this.isGroupValue.Value;
            set
            {
                if (this.isGroupValue.Value == value)
                {
                    return;
                }

                this.isGroupValue.Value = value;
            }
        }

        public bool IsFilterValueList
        {
            get => this.isFilterValueList.Value;
            set
            {
                if (this.isFilterValueList.Value == value)
                {
                    return;
                }

                this.isFilterValueList.Value = value;
            }
        }

        public bool DisplayTemplateKeepPlainValue
        {
            get => this.displayTemplateKeepPlainValue.Value;
            set
            {
                if (this.displayTemplateKeepPlainValue.Value == value)
                {
                    return;
                }

                this.displayTemplateKeepPlainValue.Value = value;
            }
        }

        public bool IsVisible
        {
            get => this.isVisible.Value;
            set
            {
                if (this.isVisible.Value == value)
                {
                    return;
                }

                this.isVisible.Value = value;
            }
        }

        public double? Width
        {
            get => this.width.Value;
            set
            {
                // Lifted == on double?: null == null is true and skips the write, while null
                // against 120.0 is false and writes. Two NaN values compare unequal, so assigning
                // NaN always writes.
                if (this.width.Value == value)
                {
                    return;
                }

                this.width.Value = value;
            }
        }

        public uint? OrderPosition
        {
            get => this.orderPosition.Value;
            set
            {
                // Same lifted comparison for uint?: setting 3 when the current value is 3 returns
                // early, and setting null when it is 3 writes null.
                if (this.orderPosition.Value == value)
                {
                    return;
                }

                this.orderPosition.Value = value;
            }
        }

        public bool IsSortable
        {
            get => this.isSortable.Value;
            set
            {
                if (this.isSortable.Value == value)
                {
                    return;
                }

                this.isSortable.Value = value;
            }
        }

        public bool IsSearchable
        {
            get => this.isSearchable.Value;
            set
            {
                if (this.isSearchable.Value == value)
                {
                    return;
                }

                this.isSearchable.Value = value;
            }
        }

        public bool IsSummary
        {
            get => this.isSummary.Value;
            set
            {
                if (this.isSummary.Value == value)
                {
                    return;
                }

                this.isSummary.Value = value;
            }
        }

        public string Name
        {
            get => this.name.Value;
            set
            {
                if (this.name.Value == value)
                {
                    return;
                }

                this.name.Value = value;
            }
        }

        public string HeaderText
        {
            get => this.headerText.Value;
            set
            {
                if (this.headerText.Value == value)
                {
                    return;
                }

                this.headerText.Value = value;
            }
        }

        /// <summary>
        /// Each constant's value is its own identifier through nameof, so the JSON keys are exactly
        /// these PascalCase names; IsVisible, for example, reads the key "IsVisible". Renaming a
        /// constant therefore changes which key is read and written.
        /// </summary>
        public static class JsonPropertyName
        {
            public const string AlignHorizontal = nameof(AlignHorizontal);
            public const string NullValue = nameof(NullValue);
            public const string IsNotNullableColumn = nameof(IsNotNullableColumn);
            public const string IsNotUpdateableColumn = nameof(IsNotUpdateableColumn);
            public const string IsReadOnlySearch = nameof(IsReadOnlySearch);
            public const string IsGroupValue = nameof(IsGroupValue);
            public const string IsFilterValueList = nameof(IsFilterValueList);
            public const string DisplayTemplateKeepPlainValue = nameof(DisplayTemplateKeepPlainValue);
            public const string IsVisible = nameof(IsVisible);
            public const string Width = nameof(Width);
            public const string OrderPosition = nameof(OrderPosition);
            public const string IsSortable = nameof(IsSortable);
            public const string IsSearchable = nameof(IsSearchable);
            public const string IsSummary = nameof(IsSummary);
            public const string Name = nameof(Name);
            public const string HeaderText = nameof(HeaderText);
        }
    }
}
