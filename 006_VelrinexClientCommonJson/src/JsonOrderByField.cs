/*
 * Holds one sort entry: the field name and whether it sorts ascending. Both are set by the
 * constructor and can be changed through plain properties with no checks.
 */
namespace Velrinex.Client.Common.Json
{
    /// <summary>
    /// Summary description for JsonOrderbyField
    /// </summary>
    public class JsonOrderByField
    {
        private string field;
        private bool ascending;
        public JsonOrderByField(string field, bool ascending)
        {
            Field = field;
            Ascending = ascending;
        }
        public string Field
        {
            get
            {
                return this.field;
            }
            set
            {
                this.field = value;
            }
        }
        public bool Ascending
        {
            get
            {
                return this.ascending;
            }
            set
            {
                this.ascending = value;
            }
        }
    }
}
