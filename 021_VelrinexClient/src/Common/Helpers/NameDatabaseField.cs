namespace Velrinex.Client.Common.Helpers
{
    /// <summary>
    /// Names of the columns (and of the files table) that the document manager reads and writes on a
    /// document object. As in the server connector's constants, each constant holds its own name.
    /// </summary>
    public static class NameDatabaseField
    {
        public const string GUID = nameof(GUID);
        public const string FILE_GUID = nameof(FILE_GUID);
        public const string FILES_TABLE = nameof(FILES_TABLE);
        public const string FILEEXTENSION = nameof(FILEEXTENSION);
        public const string CONTENT = nameof(CONTENT);
        public const string IS_COMPRESSED = nameof(IS_COMPRESSED);
        public const string NO_FILE_CONTENT = nameof(NO_FILE_CONTENT);
        public const string MD5 = nameof(MD5);
        public const string COMMENT = nameof(COMMENT);
        public const string UPLOAD_PATH = nameof(UPLOAD_PATH);
        public const string IS_CHECKED_OUT = nameof(IS_CHECKED_OUT);
        public const string CHECKED_OUT_BY = nameof(CHECKED_OUT_BY);
        public const string CHECKED_OUT_BY_NAME = nameof(CHECKED_OUT_BY_NAME);
        public const string CHECKED_OUT_AT = nameof(CHECKED_OUT_AT);
        public const string CHECKED_OUT_COMPUTER_NAME = nameof(CHECKED_OUT_COMPUTER_NAME);
        public const string CHECKOUT_PATH = nameof(CHECKOUT_PATH);
        public const string CHECKOUT_COMPUTER_ID = nameof(CHECKOUT_COMPUTER_ID);
    }
}
