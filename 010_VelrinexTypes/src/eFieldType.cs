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
        Long
    }
}
