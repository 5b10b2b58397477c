// The tables and columns the window for copying document settings reads and writes. The product's
// own names for them stand nowhere, so each constant holds its own name, as the connector's name
// constants do (the server must know the name that is sent).
namespace Velrinex.Client.Common.Database
{
    public static class DatabaseTableNames
    {
        /// <summary>
        /// The form settings (designs) table, its columns and the object names its rows are
        /// filtered on: the copied settings rows.
        /// </summary>
        public const string FORMSETTINGS_TABLE = nameof(FORMSETTINGS_TABLE);
        public const string FORMSETTINGS_CAPTION_FIELD = nameof(FORMSETTINGS_CAPTION_FIELD);
        public const string FORMSETTINGS_DATA_FIELD = nameof(FORMSETTINGS_DATA_FIELD);
        public const string FORMSETTINGS_DETAIL_OBJECTNAME = nameof(FORMSETTINGS_DETAIL_OBJECTNAME);
        public const string FORMSETTINGS_KIND_FIELD = nameof(FORMSETTINGS_KIND_FIELD);
        public const string FORMSETTINGS_OBJECTNAME_EXCLUDED = nameof(FORMSETTINGS_OBJECTNAME_EXCLUDED);
        public const string FORMSETTINGS_OBJECTNAME_FIELD = nameof(FORMSETTINGS_OBJECTNAME_FIELD);
        public const string FORMSETTINGS_OWNER_FIELD = nameof(FORMSETTINGS_OWNER_FIELD);
        public const string FORMSETTINGS_TABLENAME_FIELD = nameof(FORMSETTINGS_TABLENAME_FIELD);
        public const string FORMSETTINGS_VALUE_FIELD = nameof(FORMSETTINGS_VALUE_FIELD);

        /// <summary>
        /// The eleven document types: master table, position table and document table of each.
        /// </summary>
        public const string DOCUMENTTYPE01_TABLE = nameof(DOCUMENTTYPE01_TABLE);
        public const string DOCUMENTTYPE01_POSITION_TABLE = nameof(DOCUMENTTYPE01_POSITION_TABLE);
        public const string DOCUMENTTYPE01_DOCUMENT_TABLE = nameof(DOCUMENTTYPE01_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE02_TABLE = nameof(DOCUMENTTYPE02_TABLE);
        public const string DOCUMENTTYPE02_POSITION_TABLE = nameof(DOCUMENTTYPE02_POSITION_TABLE);
        public const string DOCUMENTTYPE02_DOCUMENT_TABLE = nameof(DOCUMENTTYPE02_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE03_TABLE = nameof(DOCUMENTTYPE03_TABLE);
        public const string DOCUMENTTYPE03_POSITION_TABLE = nameof(DOCUMENTTYPE03_POSITION_TABLE);
        public const string DOCUMENTTYPE03_DOCUMENT_TABLE = nameof(DOCUMENTTYPE03_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE04_TABLE = nameof(DOCUMENTTYPE04_TABLE);
        public const string DOCUMENTTYPE04_POSITION_TABLE = nameof(DOCUMENTTYPE04_POSITION_TABLE);
        public const string DOCUMENTTYPE04_DOCUMENT_TABLE = nameof(DOCUMENTTYPE04_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE05_TABLE = nameof(DOCUMENTTYPE05_TABLE);
        public const string DOCUMENTTYPE05_POSITION_TABLE = nameof(DOCUMENTTYPE05_POSITION_TABLE);
        public const string DOCUMENTTYPE05_DOCUMENT_TABLE = nameof(DOCUMENTTYPE05_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE06_TABLE = nameof(DOCUMENTTYPE06_TABLE);
        public const string DOCUMENTTYPE06_POSITION_TABLE = nameof(DOCUMENTTYPE06_POSITION_TABLE);
        public const string DOCUMENTTYPE06_DOCUMENT_TABLE = nameof(DOCUMENTTYPE06_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE07_TABLE = nameof(DOCUMENTTYPE07_TABLE);
        public const string DOCUMENTTYPE07_POSITION_TABLE = nameof(DOCUMENTTYPE07_POSITION_TABLE);
        public const string DOCUMENTTYPE07_DOCUMENT_TABLE = nameof(DOCUMENTTYPE07_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE08_TABLE = nameof(DOCUMENTTYPE08_TABLE);
        public const string DOCUMENTTYPE08_POSITION_TABLE = nameof(DOCUMENTTYPE08_POSITION_TABLE);
        public const string DOCUMENTTYPE08_DOCUMENT_TABLE = nameof(DOCUMENTTYPE08_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE09_TABLE = nameof(DOCUMENTTYPE09_TABLE);
        public const string DOCUMENTTYPE09_POSITION_TABLE = nameof(DOCUMENTTYPE09_POSITION_TABLE);
        public const string DOCUMENTTYPE09_DOCUMENT_TABLE = nameof(DOCUMENTTYPE09_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE10_TABLE = nameof(DOCUMENTTYPE10_TABLE);
        public const string DOCUMENTTYPE10_POSITION_TABLE = nameof(DOCUMENTTYPE10_POSITION_TABLE);
        public const string DOCUMENTTYPE10_DOCUMENT_TABLE = nameof(DOCUMENTTYPE10_DOCUMENT_TABLE);
        public const string DOCUMENTTYPE11_TABLE = nameof(DOCUMENTTYPE11_TABLE);
        public const string DOCUMENTTYPE11_POSITION_TABLE = nameof(DOCUMENTTYPE11_POSITION_TABLE);
        public const string DOCUMENTTYPE11_DOCUMENT_TABLE = nameof(DOCUMENTTYPE11_DOCUMENT_TABLE);

        /// <summary>
        /// The position values tables, the source the values are copied from.
        /// </summary>
        public const string POSITIONVALUES_TABLE = nameof(POSITIONVALUES_TABLE);
        public const string POSITIONVALUES_POSITION_TABLE = nameof(POSITIONVALUES_POSITION_TABLE);
        public const string POSITIONVALUES_DOCUMENT_TABLE = nameof(POSITIONVALUES_DOCUMENT_TABLE);
    }
}
