using System;

namespace Velrinex.Types
{
    /// <summary>
    /// GUID = 0, and the members after Text count upward from 1. Appending keeps the existing
    /// values unchanged.
    /// </summary>
    public enum eFieldType
    {
        /// <summary>
        /// No type assigned yet (a column description before its field is known).
        /// </summary>
        Invalid = -1,
        GUID = 0,
        Text = 1,
        Memo,
        Boolean,
        DateTime,
        SmallInt,
        Integer,
        Double,
        TimeSpan,
        Expression,
        DataTable,
        Date,
        Time,
        Blob,
        Object,
        Image,
        Filter,
        Long,
        /// <summary>
        /// Auto-incremented number (a dashboard variable's field type).
        /// </summary>
        AutoInc,
        /// <summary>
        /// Date and time with its offset from UTC (a dashboard variable's field type).
        /// </summary>
        DateTimeOffset,
        /// <summary>
        /// A value chosen from a tree of values (a dashboard variable's field type; see
        /// VariableModel.ValueSetId).
        /// </summary>
        TreeView,
        /// <summary>
        /// Date and time stamp, listed beside DateTime among the dashboard variable types.
        /// </summary>
        TIMESTAMP,
        /// <summary>
        /// Small whole numbers below SmallInt (a dashboard variable type).
        /// </summary>
        TINYINT,
        /// <summary>
        /// Whole numbers between SmallInt and Integer (a dashboard variable type).
        /// </summary>
        MEDIUMINT,
        /// <summary>
        /// A date given relative to today (a dashboard variable type).
        /// </summary>
        DATE_RELATIVE,
        /// <summary>
        /// A span between two dates (a dashboard variable type).
        /// </summary>
        DATESPAN,
        /// <summary>
        /// Text chosen from a fixed list of values (a dashboard variable type).
        /// </summary>
        ENUMSTRING,
        /// <summary>
        /// An e-mail address (a field type the dashboard's filter criteria know).
        /// </summary>
        E_MAIL,
        /// <summary>
        /// Several values chosen from a fixed list (a field type the dashboard's filter criteria know).
        /// </summary>
        E_MULTI_ENUM,
        /// <summary>
        /// A geographic position, latitude and longitude (a field type the dashboard's filter criteria know).
        /// </summary>
        LAT_LNG,
        /// <summary>
        /// A file's MIME type (a field type the dashboard's filter criteria know).
        /// </summary>
        MIME_TYPE,
        /// <summary>
        /// A link to a file (its GUID), stored like a GUID value (the detail view's default values).
        /// </summary>
        FileLink,
        /// <summary>
        /// A JSON document (the detail view's default values).
        /// </summary>
        Json,
        /// <summary>
        /// A record's numeric id (a report column of whole numbers).
        /// </summary>
        RecordId
    }
}
