namespace Velrinex.Client.Common.Lua.Common {
    /// <summary>
    /// The email type.
    /// </summary>
    public enum EmailType {

        /// <summary>
        /// The text.
        /// </summary>
        Text,

        /// <summary>
        /// The html.
        /// </summary>
        Html
    };

    /// <summary>
    /// The lua lib type.
    /// </summary>
    public enum LuaLibType {

        /// <summary>
        /// The release.
        /// </summary>
        Release,

        /// <summary>
        /// The alpha.
        /// </summary>
        Alpha,

        /// <summary>
        /// The beta.
        /// </summary>
        Beta
    };

    /// <summary>
    /// The print export type.
    /// </summary>
    public enum PrintExportType {

        /// <summary>
        /// The pdf.
        /// </summary>
        Pdf
    }

    /// <summary>
    /// The document type.
    /// </summary>
    public enum DocumentType {

        /// <summary>
        /// The db object.
        /// </summary>
        DbObject,

        /// <summary>
        /// The path.
        /// </summary>
        Path
    }

    /// <summary>
    /// Represents the Outlook enum
    /// </summary>
    public enum OpenMailIn {

        /// <summary>
        /// Outlook
        /// </summary>
        Outlook,

        /// <summary>
        /// Client
        /// </summary>
        Client
    }

    /// <summary>
    /// The server classes whose records the client keeps in the connector's cache, each under its
    /// own name as the cache key.
    /// </summary>
    public enum ServerClasses {

        /// <summary>
        /// The Lua libraries (name, version and assembly names), read by Utils.Import
        /// </summary>
        SysLuaLibrary
    }
}
