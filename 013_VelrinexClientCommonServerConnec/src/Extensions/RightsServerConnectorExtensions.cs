using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Stand-in for the rights check of the current user on a database object (asked by the detail
    /// view before it opens a linked record for editing): the product's rights service stands
    /// nowhere in this build, so this ALWAYS REFUSES (no object may be opened for editing).
    /// </summary>
    public static class RightsServerConnectorExtensions
    {
        /// <summary>
        /// Always false: the stand-in grants no right.
        /// </summary>
        public static bool CanOpen(this IServerConnector connector, string databaseObjectName)
        {
            return false;
        }
    }
}
