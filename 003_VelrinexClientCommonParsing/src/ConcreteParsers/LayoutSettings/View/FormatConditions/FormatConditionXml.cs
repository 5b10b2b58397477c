/*
 * Presents one format-condition XML element as typed read/write properties. The constructor
 * creates one wrapper per setting. Each wrapper is bound to the shared RootXml and given a setting
 * name, a converter and a further constructor argument. Each public property then just gets or
 * sets its wrapper's Value. The min/max and Value1/Value2 settings use generic wrappers. For
 * these, the value type is picked at run time from the element by the TypeDeterminators functions
 * rather than fixed here.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions
{
    using System.Xml.Linq;

    using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
    using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format;
    using Velrinex.Client.Common.Parsing.Converters;
    using Velrinex.Client.Common.Parsing.PropertyWrappers;
    using Velrinex.Client.Common.Parsing.PropertyWrappers.Generic;

    #pragma warning disable SA1516
    /// <summary>
    /// Every wrapper field below is built on the same RootXml element that the base class receives.
    /// The class itself holds no other state.
    /// </summary>
    public class FormatConditionXml : XElementContainerBase
    {
        /// <summary>
        /// Nested format block, converted into a FormatXml instance by
        /// XElementConverters.GetInstanceOf rather than by a scalar converter.
        /// </summary>
        private readonly LayoutSettingsXmlProperty<FormatXml> format;

        private readonly LayoutSettingsXmlProperty<string> fieldName;

        /// <summary>
        /// The enum settings here and below follow one pattern. The converter and the final
        /// argument are both given the enum's None member.
        /// </summary>
        private readonly LayoutSettingsXmlProperty<TypeNames> typeName;

        private readonly LayoutSettingsXmlProperty<bool> applyToRow;

        private readonly LayoutSettingsXmlProperty<string> expression;

        /// <summary>
        /// Untyped wrapper for the upper bound, typed by TypeDeterminators.MinMax. Its value is a
        /// DateTime when the Type attribute names System.DateTime and an Int32 otherwise.
        /// </summary>
        private readonly GenericLayoutSettingsXmlProperty maxValue;

        /// <summary>
        /// Lower bound, typed by the same MinMax rule as maxValue, so both bounds resolve by
        /// identical logic.
        /// </summary>
        private readonly GenericLayoutSettingsXmlProperty minValue;

        private readonly LayoutSettingsXmlProperty<PredefinedFormatNames> predefinedFormatName;

        private readonly LayoutSettingsXmlProperty<Rules> rule;

        private readonly LayoutSettingsXmlProperty<int> threshold;

        /// <summary>
        /// Comparison operand, typed by TypeDeterminators.ValueOneTwo as String, DateTime, TimeSpan
        /// or Decimal.
        /// </summary>
        private readonly GenericLayoutSettingsXmlProperty value1;

        /// <summary>
        /// Second operand, typed by the same ValueOneTwo rule as value1.
        /// </summary>
        private readonly GenericLayoutSettingsXmlProperty value2;

        private readonly LayoutSettingsXmlProperty<ValueRule> valueRule;

        /// <summary>
        /// The base constructor stores rootXml first. The wrappers are then created from
        /// this.RootXml, so they all work on the element the base holds.
        /// </summary>
        public FormatConditionXml(XElement rootXml)
            : base(rootXml)
        {
            // The final argument is null here, as it is for fieldName and expression.
            this.format = new LayoutSettingsXmlProperty<FormatXml>(this.RootXml, "Format", XElementConverters.GetInstanceOf<FormatXml>(), (FormatXml)null);
            this.fieldName = new LayoutSettingsXmlProperty<string>(this.RootXml, "FieldName", DefaultConverters.ConvertStringSafe(""), (string)null);
            this.typeName = new LayoutSettingsXmlProperty<TypeNames>(this.RootXml, "TypeName", DefaultConverters.ConvertEnumSafe(TypeNames.None), TypeNames.None);
            this.applyToRow = new LayoutSettingsXmlProperty<bool>(this.RootXml, "ApplyToRow", DefaultConverters.ConvertBoolSafe(false), false);
            this.expression = new LayoutSettingsXmlProperty<string>(this.RootXml, "Expression", DefaultConverters.ConvertStringSafe(""), (string)null);
            // Both bounds get their own MinMax function instance. Each call to MinMax builds a new
            // lambda, but all of them behave the same.
            this.maxValue = new GenericLayoutSettingsXmlProperty(this.RootXml, "MaxValue", TypeDeterminators.MinMax());
            this.minValue = new GenericLayoutSettingsXmlProperty(this.RootXml, "MinValue", TypeDeterminators.MinMax());
            this.predefinedFormatName = new LayoutSettingsXmlProperty<PredefinedFormatNames>(this.RootXml, "PredefinedFormatName", DefaultConverters.ConvertEnumSafe(PredefinedFormatNames.None), PredefinedFormatNames.None);
            this.rule = new LayoutSettingsXmlProperty<Rules>(this.RootXml, "Rule", DefaultConverters.ConvertEnumSafe(Rules.None), Rules.None);
            // The converter is created with 0, but the wrapper's final argument is 10. These are
            // separate values, so editing one leaves the other unchanged.
            this.threshold = new LayoutSettingsXmlProperty<int>(this.RootXml, "Threshold", DefaultConverters.ConvertIntSafe(0), 10);
            this.value1 = new GenericLayoutSettingsXmlProperty(this.RootXml, "Value1", TypeDeterminators.ValueOneTwo());
            this.value2 = new GenericLayoutSettingsXmlProperty(this.RootXml, "Value2", TypeDeterminators.ValueOneTwo());
            this.valueRule = new LayoutSettingsXmlProperty<ValueRule>(this.RootXml, "ValueRule", DefaultConverters.ConvertEnumSafe(ValueRule.None), ValueRule.None);
        }

        public FormatXml Format
        {
            get
            {
                return this.format.Value;
            }

            set
            {
                this.format.Value = value;
            }
        }

        public string FieldName
        {
            get
            {
                return this.fieldName.Value;
            }

            set
            {
                this.fieldName.Value = value;
            }
        }

        public TypeNames TypeName
        {
            get
            {
                return this.typeName.Value;
            }

            set
            {
                this.typeName.Value = value;
            }
        }

        public bool ApplyToRow
        {
            get
            {
                return this.applyToRow.Value;
            }

            set
            {
                this.applyToRow.Value = value;
            }
        }

        public string Expression
        {
            get
            {
                return this.expression.Value;
            }

            set
            {
                this.expression.Value = value;
            }
        }

        /// <summary>
        /// Exposes the wrapper itself, not just its value. Callers can then use wrapper members
        /// beyond the Value, ValueInt32 and ValueDateTime accessors surfaced here.
        /// </summary>
        public GenericLayoutSettingsXmlProperty MaxValueProperty => this.maxValue;

        /// <summary>
        /// Returned as object because its runtime type depends on the Type attribute as judged by
        /// MinMax.
        /// </summary>
        public object MaxValue
        {
            get
            {
                return this.maxValue.Value;
            }

            set
            {
                this.maxValue.Value = value;
            }
        }

        /// <summary>
        /// Typed views delegate straight to the wrapper's ValueInt32 and ValueDateTime, matching
        /// the two types MinMax can choose.
        /// </summary>
        public int? MaxValueInt => this.maxValue.ValueInt32;

        public System.DateTime? MaxValueDateTime => this.maxValue.ValueDateTime;

        public GenericLayoutSettingsXmlProperty MinValueProperty => this.minValue;

        public object MinValue
        {
            get
            {
                return this.minValue.Value;
            }

            set
            {
                this.minValue.Value = value;
            }
        }

        /// <summary>
        /// Same typed views as for MaxValue, read from the minValue wrapper.
        /// </summary>
        public int? MinValueInt => this.minValue.ValueInt32;

        public System.DateTime? MinValueDateTime => this.minValue.ValueDateTime;

        public PredefinedFormatNames PredefinedFormatName
        {
            get
            {
                return this.predefinedFormatName.Value;
            }

            set
            {
                this.predefinedFormatName.Value = value;
            }
        }

        public Rules Rule
        {
            get
            {
                return this.rule.Value;
            }

            set
            {
                this.rule.Value = value;
            }
        }

        /// <summary>
        /// Reads and writes go through the wrapper, whose construction pairs converter input 0 with
        /// final argument 10.
        /// </summary>
        public int Threshold
        {
            get
            {
                return this.threshold.Value;
            }

            set
            {
                this.threshold.Value = value;
            }
        }

        /// <summary>
        /// Returned as object; per ValueOneTwo it can be a string, DateTime, TimeSpan or decimal.
        /// No Int32 or DateTime helpers are offered for it, unlike the bounds.
        /// </summary>
        public object Value1
        {
            get
            {
                return this.value1.Value;
            }

            set
            {
                this.value1.Value = value;
            }
        }

        public object Value2
        {
            get
            {
                return this.value2.Value;
            }

            set
            {
                this.value2.Value = value;
            }
        }

        public ValueRule ValueRule
        {
            get
            {
                return this.valueRule.Value;
            }

            set
            {
                this.valueRule.Value = value;
            }
        }
    }
    #pragma warning restore SA1516
}
