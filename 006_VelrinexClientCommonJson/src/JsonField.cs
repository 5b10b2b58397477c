/*
 * Describes one field of a JSON structure: its name, type text, length, required and indexed
 * flags, whether it exists in the database, and an optional value. The four constructors each set
 * a different subset of these. Every property is a plain get and set with no checks, so callers
 * can change any of them after construction.
 */
using Velrinex.Types;

namespace Velrinex.Client.Common.Json
{
    /// <summary>
    /// Summary description for JsonField
    /// </summary>
    public class JsonField
    {
        private string name;
        private string type;
        private int length;
        private bool required;
        private bool existsInDatabase;
        private bool isIndexed;
        private object value;
        /// <summary>
        /// Every constructor sets ExistsInDatabase to true. Fields a constructor does not take keep
        /// their defaults, so a field made with only a name has a null Type, Length 0, and Required
        /// and IsIndexed false.
        /// </summary>
        public JsonField(string name)
        {
            this.existsInDatabase = true;
            this.Name = name;
        }
        public JsonField(string name, object value)
        {
            this.existsInDatabase = true;
            this.Name = name;
            this.Value = value;
        }
        public JsonField(string name, string type, bool required)
        {
            this.existsInDatabase = true;
            this.Name = name;
            this.Type = type;
            this.Required = required;
        }
        public JsonField(string name, string type, int length, bool required)
        {
            this.existsInDatabase = true;
            this.Name = name;
            this.Type = type;
            this.Length = length;
            this.Required = required;
        }
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }
        public int Length
        {
            get { return this.length; }
            set
            {
                this.length = value;
            }
        }
        public bool Required
        {
            get { return this.required; }
            set { this.required = value; }
        }
        public bool ExistsInDatabase
        {
            get
            {
                return this.existsInDatabase;
            }
            set {
                this.existsInDatabase = value;
            }
        }
        public bool IsIndexed
        {
            get
            {
                return this.isIndexed;
            }
            set { this.isIndexed = value; }
        }
        /// <summary>
        /// Held as object with no conversion, so nothing makes it agree with Type or Length.
        /// </summary>
        public object Value
        {
            get
            {
                return this.value;
            }
            set { this.value = value; }
        }
    }
}
