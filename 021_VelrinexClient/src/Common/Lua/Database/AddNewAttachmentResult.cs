namespace Velrinex.Client.Common.Lua.Database;

/// <summary>
/// Represents the result of adding a new attachment via <see cref="SaveAttachmentMethod"/>
/// </summary>
public record struct AddNewAttachmentResult
{
    /// <summary>
    /// True, if the attachment was added successfully.
    /// </summary>
    public bool Success { get; set; }
    
    /// <summary>
    /// The GUID of the new attachment, if the attachment was saved successfully.
    /// </summary>
    public string? Guid { get; set; }
    
    /// <summary>
    /// An error message that contains details about why the attachment couldn't be saved.
    /// </summary>
    public string? ErrorMessage { get; set; }
}
