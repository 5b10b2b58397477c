using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Utils;

using System.Linq;
namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Class CGridColumnDefinitions.
    /// </summary>
    public class CGridColumnDefinitions : ConcurrentList<GridColumn>
    {
        /// <summary>
        /// Items the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>GridColumn.</returns>
        public GridColumn Item(string name)
        {
            // Field names are compared with ordinal, case-sensitive string equality. When several
            // columns share a field name, the first in list order wins, and null is returned when
            // none match.
            return this.FirstOrDefault(gc => gc.FieldName == name);
        }

        /// <summary>
        /// Existses the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>System.Boolean.</returns>
        public bool Exists(string name)
        {
            return this.Any(i => i.FieldName == name);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public new void Dispose()
        {
            // Because of "new", this runs only when called through a CGridColumnDefinitions
            // reference. It empties the list but leaves the removed columns otherwise untouched.
            Clear();
        }
    }
}
