namespace Velrinex.Client.Common.IO
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Utils.Helpers;
    using PluginAttribute;

    /// <summary>
    /// Directory
    /// </summary>
    /// <seealso cref="IDirectory" />
    [UsedByPlugins]
    public class Directory : IDirectory
    {
        /// <summary>
        /// Creates the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        public void Create(string path)
        {
            // Skips the create call when the folder already exists. Directory.CreateDirectory
            // would also succeed on an existing folder and makes any missing parent folders, so
            // the check only avoids that call. It does not stop a race with another writer between
            // the check and the create.
            if (this.Exists(path) == false)
                System.IO.Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Creates the asynchronous.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public async Task CreateAsync(string path) => await Task.Run(() => this.Create(path));

        /// <summary>
        /// Gets the documents velrinex directory.
        /// </summary>
        /// <returns></returns>
        public string GetDocumentsVelrinexDirectory() => DirectoryProvider.Instance.GetDataPath();

        /// <summary>
        /// Gets the temporary data velrinex directory.
        /// </summary>
        /// <returns></returns>
        public string GetTempDataVelrinexDirectory() => DirectoryProvider.Instance.GetTempPath();

        /// <summary>
        /// Gets the os.
        /// </summary>
        /// <returns></returns>
        public string GetOs() => Environment.OSVersion.Platform.ToString();

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <returns></returns>
        public IDirectory CreateInstance() => new Directory();

        /// <summary>
        /// Existses the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public bool Exists(string path) => System.IO.Directory.Exists(path);

        /// <summary>
        /// Existses the asynchronous.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public async Task<bool> ExistsAsync(string path) => await Task.Run(() => this.Exists(path));

        /// <summary>
        /// Gets the application data velrinex directory.
        /// </summary>
        /// <returns></returns>
        public string GetAppDataVelrinexDirectory() => DirectoryProvider.Instance.GetAppdataPath();

        /// <summary>
        /// Removes the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        public void Remove(string path) => System.IO.Directory.Delete(path);

        /// <summary>
        /// Removes the asynchronous.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public async Task RemoveAsync(string path) => await Task.Run(() => this.Remove(path));

        /// <summary>
        /// Gets the name of the directory.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public string GetDirectoryName(string path) => Path.GetDirectoryName(path);
    }
}
