/*
 * Tightens a generic Dictionary so that reading a missing key and adding an existing key both
 * throw, with the key in the message.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public class SafeDictionary<TK,TV> : Dictionary<TK, TV>
    {
        /// <summary>
        /// Declared with new, not override, so these checks run only through a SafeDictionary
        /// reference. Through Dictionary or IDictionary the base behaviour applies.
        /// </summary>
        public new TV this[TK index]
        {
            get
            {
                return !base.ContainsKey(index)
                    ? throw new KeyNotFoundException(string.Format("Key {0} not found", index))
                    : base[index];
            }
            set => base[index] = value;
        }

        public new void Add(TK key, TV value)
        {
            if (base.ContainsKey(key))
            {
                throw new KeyNotFoundException(string.Format("Key {0} exists already.", key));
            }
            else
            {
                base.Add(key, value);
            }
        }
    }
}
