/*
 * Turns text typed into a form control into a value string for a field type. Numeric input is
 * parsed directly or, failing that, evaluated as an arithmetic expression with mXparser after the
 * current culture's separators are normalised. Date, date-time and time input accepts the words in
 * the checks below or a bare number that is completed and parsed again. Every failure ends as an
 * empty string rather than an exception. The integer path runs through the double path, so both
 * share the culture handling.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Types;
using System;
using System.Globalization;

namespace Velrinex.Client.Windows.Controls
{
    public abstract class ExpressionSolver
    {
        /// <summary>
        /// Returns an empty string for empty input or when mXparser yields NaN, which is how it
        /// reports an expression it cannot evaluate. The result is formatted with the current
        /// culture, so callers must parse it back with that culture.
        /// </summary>
        public static string SolveExpressionDouble(string expr)
        {
            string groupseparator;
            string decimalseparator;
            double erg;

            if (expr == string.Empty)
            {
                return string.Empty;
            }

            groupseparator = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
            decimalseparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // Example in a culture with "." for groups and "," for decimals: "1.234,5" loses "."
            // to become "1234,5", then "," becomes "." to give "1234.5" for the parser.
            if (groupseparator != ",")
            {
                expr = expr.Replace(groupseparator, string.Empty);
            }
            if (decimalseparator != ".")
            {
                expr = expr.Replace(decimalseparator, ".");
            }

            erg = new org.mariuszgromada.math.mxparser.Expression(expr).calculate();
            // Equals is used because double.Equals treats NaN as equal to NaN, while the ==
            // operator would always be false here.
            if (Equals(erg, double.NaN))
            {
                return string.Empty;
            }

            return erg.ToString();
        }

        /// <summary>
        /// Evaluates as a double, then rounds to an int. Convert.ToInt32 rounds half to even, so
        /// "5/2" gives 2 and "7/2" gives 4. A result outside the int range throws
        /// OverflowException, which is left to the caller.
        /// </summary>
        public static string SolveExpressionInt(string expr)
        {
            int erg;
            string expervalue;

            expervalue = SolveExpressionDouble(expr);
            if (Equals(expervalue, string.Empty))
            {
                return string.Empty;
            }
            else
            {
                // Parsing with CurrentCulture matches the culture-formatted string returned by
                // SolveExpressionDouble.
                erg = Convert.ToInt32(double.Parse(expervalue, CultureInfo.CurrentCulture));
            }

            expervalue = erg.ToString();
            return expervalue;
        }

        /// <summary>
        /// Returns the normalised text, or an empty string when the input cannot be read. Field
        /// types and control types not handled below are returned unchanged.
        /// </summary>
        public static string ConvertTextToFieldValue(string Text, eFieldType FieldType, eControlType ControlType)
        {
            int intvalue;
            double doublevalue;
            DateTime datevalue;
            DateTime resultvalue;
            TimeSpan timevalue;
            string lowertext;

            switch (FieldType)
            {
                case eFieldType.Integer:
                case eFieldType.Boolean:
                    // Text that already parses as an int is returned as typed; only other text
                    // goes to the expression solver.
                    if (int.TryParse(Text, out intvalue))
                    {
                        return Text;
                    }

                    try
                    {
                        Text = SolveExpressionInt(Text);
                    }
                    catch (Exception ex)
                    {
                        // Evaluation errors, including int overflow, are logged and turned into an
                        // empty value.
                        ex.Log();
                        Text = string.Empty;
                    }
                    return Text;

                case eFieldType.Double:
                    if (double.TryParse(Text, out doublevalue))
                    {
                        return Text;
                    }

                    try
                    {
                        Text = SolveExpressionDouble(Text);
                    }
                    catch (Exception ex)
                    {
                        ex.Log();
                        Text = string.Empty;
                    }
                    return Text;

                case eFieldType.TimeSpan:
                    try
                    {
                        // The value is stored as ticks, so "01:30" becomes "54000000000". Any
                        // parse failure gives an empty string.
                        timevalue = TimeSpan.Parse(Text);
                        Text = Convert.ToString(timevalue.Ticks);
                    }
                    catch
                    {
                        Text = string.Empty;
                    }
                    return Text;

                case eFieldType.Date:
                case eFieldType.DateTime:
                case eFieldType.Time:
                    switch (ControlType)
                    {
                        case eControlType.Date:
                            Text = Text.Trim();
                            Text = Text.RemoveDate();
                            lowertext = Text.ToLower();
                            // "jetzt" and "heute" give the same result here, because only the date
                            // part is written.
                            if (lowertext == "jetzt")
                            {
                                return DateTime.Now.DateToDBDate();
                            }
                            if (lowertext == "heute")
                            {
                                return DateTime.Now.DateToDBDate();
                            }
                            if (lowertext == "morgen")
                            {
                                datevalue = DateTime.Now;
                                return datevalue.AddDays(1).DateToDBDate();
                            }
                            if (lowertext == "gestern")
                            {
                                datevalue = DateTime.Now;
                                return datevalue.AddDays(-1).DateToDBDate();
                            }

                            try
                            {
                                Text = Convert.ToDateTime(Text).DateToDBDate();
                            }
                            catch
                            {
                                // A bare day number gets the current month appended and is
                                // converted again. For example, "15" in March is retried as
                                // "15.3". The retried text contains a dot, so it can never pass
                                // int.TryParse, and the recursion stops after one extra call.
                                if (int.TryParse(Text, out intvalue))
                                {
                                    datevalue = DateTime.Today;
                                    Text = ConvertTextToFieldValue(Text + "." + datevalue.Month.ToString(), FieldType, ControlType);
                                }
                                else
                                {
                                    Text = string.Empty;
                                }
                            }
                            return Text;

                        case eControlType.DateTime:
                            Text = Text.Trim();
                            Text = Text.RemoveDate();
                            // DateTime.MinValue marks "no value": it is left in place when parsing
                            // fails and is turned into an empty string below.
                            resultvalue = DateTime.MinValue;
                            lowertext = Text.ToLower();
                            if (lowertext == "heute")
                            {
                                resultvalue = DateTime.Today;
                            }
                            else if (lowertext == "morgen")
                            {
                                datevalue = DateTime.Today;
                                resultvalue = datevalue.AddDays(1);
                            }
                            else if (lowertext == "gestern")
                            {
                                datevalue = DateTime.Today;
                                resultvalue = datevalue.AddDays(-1);
                            }
                            else
                            {
                                try
                                {
                                    resultvalue = Convert.ToDateTime(Text);
                                }
                                catch
                                {
                                    if (int.TryParse(Text, out intvalue))
                                    {
                                        datevalue = DateTime.Today;
                                        // The recursive result is returned directly, because it is
                                        // already formatted.
                                        return ConvertTextToFieldValue(Text + "." + datevalue.Month.ToString(), FieldType, ControlType);
                                    }
                                    Text = string.Empty;
                                }
                            }

                            if (resultvalue == DateTime.MinValue)
                            {
                                Text = string.Empty;
                            }
                            else
                            {
                                // The date part is always written day.month.year. The time part
                                // follows the current culture's short time pattern.
                                Text = resultvalue.ToString("dd.MM.yyyy " + DateTimeFormatInfo.CurrentInfo.ShortTimePattern);
                            }
                            return Text;

                        case eControlType.Time:
                            Text = Text.Trim();
                            Text = Text.RemoveTimeExpression();
                            // Only "jetzt" is recognised here. Other words go through the normal
                            // parse.
                            if (Text.ToLower() == "jetzt")
                            {
                                datevalue = DateTime.Now;
                                return datevalue.ToShortTimeString();
                            }

                            try
                            {
                                datevalue = Convert.ToDateTime(Text);
                                Text = datevalue.ToShortTimeString();
                            }
                            catch
                            {
                                if (int.TryParse(Text, out intvalue))
                                {
                                    // A bare hour gets ":00" appended and is parsed again. For
                                    // example, "14" becomes "14:00". The retried text contains a
                                    // colon, so it cannot recurse further.
                                    Text = ConvertTextToFieldValue(Text + ":00", FieldType, ControlType);
                                }
                                else
                                {
                                    Text = string.Empty;
                                }
                            }
                            return Text;
                    }
                    // Reached for date-type fields whose control type is not a date, date-time or
                    // time control. The text is returned without trimming.
                    return Text;
            }
            return Text;
        }

        /// <summary>
        /// Ensures the trimmed text starts with "¨". For example, " abc " becomes "¨abc". Text that
        /// already starts with it, and empty text, are returned trimmed but otherwise unchanged.
        /// </summary>
        public static string GetQualifierFromText(string text)
        {
            text = text.Trim();
            if (text.Length <= 0)
            {
                return text;
            }
            if (text.Substring(0, 1) == "¨")
            {
                return text;
            }

            text = "¨" + text.Trim();
            return text;
        }
    }
}
