namespace Velrinex.Client.Common.Utils
{
    /// <summary>
    /// Names this assembly: the list view makes the field value types of the assembly (the
    /// Velrinex.Dates types) by name through typeof(CommonHandlers).Assembly. It has no members of
    /// its own.
    /// </summary>
    public static class CommonHandlers
    {
    }
}
