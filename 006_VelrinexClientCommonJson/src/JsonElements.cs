/*
 * Adds name lookups to a list of JSON elements, each returning on the first element whose Name
 * matches.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.DataLayer.Json;

namespace Velrinex.Client.Common.Json
{
    /// <summary>
    /// Elements for a Json structure
    /// </summary>
    public class JsonElements : List<IJsonElement>, IJSONElements
    {
        /// <summary>
        /// Returns the position of the first matching element, or -1 when no element has that name.
        /// </summary>
        public int IndexOf(string name)
        {
            return IndexOf(this.Find(element => element.Name == name));
        }
        public IJsonElement Item(string name)
        {
            return this.Find(element => element.Name == name);
        }
        /// <summary>
        /// Renames the indexer in metadata from the default Item, which would clash with the Item
        /// method above.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Named")]
        public IJsonElement this[string name] => Item(name);

        public bool Exists(string name)
        {
            return base.Exists(element => element.Name == name);
        }
    }
}
