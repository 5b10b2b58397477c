namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// Mailattachment, FileName wird aber auch als Adresse für die Mail genutzt, wenn der Anhang nicht aus den Datenbank zugewiesen wird.
    /// </summary>
    public class MailAttachment
    {
        /// <summary>
        /// Fields are plain backing stores; no property validates or converts its value, so null is
        /// accepted everywhere.
        /// </summary>
        private string _FileName;
        private string _Caption;
        private string _DocumentGUID;
        private string _ObjectName;
        private int _Size;
        private string _RealDocument;
        private bool _FulltextIndex;
        private bool _RevisionSafe;
        private bool _Compressed;
        private string _FileExtension;
        private string _File;
        private string _Name;
        private string _DocumentGroup;

        /// <summary>
        /// Dateiname des Anhangs, bei Verwendung des Mail-Program wird hierüber die Mail-Adresse gesetzt.
        /// </summary>
        public string FileName
        {
            // Besides the attachment name this also carries the mail address when the attachment
            // is not taken from the database, so callers must not assume it holds a file path.
            get => _FileName;
            set => _FileName = value;
        }
        /// <summary>
        /// Angezeigter Dateiname 
        /// </summary>
        public string Caption
        {
            get => _Caption;
            set => _Caption = value;
        }

        /// <summary>
        /// Document GUID des Anhangs
        /// </summary>
        public string DocumentGUID
        {
            get => _DocumentGUID;
            set => _DocumentGUID = value;
        }

        /// <summary>
        /// ObjectName (Tabelle) des Anhangs
        /// </summary>
        public string ObjectName
        {
            get => _ObjectName;
            set => _ObjectName = value;
        }

        /// <summary>
        /// Größe
        /// </summary>
        public int Size
        {
            // Stored as int, so sizes above int.MaxValue bytes cannot be represented.
            get => _Size;
            set => _Size = value;
        }

        /// <summary>
        /// Versions-Guid des Anhangs. enthält die eigentliche GUID des Dokumentes.
        /// </summary>
        public string RealDocument
        {
            // Holds the GUID of the underlying document, while DocumentGUID identifies the
            // attachment record itself.
            get => _RealDocument;
            set => _RealDocument = value;
        }
        /// <summary>
        /// true wenn der Anhang vorher volltextindiziert wurde.
        /// </summary>
        public bool FulltextIndexed
        {
            // The property name differs from its backing field; both refer to the same flag.
            get => _FulltextIndex;
            set => _FulltextIndex = value;
        }

        /// <summary>
        /// true, wenn der Datensatz zu diesem Anhang eine RevisionSafeSignatur aufweißt.
        /// </summary>
        public bool RevisionSafe
        {
            get => _RevisionSafe;
            set => _RevisionSafe = value;
        }
        /// <summary>
        /// Compressed enthält true, wenn der Anhang komprimiert vorliegt.
        /// </summary>
        public bool Compressed
        {
            get => _Compressed;
            set => _Compressed = value;
        }

        /// <summary>
        /// Original-Dateiendung
        /// </summary>
        public string FileExtension
        {
            get => _FileExtension;
            set => _FileExtension = value;
        }
        /// <summary>
        /// Dateiname des Originaldokumentes, anhand dieses Dateinamens wird der Anhang im Mail aufgeführt.
        /// </summary>
        public string File
        {
            // The attachment is listed in the mail under this name, independent of Caption.
            get => _File;
            set => _File = value;
        }
        /// <summary>
        /// Typ der Datei
        /// </summary>
        public string Name
        {
            get => _Name;
            set => _Name = value;
        }

        /// <summary>
        /// GUID der Documentgruppe
        /// </summary>
        public string DocumentGroup
        {
            get => _DocumentGroup;
            set => _DocumentGroup = value;
        }
        /// <summary>
        /// Whether the file is shown in the mail's body (an image) rather than attached; a sent
        /// mail's inline files in the temp folder are deleted.
        /// </summary>
        public bool IsInline { get; set; }

        /// <summary>
        /// default Konstruktor
        /// </summary>
        public MailAttachment()
        {
        }

    }
}
