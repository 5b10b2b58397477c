namespace Velrinex.Database.Types
{
    /// <summary>
    /// One condition of a VelrinexWhereCondition; the value is written as in SQL, text in single
    /// quotes.
    /// </summary>
    public class VelrinexWhereConditionItem
    {
        public string FieldName { get; set; }
        public string Comparison { get; set; }
        public string Value { get; set; }
    }
}
