/*
 * Keeps the client's plugin set in step with the server and loads it into the running process. The
 * public LoadPlugins asks the server for the blob location and the user's plugin list. LoadFiles
 * then optionally runs DownloadFiles, which compares the local hash and version files with the
 * server and fetches and unpacks archives. The private LoadPlugins then loads each DLL into its
 * own PluginLoadContext and registers its plugin objects with the server connector. Load contexts
 * and a display list of loaded assemblies are kept in instance lists that UnloadPlugins empties,
 * while two static switches shared by all instances select local plugin files and a local
 * compatibility file instead of server downloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Windows.Logging;
using Velrinex.Database;

namespace Velrinex.Client.Version_2
{
    /// <summary>
    /// Instances hold per-session state: the blob URI from the last LoadPlugins call, the load
    /// contexts to unload later, and the text entries shown by LoadedAssemblies.
    /// </summary>
    class ClientPluginLoader
    {
        private IServerConnector serverConnector;

        private readonly string resourceDirectory;
        private readonly List<string> filesList;
        /// <summary>
        /// Every context created while loading is added here, even if reading its types fails
        /// afterwards, so UnloadPlugins can reach all of them.
        /// </summary>
        private readonly List<PluginLoadContext> plContextList;
        private readonly string localResourceEndpoint;
        private readonly string sharedFileName;

        /// <summary>
        /// Set by LoadPlugins; when not empty it overrides both the local and the configured
        /// storage endpoint in DownloadMultipleFromBlob.
        /// </summary>
        private string uri;
        /// <summary>
        /// Static, so the setting applies to every loader instance and stays in effect between load
        /// cycles.
        /// </summary>
        private static bool localPlugins = false;
        private static bool localPluginConfig = false;

        public static bool UseLocalPlugins { get { return localPlugins; } set { localPlugins = value; } }
        public static bool UseLocalPluginConfig { get { return localPluginConfig; } set { localPluginConfig = value; } }
        public string LoadedAssemblies
        {
            get
            {
                // Each entry is followed by a newline, so entries X and Y give "X\nY\n". An empty
                // list gives an empty string, and a null entry, stored for a file that is not a
                // DLL, shows as an empty line.
                return filesList.Aggregate(string.Empty, (current, s) => $"{current}{s}\n" );
            }
        }

        private IServerConnector ServerConnector
        {
            get { return serverConnector; }
            set { serverConnector = value; }
        }

        public async Task LoadPlugins()
        {
            Log.Debug(this, "Starte das Laden der Plugins", null, nameof(LoadPlugins));

            // Speicherort der Plugins vom Server abfragen
            this.uri = await ServerConnector.GetSharedBlobUri(this.sharedFileName);
            // DoEvents pumps the Windows Forms message queue so the window keeps responding
            // between the steps of the load.
            System.Windows.Forms.Application.DoEvents();

            // The fetch methods below read UserRoles and ActiveUserId from this cache when they
            // are built.
            ServerDataCache cache = ServerDataCacheManager.GetCache(ServerConnector);

            // The connector's fetches fill the cache: the plugin files of the user's roles and of
            // the user (PluginFiles) and the repositories the plugins are downloaded from.
            OpenDataSetMethod pluginConfiguration = ServerDataFetcher.LoadUserRolePlugins(cache.UserRoles, ServerConnector.SessionGUID);
            OpenDataSetMethod pluginTable = ServerDataFetcher.LoadUserPlugins(cache.ActiveUserId, ServerConnector.SessionGUID);
            OpenDataSetMethod pluginEndpoints = ServerDataFetcher.LoadPluginRepositoryPaths(ServerConnector.SessionGUID);

            List<IServerMethod> methods = new List<IServerMethod> { (IServerMethod)pluginConfiguration, (IServerMethod)pluginTable, (IServerMethod)pluginEndpoints };
            // The three fetches go to the server in one ExecuteAsync call. PluginFiles and
            // PluginRepositoryUrls are only read after it completes, so both the removals below
            // and DownloadMultipleFromBlob depend on this await.
            await ServerConnector.ExecuteAsync(methods.ToArray());

            // These three names are taken out of the list before any download or load, so they are
            // never fetched or loaded here as separate plugin files; a DefaultPlugins object is
            // registered directly right after.
            cache.PluginFiles.Remove("Plugins.Base.dll");
            cache.PluginFiles.Remove("Plugins.Standard.dll");
            cache.PluginFiles.Remove("Plugins.Defaults.dll");

            ServerConnector.AddPluginObject(new DefaultPlugins());

            // Runs only after DefaultPlugins is registered, so the downloaded plugins' objects are
            // added to the connector after it.
            await LoadFiles(cache.PluginFiles);
            System.Windows.Forms.Application.DoEvents();

            Log.Debug(this, "Laden der Plugins abgeschlossen", null, nameof(LoadPlugins));
        }

        public void UnloadPlugins()
        {
            Log.Debug(this, $"Entlade vorhandene Plugins", null, nameof(UnloadPlugins));

            // Only collectible contexts are unloaded; the others are left as they are but are
            // still dropped from the list below. A failure is logged and the loop goes on with the
            // next context.
            foreach (PluginLoadContext plugin in plContextList)
            {
                string _assemblyPath = plugin.AssemblyPath;

                try
                {
                    if (plugin.IsCollectible)
                    {
                        plugin.Unload();
                    }
                }
                catch (Exception e)
                {
                    Log.Error(this, $"Entladen der Kontexte fehlgeschlagen. AssemblyPath: {_assemblyPath}", e, nameof(UnloadPlugins));
                }
            }

            // Both lists are emptied whatever happened above, so a following load starts with
            // empty lists. Objects already registered with the connector are not touched by this
            // method.
            plContextList.Clear();
            filesList.Clear();

            Log.Debug(this, $"Entladen der vorhandenen Plugins erfolgt", null, nameof(UnloadPlugins));
        } // end UnloadPlugins

        public static int ParseCompatibilityXml(string xmlString, string dllFileName, string clientVersion)
        {
            int lowestVersion = 0;

            // Die Plugin-Konfiguration einlesen
            try
            {
                using (StringReader srReader = new StringReader(xmlString))
                {
                    // Descendants finds Dll elements at any depth. The sort below is deferred and
                    // runs on the first MoveNext, so a single Dll without a
                    // CompatibilityWithClientVersion element, or with a non-numeric value, throws
                    // before any match is checked and the whole lookup ends in the catch with
                    // result 0.
                    IEnumerable<XElement> dlls = XDocument.Load(srReader).Descendants("Dll");

                    using (IEnumerator<XElement> eleEnu = dlls
                        .OrderByDescending(version => Convert.ToInt32(version.Element("CompatibilityWithClientVersion").Value))
                        .GetEnumerator())
                    {
                        while (eleEnu.MoveNext())
                        {
                            XElement ele = eleEnu.Current;

                            // von der höchsten Version aus abarbeiten. Der erste Treffer springt aus der Schleife.
                            lowestVersion = Convert.ToInt32(ele.Element("CompatibilityWithClientVersion").Value);

                            if (ele.Attribute("ClientVersion").Value == clientVersion)
                            {
                                Log.Trace(typeof(ClientPluginLoader), $"Plugin Dll {dllFileName} in Version {lowestVersion} ist kompatibel zur Clientversion {clientVersion}", null, nameof(ParseCompatibilityXml));
                                return lowestVersion;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(typeof(ClientPluginLoader), "Fehler im Versionsnummernvergleich der Plugin Dll (" + dllFileName + ")", ex, nameof(ParseCompatibilityXml));
            }

            // Reached when no element matched or parsing failed. The value held in lowestVersion
            // is discarded and 0 is returned, which DownloadMultipleFromBlob treats as having no
            // versioned folder.
            Log.Trace(typeof(ClientPluginLoader), "Plugin Dll " + dllFileName + ": keine Kompatibilitaetsinformation zur Clientversion " + clientVersion, null, nameof(ParseCompatibilityXml));
            return 0;
        }

        /// <summary>
        /// With UseLocalPlugins set, the files already in the plugin directory are loaded as they
        /// are, without any hash or version check.
        /// </summary>
        private async Task LoadFiles(cFieldNames files)
        {
            if (!UseLocalPlugins)
            {
                Log.Debug(this, "Lade die Plugin-Dateien vom Server herunter", null, nameof(LoadFiles));
                await DownloadFiles(files);
            }
            else
            {
                Log.Debug(this, "Verwende die lokal vorhandenen Plugin-Dateien", null, nameof(LoadFiles));
            }

            // Loading runs even when the download step failed, because DownloadFiles catches its
            // own errors.
            await LoadPlugins(files);
        }

        /// <summary>
        /// Works in two passes over the same DownloadFile objects. For files with CheckVersion set,
        /// the first DownloadMultipleFromBlob call fills Version from the compatibility data and
        /// HashValue from the server, then clears CheckVersion. The loop compares these with the
        /// local hash and version files and sets DownloadRequired. The second call, with
        /// CheckVersion cleared, only fetches the archives marked for download.
        /// </summary>
        private async Task DownloadFiles(cFieldNames files)
        {
            try
            {
                List<DownloadFile> downloadPluginList = files.Select(x => new DownloadFile(x)).ToList();

                // Versions- und Kompatibilitätsinformationen holen
                downloadPluginList = await DownloadMultipleFromBlob(downloadPluginList);

                foreach (DownloadFile file in downloadPluginList)
                {
                    bool hashFileExists = File.Exists(GetPluginPath(file.ProjectPath, file.HashFileName));
                    int forceLevel = 0;
                    bool hasForceLevel = false;

                    if (!string.IsNullOrEmpty(file.HashValue))
                    {
                        // The first character of the server hash is read as a force level: a
                        // leading "2" gives 2, while a leading letter gives no level. A differing
                        // hash forces a download only when the level is 1 or more; a differing
                        // version always does.
                        char firstChar = file.HashValue.First();
                        hasForceLevel = int.TryParse(firstChar.ToString(), out forceLevel);
                    }

                    // Without a local hash file the plugin counts as not installed, since
                    // DownloadDLLFromServer writes that file only after a successful extraction.
                    if (!hashFileExists)
                    {
                        file.DownloadRequired = true;
                        Log.Debug(this, "Plugin-Datei " + file.FileName + " ist lokal nicht vorhanden, Download erforderlich", null, nameof(DownloadFiles));
                        continue;
                    }

                    string pluginDirectory = GetPluginPath(file.ProjectPath);
                    string localHash = ReadFileText(pluginDirectory + file.HashFileName);
                    // A missing or unparsable version file reads as 0, so it differs from any
                    // server version above 0 and triggers a download.
                    int localVersion = ReadVersionFile(pluginDirectory + file.VersionFilename);

                    // Example: local version 3 and server version 4 give a download whatever the
                    // hashes. With both at 4, hashes "1abc" and "1abd" force a download, while
                    // "abc" and "abd" do not. Hash text is compared exactly, including any
                    // trailing line break.
                    if (localVersion != file.Version)
                    {
                        file.DownloadRequired = true;
                        Log.Debug(this, $"Plugin-Datei {file.FileName}: abweichende Version, Download erforderlich. Lokal: {localVersion}/{localHash}, Server: {file.Version}/{file.HashValue}", null, nameof(DownloadFiles));
                    }
                    else if (localHash != file.HashValue && file.HashValue != null && hasForceLevel && forceLevel >= 1)
                    {
                        file.DownloadRequired = true;
                        Log.Debug(this, $"Plugin-Datei {file.FileName}: Aktualisierung erzwungen. Lokal: {localVersion}/{localHash}, Server: {file.Version}/{file.HashValue}", null, nameof(DownloadFiles));
                    }
                    else
                    {
                        Log.Debug(this, $"Plugin-Datei {file.FileName} aktuell: {localVersion}/{localHash}, Server: {file.Version}/{file.HashValue}", null, nameof(DownloadFiles));
                    }
                }

                // Die benötigten Plugins herunterladen
                downloadPluginList = await DownloadMultipleFromBlob(downloadPluginList);
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so LoadFiles continues with whatever is in
                // the plugin directory.
                this.Log(ex, "Fehler beim Herunterladen der Plugins", true, global::Common.Logging.LogLevel.Error, nameof(DownloadFiles));
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It builds fresh DownloadFile objects from the names, so
        /// the version shown comes from the local version file written by the download, not from
        /// the server data.
        /// </summary>
        private async Task LoadPlugins(cFieldNames files)
        {
            await Task.Run(() =>
            {
                foreach (DownloadFile file in files.Select(x => new DownloadFile(x)).ToList())
                {
                    string loadedAssembly = null;

                    try
                    {
                        string versionFilePath = GetPluginPath(file.ProjectPath, file.VersionFilename);
                        string fileName = GetPluginPath(file.ProjectPath, file.DllFileName);
                        int version = ReadVersionFile(versionFilePath);

                        // Only files whose DllFileName ends in .dll, in any letter case, are
                        // loaded. For others loadedAssembly stays null, and a null entry is added
                        // to filesList once.
                        if (Path.GetExtension(fileName).ToLower() == ".dll")
                        {
                            Log.Debug(this, "Lade Plugin-Dll " + fileName, null, nameof(LoadPlugins));

                            // Lade die Datei in den Kontext.
                            PluginLoadContext plugin = new PluginLoadContext(file.ProjectPath, fileName, Path.GetTempPath(), GetPluginPath());
                            // The assembly name is read from the file and resolved through the
                            // plugin's own context. The context is stored right away so
                            // UnloadPlugins can reach it even if the type scan below throws.
                            AssemblyName assemblyName = AssemblyName.GetAssemblyName(fileName);
                            Assembly assembly = plugin.LoadFromAssemblyName(assemblyName);

                            plContextList.Add(plugin);

                            string assemblyVersion = version != 0
                                ? $"{version}/{assembly.GetName().Version}"
                                : assembly.GetName().Version.ToString();

                            loadedAssembly = Path.GetFileName(fileName) + " " + string.Format(Properties.Resources.PluginVersionText, assemblyVersion);

                            // Erstelle alle Objekten eines Plugins ... Typen.
                            Type[] types = assembly.GetTypes();

                            // GetTypes throws ReflectionTypeLoadException when any type of the
                            // assembly cannot be loaded, and the first catch below handles that.
                            for (int i = 0; i <= types.GetUpperBound(0); i++)
                            {
                                string typeName = types[i].FullName;
                                object x = null;

                                // Only types whose direct base class is named PluginObject
                                // qualify, matched by simple name in any namespace, so a class
                                // deriving from a subclass of PluginObject is skipped.
                                // CreateInstance uses the parameterless constructor.
                                if (types[i].BaseType != null && types[i].BaseType.Name == "PluginObject")
                                {
                                    x = assembly.CreateInstance(typeName);

                                    // Überprüfe ob der Datentyp auch wirklich ein Plugin-Objekt ist.
                                    if (x is IPluginObject && !(x is System.Windows.Controls.UserControl))
                                    {
                                        // Falls ja, registriere es
                                        ServerConnector.AddPluginObject(x as IPluginObject);
                                    }
                                }
                            }
                        }
                    }
                    // Falls eine ReflectionTypeLoadException auftritt, extra behandeln und die Exception herauspuhlen.
                    catch (ReflectionTypeLoadException ex)
                    {
                        // The context stays in plContextList. Because the name was already built
                        // before GetTypes, the entry gets a leading "! " so LoadedAssemblies shows
                        // which plugin failed.
                        Log.Error(this, "Fehler beim Laden der Typen des Plugins (" + file.ProjectPath + ")", ex, nameof(LoadPlugins));

                        if (loadedAssembly != null)
                        {
                            loadedAssembly = "! " + loadedAssembly;
                        }

                        StringBuilder builder = new StringBuilder();
                        Exception[] loaderExceptions = ex.LoaderExceptions;

                        // Hole jede einzelne LoaderException
                        for (int loaderExeptionIndex = 0; loaderExeptionIndex < loaderExceptions.Length; loaderExeptionIndex++)
                        {
                            Exception e = loaderExceptions[loaderExeptionIndex];
                            builder.AppendLine(e.Message);
                            builder.AppendLine("Exception-Typ: " + e.GetType().Name);

                            // Every loader exception contributes its message and type name; the
                            // fusion log is added only for a missing file and only when that
                            // exception names the file.
                            if (e is FileNotFoundException)
                            {
                                FileNotFoundException fileNotFound = e as FileNotFoundException;

                                if (!string.IsNullOrEmpty(fileNotFound.FileName))
                                {
                                    builder.AppendLine("Fusion Log:");
                                    builder.AppendLine(fileNotFound.FusionLog);
                                }

                                builder.AppendLine();
                            }
                        } // end for

                        string exceptionErrorMessage = builder.ToString();

                        // The collected loader messages are shown in a dialog together with the
                        // plugin's file name, and the loop then goes on with the next file.
                        VelrinexMessageBox.Show(string.Format(Properties.Resources.PluginLoadErrorMessage, file.FileName, exceptionErrorMessage),
                            DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure, such as a missing DLL or a throwing constructor, is
                        // logged and the loop continues with the next file.
                        if (loadedAssembly != null)
                        {
                            loadedAssembly = "! " + loadedAssembly;
                        }

                        this.Log(ex, "Fehler beim Laden der Plugin-Dll (" + file.DllFileName + ")", true, global::Common.Logging.LogLevel.Error, nameof(LoadPlugins));
                    }

                    // Zur Liste hinzufügen (zur Verwaltung)
                    if (!filesList.Contains(loadedAssembly))
                    {
                        filesList.Add(loadedAssembly);
                    }
                }
            });
        }

        /// <summary>
        /// Fetches data for each file over one WebClient. The endpoint starts as the local resource
        /// endpoint. It is replaced by the configured azurestorage_endpoint if set, then by the
        /// blob URI from LoadPlugins if not empty, and finally by the plugin's own repository URL
        /// if the cache has one. The same list is returned with its objects changed in place.
        /// </summary>
        private async Task<List<DownloadFile>> DownloadMultipleFromBlob(List<DownloadFile> files)
        {
            return await Task.Run(() =>
            {
                string _storageEndpoint = this.localResourceEndpoint;

                if (ConfigurationManager.Default.GetValue("azurestorage_endpoint") != null)
                {
                    _storageEndpoint = ConfigurationManager.Default.GetValue("azurestorage_endpoint");
                }

                if (!string.IsNullOrEmpty(this.uri))
                {
                    _storageEndpoint = this.uri;
                }

                Dictionary<string, string> pluginEndpoints = ServerDataCacheManager.GetCache(ServerConnector).PluginRepositoryUrls;

                try
                {
                    using (WebClient wc = new WebClient())
                    {
                        foreach (DownloadFile dlFile in files)
                        {
                            string versionPath = string.Empty;
                            string pluginName = Path.GetFileNameWithoutExtension(dlFile.FileName);
                            string fileEndpoint = _storageEndpoint;

                            // Example: FileName "Reports.zip" looks up the key "Reports", and a
                            // repository entry for it wins over all other endpoints.
                            if (pluginEndpoints.ContainsKey(pluginName))
                            {
                                fileEndpoint = pluginEndpoints[pluginName];
                            }

                            // A trailing slash is added so the relative parts below can be
                            // appended directly.
                            if (!fileEndpoint.EndsWith("/"))
                            {
                                fileEndpoint = fileEndpoint + "/";
                            }

                            // The compatibility data must be read first because it sets Version,
                            // which decides the folder the hash and archive are read from.
                            if (dlFile.CheckVersion)
                            {
                                if (UseLocalPluginConfig)
                                {
                                    string compatibilityFilePath = GetPluginPath(dlFile.ProjectPath, dlFile.CompatibilityFilename);

                                    if (File.Exists(compatibilityFilePath))
                                    {
                                        DownloadPluginCompatibilityFromLocalFile(dlFile, compatibilityFilePath);
                                    }
                                    else
                                    {
                                        DownloadPluginCompatibilityFromServer(fileEndpoint, wc, dlFile);
                                    }
                                }
                                else
                                {
                                    DownloadPluginCompatibilityFromServer(fileEndpoint, wc, dlFile);
                                }
                            }

                            // Example: endpoint E/ and Version 4 for "Reports.zip" put hash and
                            // archive under E/Reports/4/, while Version 0 leaves them directly
                            // under E/.
                            if (dlFile.Version > 0)
                            {
                                versionPath = $"{pluginName}/{dlFile.Version}/";
                            }

                            if (dlFile.CheckVersion)
                            {
                                // CheckVersion is cleared so a later call with the same objects
                                // skips both the compatibility and the hash fetch.
                                DownloadVersionFromServer(fileEndpoint, wc, dlFile, versionPath);
                                dlFile.CheckVersion = false;
                            }

                            if (dlFile.DownloadRequired)
                            {
                                DownloadDLLFromServer(fileEndpoint, wc, dlFile, versionPath);
                            }
                        }
                    } // using webclient
                }
                catch (Exception ex)
                {
                    // The per-file helpers catch their own download errors, but anything else,
                    // such as a failing local compatibility read, ends the loop here for all
                    // remaining files; the list is returned either way.
                    Log.Error(this, "Fehler beim Download der Plugin-Dateien", ex, nameof(DownloadMultipleFromBlob));
                } // try catch

                return files;
            });
        } // end DownloadMultipleFromBlob

        /// <summary>
        /// Returns an empty string for a missing file, which never equals a non-empty server hash.
        /// </summary>
        private string ReadFileText(string path)
        {
            if (File.Exists(path))
            {
                return File.ReadAllText(path);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns 0 both for a missing file and for text that is not an integer, since TryParse
        /// leaves 0 on failure.
        /// </summary>
        private int ReadVersionFile(string path)
        {
            int version = 0;

            if (!File.Exists(path))
            {
                return 0;
            }

            int.TryParse(File.ReadAllText(path), out version);
            return version;
        }

        /// <summary>
        /// Pfadbestimmung im lokalen Plugin-Verzeichnis. Das Verzeichnis wird bei Bedarf angelegt.
        /// </summary>
        private string GetPluginPath(string subDirectory = null, string fileName = null)
        {
            // Parts are joined exactly as given, with a separator only after resourceDirectory, so
            // any separator between subDirectory and fileName must already be part of one of them.
            // Only the directory part is created, never a folder named by fileName.
            string path = Path.GetFullPath(this.resourceDirectory) + "\\";

            if (subDirectory != null)
            {
                path = path + subDirectory;
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            if (fileName != null)
            {
                path = path + fileName;
            }

            return path;
        }

        /// <summary>
        /// Unlike the server variant this has no catch, so a failure reading the file propagates to
        /// DownloadMultipleFromBlob.
        /// </summary>
        private void DownloadPluginCompatibilityFromLocalFile(DownloadFile dlFile, string compatibilityFileName)
        {
            Log.Debug(this, "Lese die Kompatibilitätsinformation zu " + dlFile.FileName + " aus " + compatibilityFileName, null, nameof(DownloadPluginCompatibilityFromLocalFile));

            string compatibilityXml = File.ReadAllText(compatibilityFileName);
            string clientVersion = GetClientVersion();

            dlFile.Version = ParseCompatibilityXml(compatibilityXml, dlFile.FileName, clientVersion);
        }

        /// <summary>
        /// Lädt das Plugin-Archiv herunter, entpackt es in das Plugin-Verzeichnis und schreibt Hash- und Versionsdatei.
        /// </summary>
        private void DownloadDLLFromServer(string storageEndpoint, WebClient wc, DownloadFile dlFile, string interfacePath)
        {
            // These paths are computed before the directory is deleted; GetPluginPath inside
            // DownloadZipFile creates the directory again after the archive has been fetched.
            string pluginDirectory = GetPluginPath(dlFile.ProjectPath);
            string hashFilePath = GetPluginPath(dlFile.ProjectPath, dlFile.HashFileName);
            string versionFilePath = GetPluginPath(dlFile.ProjectPath, dlFile.VersionFilename);
            Uri accessUri = new Uri(string.Concat(storageEndpoint, interfacePath, dlFile.FileName));

            try
            {
                // Deleting the whole folder removes files that the new archive no longer contains.
                // If deleting fails, for example because a file is still in use, nothing is
                // downloaded and the old files stay.
                if (Directory.Exists(pluginDirectory))
                {
                    Directory.Delete(pluginDirectory, true);
                }

                DownloadZipFile(wc, accessUri, dlFile.FileName, dlFile.ProjectPath);

                // Hash and version files are written only after extraction succeeded. After a
                // failure past the delete the hash file is missing, so DownloadFiles requests the
                // download again next time.
                File.WriteAllText(hashFilePath, dlFile.HashValue);
                File.WriteAllText(versionFilePath, dlFile.Version.ToString());
            }
            catch (Exception e)
            {
                Log.Error(this, $"Fehler beim Download der Dll {dlFile.ProjectPath} von {accessUri}", e, nameof(DownloadDLLFromServer));
            }
        }

        private void DownloadZipFile(WebClient wc, Uri accessUri, string zipFileName, string pluginName)
        {
            // The archive is stored under its own file name in the temp folder and deleted in
            // finally, whether or not extraction worked.
            var zipPath = $"{System.IO.Path.GetTempPath()}{zipFileName}";

            wc.DownloadFile(accessUri, zipPath);

            ICSharpCode.SharpZipLib.Zip.ZipFile file = null;
            string pluginDirectoryPrefix = Path.GetFullPath(GetPluginPath(pluginName));

            try
            {
                file = new ICSharpCode.SharpZipLib.Zip.ZipFile(File.OpenRead(zipPath));

                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in file)
                {
                    // Directory entries are skipped; only file entries are written.
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }

                    Log.Debug(this, $"Entpacke {zipEntry.Name} aus dem Archiv {zipFileName} ...", null, nameof(DownloadZipFile));

                    byte[] _bytes = new byte[4096];
                    var _s = file.GetInputStream(zipEntry);

                    var dlPluginFilePath = Path.GetFullPath(GetPluginPath(pluginName, zipEntry.Name));
                    // Both paths are normalized with GetFullPath, so ".." parts are resolved
                    // before the check. An entry is written only if its full path starts with the
                    // plugin folder, compared case-insensitively, and is longer than it; anything
                    // else is logged and skipped.
                    if (!dlPluginFilePath.StartsWith(pluginDirectoryPrefix, StringComparison.OrdinalIgnoreCase)
                        || dlPluginFilePath.Length == pluginDirectoryPrefix.Length)
                    {
                        Log.Warn(this, "Warning: Eintrag " + zipEntry.Name + " im Archiv " + zipFileName + " liegt außerhalb des Plugin-Verzeichnisses und wird übersprungen.", null, nameof(DownloadZipFile));
                        continue;
                    }

                    // File.OpenWrite does not truncate an existing file, so the old file is
                    // deleted first; otherwise a shorter new file would keep the old file's
                    // trailing bytes. If access is denied, the entry is skipped and the old file
                    // stays.
                    if (File.Exists(dlPluginFilePath))
                    {
                        try
                        {
                            File.Delete(dlPluginFilePath);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            Log.Warn(this, "Warning: Kein Zugriff auf " + zipEntry.Name + " oder Pfad ist nicht korrekt! Error: " + ex.Message, null, nameof(DownloadZipFile));
                            continue;
                        }
                    }

                    using (System.IO.FileStream fileStream = File.OpenWrite(dlPluginFilePath))
                    {
                        // Copies the entry in 4096-byte chunks through the buffer created above.
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(_s, fileStream, _bytes);
                    }

                    Log.Debug(this, $"Entpacke {zipEntry.Name} aus dem Archiv {zipFileName} - fertig", null, nameof(DownloadZipFile));
                }
            }
            finally
            {
                if (file != null)
                {
                    // With IsStreamOwner set, Close also closes the stream from File.OpenRead,
                    // which releases the temp archive so it can be deleted below.
                    file.IsStreamOwner = true;
                    file.Close();
                }

                if (File.Exists(zipPath))
                {
                    File.Delete(zipPath);
                }
            }
        }

        /// <summary>
        /// Reads the hash file of the versioned folder as text into HashValue. On failure HashValue
        /// keeps its earlier value and the error is logged.
        /// </summary>
        private static void DownloadVersionFromServer(string storageEndpoint, WebClient wc, DownloadFile dlFile, string interfacePath)
        {
            Uri versionUri = new Uri(string.Concat(storageEndpoint, interfacePath, dlFile.HashFileName));

            try
            {
                dlFile.HashValue = wc.DownloadString(versionUri);
            }
            catch (Exception e)
            {
                Log.Error(typeof(ClientPluginLoader), $"Fehler beim Download der Versionsinformation des Plugins {dlFile.ProjectPath} von {versionUri}", e, nameof(DownloadVersionFromServer));
            }
        }

        private void DownloadPluginCompatibilityFromServer(string storageEndpoint, WebClient wc, DownloadFile dlFile)
        {
            // The compatibility file is read from the endpoint root, not from a version folder,
            // since the version is only known after parsing it.
            Uri compatibilityUri = new Uri(storageEndpoint + dlFile.CompatibilityFilename);

            try
            {
                string clientVersion = GetClientVersion();
                string compatibilityXml = wc.DownloadString(compatibilityUri);

                dlFile.Version = ParseCompatibilityXml(compatibilityXml, dlFile.FileName, clientVersion);
            }
            catch (Exception e)
            {
                // Any failure sets Version to 0, so the hash and archive are then read from the
                // endpoint root. A 404 response is logged as a warning, every other failure as an
                // error.
                dlFile.Version = 0;

                string _err = "Die Kompatibilitätsdatei ist nicht vorhanden: " + compatibilityUri?.ToString();
                WebException webException = e as WebException;

                if (webException?.Response is HttpWebResponse response && response.StatusCode == HttpStatusCode.NotFound)
                {
                    Log.Warn(this, _err, null, nameof(DownloadPluginCompatibilityFromServer));
                }
                else
                {
                    Log.Error(this, _err, null, nameof(DownloadPluginCompatibilityFromServer));
                }
            }
        }

        private string GetClientVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
