// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the collection
// extension that the callers use to add a sequence of items to a collection.
using System.Collections.Generic;

namespace DevExpress.Xpf.Core.Native
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
