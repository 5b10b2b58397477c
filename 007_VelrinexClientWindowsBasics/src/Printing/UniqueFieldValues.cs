using System.Collections.Generic;
using Velrinex.Types;

namespace Velrinex.Client.Common.Utils.Types
{
    /// <summary>
    /// The unique field values of one record to print: the fields that together pick it, and the
    /// key field itself with its value, type and table. The printers build a filter from the first
    /// entry.
    /// </summary>
    public class UniqueFieldValues : List<UniqueFieldValue>
    {
        public UniqueFieldValues()
        {
        }

        public UniqueFieldValues(UniqueFieldValue value)
        {
            Add(value);
        }

        public string FieldName { get; set; }

        public string Value { get; set; }

        public eFieldType MsqlFieldType { get; set; }

        public string XTable { get; set; }
    }
}
