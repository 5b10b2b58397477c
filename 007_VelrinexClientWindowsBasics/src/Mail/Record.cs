namespace Velrinex.Types
{
    /// <summary>
    /// The modules of a record that a report can show.
    /// </summary>
    public static class Record
    {
        public const string Detail = nameof(Detail);
    }
}
