namespace Velrinex.Dates
{
    /// <summary>
    /// A field value type for a calendar day; the list view shows such fields in a date format
    /// of their own.
    /// </summary>
    public class Day
    {
    }
}
