/*
 * Accepts zoom text only as a number followed by "%", parsed with the current culture, and rejects
 * negative numbers. For example, "150%" passes, while "150" and "-5%" fail. Every failure returns
 * the same message.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace evrilix.Reporting.Wpf
{
    class ZoomValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null value throws here instead of returning a failed result.
            string stringValue = value.ToString();
            if (stringValue.EndsWith("%"))
            {
                stringValue = stringValue.Substring(0, stringValue.Length - 1);
            }
            else
            {
                return new ValidationResult(false, "Value is not a valid zoom value!");
            }

            double zoomFactor = 0;

            // A lone "%" leaves an empty string, which fails to parse and is reported as invalid.
            try
            {
                zoomFactor = Convert.ToDouble(stringValue);
            }
            catch (System.FormatException)
            {
                return new ValidationResult(false, "Value is not a valid zoom value!");
            }
            // Zero is accepted because only values below zero are rejected, and no upper limit is
            // checked.
            if (zoomFactor < 0)
            {
                return new ValidationResult(false, "Value is not a valid zoom value!");
            }
            return new ValidationResult(true, null);
        }
    }
}
