namespace Velrinex.Client.Common.Lua.Database;

/// <summary>
/// Contains the property values of an attribut in a Velrinex database.
/// </summary>
public class DatabaseProperties
{
    /// <summary>
    /// Name of a database object in the database schema.
    /// </summary>
    public string? DatabaseObjectName { get; set; }

    /// <summary>
    /// Singular caption of a database object.
    /// </summary>
    public string? CaptionSingular { get; set; }

    /// <summary>
    /// Plural caption of a database object.
    /// </summary>
    public string? CaptionPlural { get; set; }

    /// <summary>
    /// Group name.
    /// </summary>
    public string? GroupName { get; set; }

    /// <summary>
    /// Group caption.
    /// </summary>
    public string? GroupCaption { get; set; }

    /// <summary>
    /// (internal use).
    /// </summary>
    public bool AllowAddNew { get; set; }

    /// <summary>
    /// (internal use).
    /// </summary>
    public bool AllowEdit { get; set; }

    /// <summary>
    /// (internal use).
    /// </summary>
    public bool AllowDelete { get; set; }

    /// <summary>
    /// Show this database object to the user.
    /// </summary>
    public bool AllowShow { get; set; }

    /// <summary>
    /// Show on start and home screen.
    /// </summary>
    public bool ShowOnStartScreen { get; set; }

    /// <summary>
    /// Create combobox with items from table entries of the given name.
    /// </summary>
    public string? ComboBoxType { get; set; }

    /// <summary>
    /// (internal use).
    /// </summary>
    public string? FulltextSearchType { get; set; }
}
