using System.IO;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Controls.Dashboard.Models;

namespace Velrinex.Client.Common.Cache
{
    /// <summary>
    /// The client's files of settings it has read from the server, one folder per connection in
    /// the client's temporary folder.
    /// </summary>
    public class CacheService
    {
        private readonly IServerConnector connector;

        public CacheService(IServerConnector connector)
        {
            this.connector = connector;
        }

        /// <summary>
        /// The file that holds the layout of the list design (its value), named by the design's
        /// guid; it is written when it does not exist yet. Null for a design without a guid.
        /// </summary>
        public async Task<string> GetListLayoutCacheFile(SettingObjectModel listDesign)
        {
            if (string.IsNullOrEmpty(listDesign?.GUID))
                return null;

            var folder = DirectoryProvider.Instance.GetTempPathPerConnection("ListLayouts");
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, listDesign.GUID + ".json");
            if (!File.Exists(file))
                await File.WriteAllTextAsync(file, listDesign.Value ?? string.Empty);
            return file;
        }
    }
}
