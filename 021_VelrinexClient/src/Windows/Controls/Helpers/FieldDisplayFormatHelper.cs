/*
 * Maps a field's type to a display format string: date, date-time and time types use the current
 * culture's short patterns, a Bool field yields a label prefix from its StaticRawData, and other
 * types return empty.
 */
using ClientGrid.Helpers.Extensions;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Globalization;

namespace Velrinex.Client.Windows.Controls.Helpers;

public abstract class FieldDisplayFormatHelper
{
    public static string GetDisplayFormatForField(cField field)
    {
        switch (field.FieldType)
        {
            case eFieldType.Int:
            case eFieldType.String:
                return string.Empty;

            case eFieldType.Null:
                return string.Empty;

            case eFieldType.Bool:
                if (field.StaticRawData == null)
                {
                    return "[NULL]";
                }

                // For a non-null StaticRawData the result is its display text followed by " : ",
                // e.g. "Active : " when the text is "Active".
                return string.Format("{0} : ", field.StaticRawData?.GetDisplayText());

            case eFieldType.Decimal:
                return string.Empty;

            case eFieldType.Date:
                return ShortDatePattern;

            case eFieldType.DateTime:
                return ShortDateTimePattern;

            case eFieldType.Time:
                return ShortTimePattern;

            case eFieldType.User:
            case eFieldType.HtmlString:
            default:
                return string.Empty;
        }
    }

    public static string ShortDatePattern => CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
    public static string ShortTimePattern => CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
    /// <summary>
    /// Joins the two patterns with a space, e.g. "M/d/yyyy h:mm tt" under en-US.
    /// </summary>
    public static string ShortDateTimePattern => ShortDatePattern + " " + ShortTimePattern;
}
