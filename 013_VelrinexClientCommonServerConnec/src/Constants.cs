namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Keys of the object field replies (GetObjectFields), spelt as the JSON element parser of the
    /// Json part reads the same items of a table reply.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Unlike the other keys, this one starts with a capital letter. Keep the case as the reply
        /// spells it.
        /// </summary>
        public const string JSON_PARAM_ERROR = "Error";
        public const string JSON_PARAM_DATA = "data";
        public const string JSON_PARAM_OBJECTNAME = "objectname";
        public const string JSON_PARAM_FIELDS = "fields";
        public const string JSON_PARAM_NAME = "name";
        public const string JSON_PARAM_CAPTION = "caption";
        public const string JSON_PARAM_TYPE = "type";
        public const string JSON_PARAM_CONTROLTYPE = "controltype";
        public const string JSON_PARAM_LENGTH = "length";
        /// <summary>
        /// The field's read-only flag comes under the key "protected". The key "readonly" below is
        /// the control's own flag.
        /// </summary>
        public const string JSON_PARAM_READONLY = "protected";
        public const string JSON_PARAM_REQUIRED = "required";
        public const string JSON_PARAM_UNIQUEKEY = "uniquekey";
        public const string JSON_PARAM_LINKDATABASEOBJECT = "linkdbo";
        public const string JSON_PARAM_INDEXED = "indexed";
        public const string JSON_PARAM_VISIBLE = "visible";
        public const string JSON_PARAM_CONTROLREADONLY = "readonly";
        public const string JSON_PARAM_FILTERFIELD = "filter";
        public const string JSON_PARAM_UNIQUEINDEXFIELD = "uniqueindex";
        public const string JSON_PARAM_EXISTSINDATABASE = "existsindatabase";
        public const string JSON_PARAM_CHILDDATABASEOBJECTS = "childdatabaseobjects";
        public const string JSON_PARAM_CLASSNAME = "classname";
        public const string JSON_PARAM_DISPLAYMEMBER = "displaymember";
        public const string JSON_PARAM_VALUEMEMBER = "valuemember";
        public const string JSON_PARAM_FIELDNAME = "fieldname";
        public const string JSON_PARAM_LINKFIELDNAME = "linkfieldname";
        public const string JSON_PARAM_ACTIONS = "actions";
        public const string JSON_PARAM_ISCHILDACTION = "ischildaction";
        public const string JSON_PARAM_ISALWAYSAVAILABLE = "isalwaysavailable";

        /// <summary>
        /// A lone carriage return, without the line feed of "\r\n".
        /// </summary>
        public const string vbCr = "\r";
    }
}
