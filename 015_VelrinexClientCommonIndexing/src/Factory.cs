using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.Indexing
{
    /// <summary>
    /// Fabrik für den IndexHandler
    /// </summary>
    [UsedByPlugins]
    public class Factory
    {
        /// <summary>
        /// Handler supplied by a plug-in through Create; every indexer handed out by CreateIndexer
        /// comes from it.
        /// </summary>
        private readonly IIndexer indxerHandler;
        private static Factory instance;

        private Factory(IIndexer indxerHandler)
        {
            this.indxerHandler = indxerHandler;
        }

        /// <summary>
        /// Creates the specified indexer hanler.
        /// </summary>
        /// <param name="indexerHandler">The indexer hanler.</param>
        /// <returns></returns>
        [UsedByPlugins]
        public static Factory Create(IIndexer indexerHandler)
        {
            // Each call replaces the shared instance, so the handler registered last is the one
            // CreateIndexer uses.
            instance = new Factory(indexerHandler);
            return instance;
        }

        /// <summary>
        /// Create objects based on environment.
        /// </summary>
        /// <returns></returns>
        public static IIndexer CreateIndexer()
        {
            // Null before any Create call, with a null handler, or when the handler returns null;
            // all three log a warning and return null.
            var indexer = instance?.indxerHandler?.Create();
            if (indexer == null)
            {
                Log.Warn(typeof(IIndexer), StringTable.AKey.GetKey(0), null, StringTable.AKey.GetKey(66));
            }

            return indexer;
        }
    }
}
