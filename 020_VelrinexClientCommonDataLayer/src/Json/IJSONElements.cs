/*
 * Declares a list of JSON elements that can also be looked up by name.
 */
using System.Collections.Generic;

namespace Velrinex.Client.Common.DataLayer.Json
{
    public interface IJSONElements : IList<IJsonElement>, ICollection<IJsonElement>, IEnumerable<IJsonElement>, System.Collections.IEnumerable
    {
        int IndexOf(string name);
        IJsonElement Item(string name);
        /// <summary>
        /// IndexerName renames this indexer to Named so that it does not clash with the
        /// Item(string) method above.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Named")]
        IJsonElement this[string name] { get; }
        bool Exists(string name);
    }
}
