namespace Velrinex.Client.Common.Utils.Types
{
    /// <summary>
    /// A field of a record and its value, as text, that pick the record to print.
    /// </summary>
    public class UniqueFieldValue
    {
        public UniqueFieldValue()
        {
        }

        public UniqueFieldValue(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; set; }

        public string Value { get; set; }
    }
}
