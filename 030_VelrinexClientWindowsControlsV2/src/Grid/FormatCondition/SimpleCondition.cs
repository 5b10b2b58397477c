/*
 * Holds one conditional-format rule for a grid: a field name, a comparison operator and a
 * comparison value kept as text, plus the identifier and style that are passed to ConditionBase.
 * All values are set once in the constructor and are read-only afterwards.
 */
using System.Windows;

// ReSharper disable StringLiteralTypo

namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    public class SimpleCondition : ConditionBase
    {
        private readonly string _fieldName;
        private readonly string _value;
        private readonly FormatConditionOperator _operator;

        public string FieldName
        {
            get { return _fieldName; }
        }

        public string Value
        {
            get { return _value; }
        }

        public FormatConditionOperator Operator
        {
            get { return _operator; }
        }

        /// <summary>
        /// Style here resolves to this namespace's Style class, not System.Windows.Style, because
        /// types in the enclosing namespace take precedence over using directives. No argument is
        /// checked for null.
        /// </summary>
        public SimpleCondition(string fieldName, FormatConditionOperator operatorParameter, string value, Style style, string guid) : base(guid, style)
        {
            _fieldName = fieldName;
            _operator = operatorParameter;
            _value = value;
        }

        public override string ToString()
        {
            return $"Condition for {this.FieldName}: {this.Operator} Value1: {this.Value}";
        }
    }
}
