/*
 * Turns raw user input into display-ready field values and database identifiers.
 * ConvertTextToFieldValue is the main entry point. For numeric fields it tries plain parsing first
 * and then falls back to SolveExpressionInt or SolveExpressionDouble, which screen characters with
 * IsArithmetic before EvaluateExpression compiles the input as C# at runtime and invokes it. For
 * date and time controls it inserts separators into digit groups, recognises keywords, parses the
 * text, and on failure retries itself recursively with the month or minutes appended.
 * GetQualifierFromText strips characters through RefitToQualifier and then adds a leading
 * strEmpty; every member is static and no mutable state is shared.
 */
using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Text.RegularExpressions;

using Velrinex.Types;

namespace Velrinex.Database
{
    /// <summary>
    /// Default Methods
    /// </summary>
    public abstract class cDefaultMethods
    {
        /// <summary>
        /// Together with ExpressionEnd this wraps the expression in a static method returning
        /// double; EvaluateExpression finds the type and method by the names written here, so both
        /// places must stay in step.
        /// </summary>
        private const string ExpressionBegin = "using System; namespace VelrinexFC { public static class Calc { public static double Answer() { return ";
        private const string ExpressionEnd = "; } } }";

        /// <summary>
        /// Berechnet einen Ausdruck mit Doulbe als Ergebnis
        /// </summary>
        /// <param name="expr">mathematischer Ausdruck</param>
        /// <returns>Ergebnis des Ausdrucks als Double</returns>
        public static double SolveExpressionDouble(string expr)
        {
            // Input containing letters, commas or other symbols is rejected before any
            // compilation; the generic Exception is what ConvertTextToFieldValue catches and turns
            // into empty text.
            if (!IsArithmetic(expr))
                throw new Exception("Ungültiger Ausdruck");

            var Obj = EvaluateExpression(expr);
            // Answer is declared to return double, so the boxed result is normally non-null; null
            // is mapped to 0 rather than passed to Convert.
            if (Obj == null)
                return 0;

            return Convert.ToDouble(Obj);

        }

        /// <summary>
        /// Prüft, ob der Ausdruck nur aus Ziffern, Rechenzeichen, Klammern und Leerraum besteht
        /// </summary>
        /// <param name="expr">mathematischer Ausdruck</param>
        /// <returns>True wenn reiner Rechenausdruck</returns>
        private static bool IsArithmetic(string expr)
        {
            // Null, empty and whitespace-only input count as not arithmetic.
            if (string.IsNullOrWhiteSpace(expr))
                return false;

            foreach (var c in expr)
            {
                // Digits and any Unicode whitespace are accepted anywhere in the string; no check
                // is made on the order of operators or on balanced parentheses.
                if ((c >= '0' && c <= '9') || char.IsWhiteSpace(c))
                    continue;
                switch (c)
                {
                    case '+':
                    case '-':
                    case '*':
                    case '/':
                    case '%':
                    case '(':
                    case ')':
                    // Only '.' is accepted as a decimal point, so a culture-style "1,5" fails
                    // here.
                    case '.':
                        continue;
                }
                // The first character outside the allowed set, such as a letter, rejects the whole
                // expression.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Übersetzt den Ausdruck und liefert sein Ergebnis
        /// </summary>
        /// <param name="expr">mathematischer Ausdruck</param>
        /// <returns>Ergebnis des Ausdrucks</returns>
        private static object EvaluateExpression(string expr)
        {
            // The input is spliced into the body of Answer() with its numbers as double literals, so
            // it must be a complete C# expression; IsArithmetic is the only gate limiting what gets compiled here.
            var Code = ExpressionBegin + Regex.Replace(expr, @"\d+(\.\d+)?", "$0d") + ExpressionEnd;
            CompilerParameters Options;

            CompilerResults Result;
            while (true)
            {
                // Produces an in-memory library assembly rather than an executable or a file on
                // disk.
                Options = new CompilerParameters();
                Options.GenerateInMemory = true;
                Options.GenerateExecutable = false;
                Result = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(Options, Code);

                // Each pass ends with a break, a return or a throw, so the loop body runs at most
                // once.
                if (!Result.Errors.HasErrors)
                    break;
                if (Result.Errors[0].ErrorNumber == "CS0161")
                    return EvaluateExpression("Convert.ToDouble(" + expr + ")");

                // Any other compile error, for example from "(1+2", surfaces as an Exception
                // carrying the first error's text.
                throw new Exception(Result.Errors[0].ErrorText);
            }
            // Answer is static and takes no parameters, so Invoke gets no target and no arguments.
            return Result.CompiledAssembly.GetType("VelrinexFC.Calc").GetMethod("Answer").Invoke(null, null);
        }
        /// <summary>
        /// Berechnet einen Ausdruck mit ganzzahligem Ergebnis
        /// </summary>
        /// <param name="expr">mathematischer Ausdruck</param>
        /// <returns>Ergebnis des Ausdrucks als ganze Zahl</returns>
        public static double SolveExpressionInt(string expr)
        {
            if (!IsArithmetic(expr))
                throw new Exception("Ungültiger Ausdruck");

            var Obj = EvaluateExpression(expr);
            if (Obj == null)
                return 0;

            // Convert.ToInt32 rounds to the nearest integer with ties to even: "7/2" gives 3.5 and
            // then 4, while "5/2" gives 2.5 and then 2. The int is widened back to the double
            // return type, and results outside the int range throw OverflowException.
            return Convert.ToInt32(Convert.ToDouble(Obj));
        }

        /// <summary>
        /// Testet ob der Char eine Ziffer ist
        /// </summary>
        /// <param name="q">char als String</param>
        /// <returns>True wenn Ziffer</returns>
        private static bool IsStar(string q)
        {
            // Only a string that is exactly one ASCII digit matches; "", "12" and "a" all return
            // false.
            switch (q)
            {
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                case "0":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// fügt die Trennzeichen für das Datum ein
        /// </summary>
        /// <param name="q">Zahl die der Formatierung zugeführt werden soll</param>
        /// <returns>String mit formatierter Zahl</returns>
        public static string GetDateFromNum(string q)
        {
            // Six digits become three pairs: "311224" gives "31", strDate, "12", strDate, "24". A
            // null q throws NullReferenceException at q.Length.
            if (q.Length == 6 && IsStar(q.Substring(0, 1))
                && IsStar(q.Substring(1, 1)) && IsStar(q.Substring(2, 1))
                && IsStar(q.Substring(3, 1)) && IsStar(q.Substring(4, 1))
                && IsStar(q.Substring(5, 1)))
                return q.Substring(0, 2) + cSign.cProcessing.cReserved.cModul.strDate +
                       q.Substring(2, 2) + cSign.cProcessing.cReserved.cModul.strDate +
                       q.Substring(4, 2);

            // Five digits give a one-digit first group: "10524" gives "1", strDate, "05", strDate,
            // "24".
            if (q.Length == 5 && IsStar(q.Substring(0, 1))
                && IsStar(q.Substring(1, 1))
                && IsStar(q.Substring(2, 1))
                && IsStar(q.Substring(3, 1))
                && IsStar(q.Substring(4, 1)))
                return q.Substring(0, 1) + cSign.cProcessing.cReserved.cModul.strDate +
                       q.Substring(1, 2) + cSign.cProcessing.cReserved.cModul.strDate +
                       q.Substring(3, 2);
            // Four digits become two pairs: "3112" gives "31", strDate, "12".
            if (q.Length == 4 && IsStar(q.Substring(0, 1))
                && IsStar(q.Substring(1, 1))
                && IsStar(q.Substring(2, 1)) &&
                IsStar(q.Substring(3, 1)))
                return q.Substring(0, 2) + cSign.cProcessing.cReserved.cModul.strDate +
                       q.Substring(2, 2);
            // Three digits give "512" as "5", strDate, "12".
            if (q.Length == 3 && IsStar(q.Substring(0, 1))
                && IsStar(q.Substring(1, 1)) &&
                IsStar(q.Substring(2, 1)))
                return q.Substring(0, 1) + cSign.cProcessing.cReserved.cModul.strDate +
                       q.Substring(1, 2);
            // Any other length, or any non-digit character such as in "31.12.", leaves the text
            // unchanged.
            return q;
        }

        /// <summary>
        /// fügt die Trennzeichen für die Zeit ein
        /// </summary>
        /// <param name="q">Zahl die der Formatierung zugeführt werden soll</param>
        /// <returns>String mit formatierter Zahl</returns>
        public static string GetTimeFromNum(string q)
        {
            // Four digits split into hours and minutes: "0930" gives "09", strTime, "30"; three
            // digits give "930" as "9", strTime, "30".
            if (q.Length == 4 && IsStar(q.Substring(0, 1))
                && IsStar(q.Substring(1, 1))
                && IsStar(q.Substring(2, 1)) &&
                IsStar(q.Substring(3, 1)))
                return q.Substring(0, 2) + cSign.cProcessing.cReserved.cModul.strTime +
                       q.Substring(2, 2);
            if (q.Length == 3 && IsStar(q.Substring(0, 1))
                && IsStar(q.Substring(1, 1)) &&
                IsStar(q.Substring(2, 1)))
                return q.Substring(0, 1) + cSign.cProcessing.cReserved.cModul.strTime +
                       q.Substring(1, 2);
            // Other lengths, including one or two digits, come back unchanged.
            return q;
        }
        /// <summary>
        /// convertiert den Rohtext in einen anzeigefähigen Wert
        /// </summary>
        /// <param name="Text">eingegebener Text</param>
        /// <param name="FieldType">Typ des Feldes</param>
        /// <param name="ControlType">Control zu welchem der Wert gehört</param>
        /// <returns>den Text so aufbereitet um den gewünschten Datentyp korrekt wiederzugeben</returns>
        public static string ConvertTextToFieldValue(string Text, eFieldType FieldType, eControlType ControlType)
        {
            string strTemp;
            DateTime DTDateTimeTemp;
            switch (FieldType)
            {
                case eFieldType.SmallInt:
                case eFieldType.Integer:
                    int intlng;
                    // Text that already parses as an int under the current culture is returned
                    // exactly as typed, without evaluation.
                    if (int.TryParse(Text, out intlng))
                        return Text;

                    try
                    {
                        // The input is evaluated as arithmetic and rounded, e.g. "10/4" gives 2.5,
                        // then 2, then "2".
                        double dblTemp = SolveExpressionInt(Text);
                        Text = dblTemp.ToString();
                    }
                    catch
                    {
                        // Disallowed characters, compile errors and overflow all end here and
                        // blank the field.
                        Text = string.Empty;
                    }
                    break;

                case eFieldType.Double:
                    double dblng;
                    // double.TryParse follows the current culture, so "1,5" is kept as typed where
                    // the comma is the decimal separator.
                    if (double.TryParse(Text, out dblng))
                        return Text;
                    try
                    {
                        // "3/2" is evaluated in double arithmetic because of the 'd' suffixes,
                        // giving 1.5, which is formatted in the current culture.
                        double dblTemp = SolveExpressionDouble(Text);
                        Text = dblTemp.ToString();
                    }
                    catch
                    {
                        Text = string.Empty;
                    }

                    break;

                case eFieldType.Time:
                    try
                    {
                        // For example "1:30" parses as 1 hour 30 minutes, and its 5400 total
                        // seconds go to the formatter; unparsable text becomes empty.
                        TimeSpan timeTemp = TimeSpan.Parse(Text);
                        Text = Velrinex.Types.Formatter.SecondsToTimeSpan(timeTemp.TotalSeconds);
                    }
                    catch
                    {
                        Text = string.Empty;
                    }
                    break;

                case eFieldType.Text:
                case eFieldType.Date:
                case eFieldType.DateTime:
                    // Control types other than DateTime, Date and Time leave Text exactly as
                    // passed in.
                    switch (ControlType)
                    {
                        case eControlType.DateTime:
                            Text = Text.Trim();
                            // Digit groups get their separators before the keyword check and
                            // DateTime.Parse, so "311224" can parse as a date.
                            Text = GetDateFromNum(Text);
                            strTemp = Text.ToUpper();
                            // Comparison is on the upper-cased text, so "heute" matches too; JETZT
                            // and HEUTE both yield the current date and time.
                            if ((strTemp == "JETZT") || (strTemp == "HEUTE"))
                                Text = Now(DateTime.Now);
                            else if (strTemp == "MORGEN")
                                Text = Now(DateTime.Now.AddDays(1));
                            else if (strTemp == "GESTERN")
                                Text = Now(DateTime.Now.AddDays(-1));
                            else
                            {
                                try
                                {
                                    Text = Now(DateTime.Parse(Text));
                                }
                                catch
                                {
                                    // A bare integer such as "15" is left unchanged by
                                    // GetDateFromNum; if Parse rejects it, the current month is
                                    // appended and the whole conversion is rerun on that text.
                                    if (int.TryParse(Text, out _))
                                        Text = ConvertTextToFieldValue(Text + cSign.cProcessing.cReserved.cModul.strDate +
                                                                            DateTime.Today.Month,
                                            FieldType, ControlType);
                                    else
                                        Text = string.Empty;
                                }
                            }
                            break;

                        case eControlType.Date:
                            Text = Text.Trim();
                            Text = GetDateFromNum(Text);
                            // MinValue marks "no date"; the check below turns it into empty text.
                            DTDateTimeTemp = DateTime.MinValue;
                            strTemp = Text.ToUpper();
                            if (strTemp == "HEUTE")
                                DTDateTimeTemp = DateTime.Today;
                            else if (strTemp == "MORGEN")
                                DTDateTimeTemp = DateTime.Today.AddDays(1);
                            else if (strTemp == "GESTERN")
                                DTDateTimeTemp = DateTime.Today.AddDays(-1);
                            else
                            {
                                try
                                {
                                    DTDateTimeTemp = DateTime.Parse(Text);
                                }
                                catch
                                {
                                    if (int.TryParse(Text, out _))
                                        return ConvertTextToFieldValue(Text + cSign.cProcessing.cReserved.cModul.strDate + DateTime.Today.Month,
                                            FieldType, ControlType);
                                    Text = string.Empty;
                                }
                            }

                            if (DTDateTimeTemp != DateTime.MinValue)
                                Text = DTDateTimeTemp.ToShortDateString();
                            else
                                Text = string.Empty;
                            break;

                        case eControlType.Time:
                            Text = Text.Trim();
                            Text = GetTimeFromNum(Text);
                            // Only JETZT is recognised here; the day keywords apply to date
                            // controls.
                            if (Text.ToUpper() == "JETZT")
                                Text = DateTime.Now.ToShortTimeString();
                            else
                            {
                                try
                                {
                                    DTDateTimeTemp = DateTime.Parse(Text);
                                    // Any date portion of the parsed value is dropped and only the
                                    // short time remains.
                                    Text = DTDateTimeTemp.ToShortTimeString();
                                }
                                catch
                                {
                                    // Inputs such as "9" or "14" are left unchanged by
                                    // GetTimeFromNum; appending strTime and "00" reads them as a
                                    // full hour on the recursive pass.
                                    if (int.TryParse(Text, out _))
                                        Text = ConvertTextToFieldValue(Text + cSign.cProcessing.cReserved.cModul.strTime + "00",
                                            FieldType, ControlType);
                                    else
                                        Text = string.Empty;
                                }
                            }
                            break;
                    }

                    break;
            }

            return Text;
        }

        /// <summary>
        /// Liefert Datum und Uhrzeit als String zurück
        /// </summary>
        /// <param name="q">ein DateTime</param>
        /// <returns>String mit Datum und Uhrzeit</returns>
        private static string Now(DateTime q)
        {
            // Both parts use the current culture's short patterns, joined by one space.
            return q.ToShortDateString() + " " + q.ToShortTimeString();
        }

        /// <summary>
        /// entfernt alle Zeichen die Vorangestellt werden müssen
        /// </summary>
        /// <param name="q">der Text der bearbeitet werden soll</param>
        /// <returns>String ohne Vorangestellte Zeichen</returns>
        private static string RefitToQualifier(string q)
        {
            // Each of these strings is removed entirely rather than replaced: quotes, line breaks,
            // operators, slashes, punctuation and the division sign.
            string[] strNotAllowed = {"=", " ", "'", "\"", "\r", "\n",
                "+", "-", "\\", "/", ".", ",", ";", "^", "*", "÷"};
            int index;

            q = q.Trim();

            // Spaces are replaced with strEmpty rather than deleted, and the loop repeats until no
            // space remains.
            if (q.Contains(" "))
                do
                    q = q.Replace(" ", cSign.cProcessing.cReserved.cModul.strEmpty);
                while (q.Contains(" "));

            // Replace removes every occurrence at once, so each inner while normally runs its body
            // at most once per listed string.
            for (index = 0; index < strNotAllowed.Length; index++)
                while (q.Contains(strNotAllowed[index]))
                    q = q.Replace(strNotAllowed[index], string.Empty);

            // The culture's percent and number decimal separators are replaced with strEmpty as
            // well, which covers separators not in the list, depending on the current culture.
            q = q.Replace(CultureInfo.CurrentCulture.NumberFormat.PercentDecimalSeparator,
                cSign.cProcessing.cReserved.cModul.strEmpty);

            q = q.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                cSign.cProcessing.cReserved.cModul.strEmpty);

            return q;
        }
        /// <summary>
        /// formatiert den Text so um das er zwischen den einzelnen namespaces Punkte hat,
        /// gleichzeitig wird der Name von Systemvorbehalteten Begriffen umschlossen
        /// </summary>
        /// <param name="Text">der Text welcher verarbeitet werden soll</param>
        /// <returns>den Bezeichner des Feldes in der Datenbank</returns>
        public static string GetQualifierFromText(string Text)
        {
            // Cleaning runs first, so the prefix check below sees the text without whitespace,
            // punctuation or decimal separators.
            Text = RefitToQualifier(Text);

            // Qualifier muss immer mit _ beginnen
            if (Text.Length > 0 && Text.Substring(0, 1) != cSign.cProcessing.cReserved.cModul.strEmpty)
                Text = cSign.cProcessing.cReserved.cModul.strEmpty + Text.Trim();
            // Empty or fully stripped input is returned as an empty string without a prefix.
            return Text;
        }
    }
}
