using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Saving the pending changes of a desktop's content.
    /// </summary>
    public static class DatabaseObjectContainerExtensions
    {
        /// <summary>
        /// A detail view saves its record; the other containers (lists, boxes) keep no pending
        /// changes of their own.
        /// </summary>
        public static async Task SaveChangesAsync(this IDatabaseObjectContainer container)
        {
            if (container is VelrinexDetailViewEx detailView)
            {
                await detailView.SaveChangesAsync();
            }
        }
    }
}
