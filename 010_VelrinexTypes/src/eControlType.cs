using System;

namespace Velrinex.Types
{
    /// <summary>
    /// Numbering starts at 1, so 0 is not a valid control type. Members after Text take consecutive
    /// values, so add new ones only at the end.
    /// </summary>
    public enum eControlType
    {
        Unknown = 0,
        Text = 1,
        Memo,
        Number,
        DateTime,
        Date,
        Time,
        Phonenumber,
        File,
        Picture,
        TimeSpan,
        Password,
        EMail,
        Filefolder,
        URL,
        Selectionbox,
        Checkbox,
        Document,
        RTF,
        HTML,
        TextAutomatic,
        WebBrowser,
        Json,
        Lua,
        Xml,
        Yaml,
        /// <summary>
        /// Values follow declaration order; for example Sql is 27.
        /// </summary>
        JavaScript,
        Sql,
        CSharp,
        CSS,
        /// <summary>
        /// Editors the control field and detail view switch on: number, date-part and list inputs,
        /// the code and markdown editors, and the grid and relation controls a layout can hold.
        /// </summary>
        Spin,
        Markdown,
        ListButtons,
        List,
        ListBox,
        AutoFix,
        Percent,
        Currency,
        Eanupc,
        Zip,
        Month,
        Year,
        MonthYear,
        PhoneList,
        EmailList,
        Value,
        CodeEditor,
        Data_Grid,
        BusinessEntityRelationCompleteControl

    }
}
