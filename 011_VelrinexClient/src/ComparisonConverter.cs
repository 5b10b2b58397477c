/*
 * Compares a bound value with the comparand and operator held by a ComparisonBinding, acting as a
 * one-way WPF value converter. Convert first converts the comparand to the value's runtime type,
 * then either tests equality or orders the two through IComparable. A true outcome yields null and
 * a false one yields the private NoValue sentinel, both through defaultValueOnFalse. ConvertBack
 * is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.ComponentModel;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client
{
    partial class ComparisonConverter : IValueConverter
    {
        /// <summary>
        /// Supplies the Comparand and Operator that every Convert call reads.
        /// </summary>
        private readonly ComparisonBinding binding;

        public ComparisonConverter(ComparisonBinding styleBinding)
        {
            binding = styleBinding;
        }
        private static readonly object NoValue = new object();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With a null on either side no conversion is tried, and the outcome is true only when
            // both are null.
            if ((value == null) || (binding.Comparand == null))
                return defaultValueOnFalse(value == binding.Comparand);

            object comparableToValue = binding.Comparand;
            try
            {
                // Brings the comparand to the value's type so that CompareTo and Equals see
                // matching types; for example, the string "5" against an int value becomes 5.
                comparableToValue = System.Convert.ChangeType(binding.Comparand, value.GetType());
            }
            catch (InvalidCastException ex)
            {
                App.OnError(this, "Failed to convert value to comparable.", ex, "ComparisonConverter.Convert");
                // If the TypeConverter path is not taken, comparableToValue keeps the unconverted
                // comparand.
                TypeConverter tc = TypeDescriptor.GetConverter(value);
                if (tc.CanConvertTo(binding.Comparand.GetType()))
                    comparableToValue = tc.ConvertFrom(binding.Comparand);
            }

            if (binding.Operator != ComparisonOperators.EQ)
            {
                // Ordering needs IComparable on both sides; otherwise the comparison counts as
                // false.
                if (!(value is IComparable) || !(comparableToValue is IComparable))
                    return defaultValueOnFalse(false);

                // For example, value 7 against comparand 5 gives a positive result, so GT and GTE
                // yield null while LT and LTE yield NoValue.
                int result = ((IComparable)value).CompareTo(comparableToValue);
                switch (binding.Operator)
                {
                    case ComparisonOperators.GT:
                        return defaultValueOnFalse(result > 0);
                    case ComparisonOperators.GTE:
                        return defaultValueOnFalse(result >= 0);
                    case ComparisonOperators.LT:
                        return defaultValueOnFalse(result < 0);
                    case ComparisonOperators.LTE:
                        return defaultValueOnFalse(result <= 0);
                    default:
                        {
                            // An operator other than EQ and the four orderings returns NoValue.
                            return NoValue;
                        }
                }
            }
            else
                return defaultValueOnFalse(Equals(value.GetType(), value, comparableToValue));
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private object defaultValueOnFalse(bool returnValue)
        {
            if (returnValue)
                return null;
            else
                return NoValue;
        }
        /// <summary>
        /// value1 is never null here, because Convert returns early on a null value.
        /// </summary>
        private bool Equals(Type targetType, object value1, object value2)
        {
            if (targetType.IsEnum || (targetType == typeof(string)))
                return value1.Equals(value2);
            else
                return value1.Equals(value2);
        }
    }
}
