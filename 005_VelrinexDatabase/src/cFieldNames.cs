/*
 * A list of field names, where a nested name joins its parts with '|', the separator
 * cField.GetParentField cuts at to find the parent field.
 */
using System.Collections.Generic;

namespace Velrinex.Database
{
    public class cFieldNames : List<string>
    {
        /// <summary>
        /// Returns the stored name equal to name (exact, case-sensitive match), or null when it
        /// isn't in the list.
        /// </summary>
        public string? Item(string name)
        {
            return Find(fieldName => fieldName == name);
        }

        public bool Exists(string name)
        {
            return Exists(fieldName => fieldName == name);
        }
        /// <summary>
        /// Names are added without a duplicate check.
        /// </summary>
        public void AddField(string fieldname)
        {
            Add(fieldname);
        }
        public void AddField(string field1, string field2)
        {
            Add(field1 + '|' + field2);
        }
        /// <summary>
        /// For example, "Order", "Customer", "Name" adds "Order|Customer|Name", whose parent field
        /// is "Order|Customer".
        /// </summary>
        public void AddField(string field1, string field2, string field3)
        {
            Add(field1 + '|' + field2 + '|' + field3);
        }
        public void AddField(string field1, string field2, string field3, string field4)
        {
            Add(field1 + '|' + field2 + '|' + field3 + '|' + field4);
        }
        public void AddField(string field1, string field2, string field3, string field4, string field5)
        {
            Add(field1 + '|' + field2 + '|' + field3 + '|' + field4 + '|' + field5);
        }
    }
}
