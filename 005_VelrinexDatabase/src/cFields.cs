using Velrinex.Types;

namespace Velrinex.Database
{
    /// <summary>
    /// Field collection keyed by field name, where nested fields use '|'-joined paths.
    /// </summary>
    public class cFields : SafeDictionary<string, cField?>
    {
        /// <summary>
        /// The key under which a report field keeps the grid column or filter it stands for
        /// (cField.Set).
        /// </summary>
        public const string FCorrespondentColumn = "CorrespondentColumn";

        public cField? Item(string name)
        {
            cField? f;
            return TryGetValue(name, out f) ? f : null;
        }

        /// <summary>
        /// Returns the field with this name, creating and adding an empty one only if none exists
        /// yet.
        /// </summary>
        public cField? ItemAdd(string name)
        {
            cField? field = Item(name);
            if (field == null)
            {
                field = new cField(name);
                Add(name, field);
            }
            return field;
        }

        public bool Exists(string name)
        {
            return ContainsKey(name);
        }

        /// <summary>
        /// Always creates a new field; a name already present goes to the dictionary's own Add
        /// handling.
        /// </summary>
        public cField? Add(string name)
        {
            cField? field = new cField(name);
            Add(name, field);
            return field;
        }
    }
}
