/*
 * Builds per-user folder paths for temp, roaming and local app data, a shared data folder and the
 * application base directory, creating each folder when it is requested. An edition name is
 * appended to most folder names so that editions do not share files. It is worked out once, from
 * clientName.txt in the base directory or from where that directory sits under local app data.
 * SetLoginData should run before GetTempPathPerConnection so that ConnectionPath separates logins.
 * Paths requested with deleteOnClose are only collected in DirectoriesToDelete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.Utils.Helpers
{
    [UsedByPlugins]
    public sealed class DirectoryProvider
    {
        /// <summary>
        /// Single shared instance, created in the static constructor. The private constructor keeps
        /// other code from making more.
        /// </summary>
        private static readonly DirectoryProvider instance;

        private List<string> m_DirectoriesToDelete;

        private string m_ClientName;

        static DirectoryProvider()
        {
            instance = new DirectoryProvider();
            // Until SetLoginData runs, per-connection temp paths end at the edition folder,
            // because the empty string adds no segment.
            ConnectionPath = "";
        }

        private DirectoryProvider()
        {
        }

        public static DirectoryProvider Instance => instance;

        public static string ClientNameProduction => "LOGISTIC-DISPATCH";

        public static string ClientNameTest => "LOGISTIC-DISPATCH_TEST";

        public static string ClientNameDevelopment => "LOGISTIC-DISPATCH_UNSTABLE";

        public static void SetLoginData(string server, string port, string language, string username)
        {
            // Every character other than ASCII letters, digits, dot and hyphen becomes an
            // underscore. For example, "srv 1", "443", "cs", "a@b" gives "srv_1_443_cs_a_b".
            // Backslashes are replaced too, so the result stays a single folder name.
            var reg = new Regex(@"[^a-zA-Z0-9\.\-]");
            ConnectionPath = reg.Replace(server + "_" + port + "_" + language + "_" + username, "_");
        }

        public string LogRootPath { get; set; }

        /// <summary>
        /// Created on first access. Callers read this list and act on it; nothing in this class
        /// removes entries or deletes folders.
        /// </summary>
        public List<string> DirectoriesToDelete
        {
            get
            {
                if (m_DirectoriesToDelete == null)
                {
                    m_DirectoriesToDelete = new List<string>();
                }

                return m_DirectoriesToDelete;
            }
        }

        /// <summary>
        /// Reading this triggers the one-time client name lookup, including its file access and
        /// logging.
        /// </summary>
        public bool IsDevelopmentClient => ClientName == ClientNameDevelopment;

        /// <summary>
        /// Resolved on first read and cached in m_ClientName, so the file and folder checks run
        /// only once per process.
        /// </summary>
        private string ClientName
        {
            get
            {
                if (m_ClientName == null)
                {
                    // GetApplicationPath creates the base directory if it is missing and returns
                    // it with a trailing backslash.
                    var programdataDir = Path.GetFullPath(GetApplicationPath());

                    Log.Info(this, $"Programdata dir: {programdataDir}", null, LogSender.TTLog);

                    var nameFile = Path.Combine(programdataDir, "clientName.txt");

                    if (File.Exists(nameFile))
                    {
                        var foundClientNameInFile = File.ReadAllText(nameFile);

                        // The whole file text must match exactly. A trailing newline, spaces or
                        // different case matches no case, and the folder-based rule below is tried
                        // instead.
                        switch (foundClientNameInFile)
                        {
                            case "production":
                                m_ClientName = ClientNameProduction;
                                break;
                            case "test":
                                m_ClientName = ClientNameTest;
                                break;
                            case "dev":
                                m_ClientName = ClientNameDevelopment;
                                break;
                        }

                        if (m_ClientName != null)
                        {
                            Log.Info(this, $"File found: {nameFile}", null, LogSender.TTLog);
                        }
                        else
                        {
                            Log.Info(this, $"File {nameFile} contains no known client name", null, LogSender.TTLog);
                        }
                    }
                    else
                    {
                        Log.Info(this, $"File {nameFile} not found", null, LogSender.TTLog);
                    }

                    // Reached when the file is missing or holds an unknown value.
                    if (m_ClientName == null)
                    {
                        var appDir = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Velrinex Logistic"));

                        // Only a base directory strictly below the local "Velrinex Logistic"
                        // folder yields a name. The prefix test is ordinal and case-sensitive.
                        if (programdataDir.Length > appDir.Length && programdataDir.StartsWith(appDir))
                        {
                            Log.Info(this, $"Local app data: {appDir}", null, LogSender.TTLog);
                            // The remainder after the prefix becomes the name, with separators
                            // kept. Example: ".../Velrinex Logistic/X/" gives "\X\" on Windows.
                            m_ClientName = programdataDir.Substring(appDir.Length, programdataDir.Length - appDir.Length);
                        }
                        else
                        {
                            // Any other location, including a base directory equal to the app
                            // folder itself, is treated as the development edition.
                            Log.Info(this, "Client name -> development", null, LogSender.TTLog);
                            m_ClientName = ClientNameDevelopment;
                        }
                    }

                    Log.Info(this, $"ClientName: {m_ClientName}", null, LogSender.TTLog);
                }

                return m_ClientName;
            }
        }

        public static string ConnectionPath { get; set; }

        public string GetTempPath(string subfolders = null)
        {
            // No client name is appended here, so all editions share this temp folder.
            var path = Path.Combine(Path.GetTempPath(), "Velrinex Logistic");

            path = CombinePaths(path, subfolders);

            return path;
        }

        public string GetTempPathPerConnection(string subfolders = null, bool deleteOnClose = false)
        {
            // The client name is appended to "Velrinex Logistic" with no separator, so each
            // edition gets its own sibling folder. ConnectionPath then separates logins.
            var path = Path.Combine(Path.GetTempPath(), "Velrinex Logistic" + ClientName + "\\" + ConnectionPath);

            path = CombinePaths(path, subfolders);

            if (deleteOnClose)
            {
                // The path is added again on each call, so the list can hold duplicates.
                DirectoriesToDelete.Add(path);
            }

            return path;
        }

        public string GetAppdataPath(string subfolders = null)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Velrinex Logistic" + ClientName);

            path = CombinePaths(path, subfolders);

            return path;
        }

        public string GetLocalAppdataPath(string subfolders = null)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Velrinex Logistic" + ClientName);

            path = CombinePaths(path, subfolders);

            return path;
        }

        [UsedByPlugins]
        public string GetDataPath(string subfolders = null)
        {
            // No client name is appended, so every edition uses the same folder.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Logistic.Game");

            path = CombinePaths(path, subfolders);

            return path;
        }

        public string GetApplicationPath(string subfolders = null)
        {
            var path = AppDomain.CurrentDomain.BaseDirectory;

            path = CombinePaths(path, subfolders);

            return path;
        }

        /// <summary>
        /// Joins the optional subfolders onto the path, creates the result if it does not exist,
        /// and returns it with a trailing backslash.
        /// </summary>
        private string CombinePaths(string path, string folders)
        {
            string finalPath = path;
            if (folders != null)
            {
                // A leading backslash would make Path.Combine treat folders as rooted and drop
                // path. Only one is stripped, so "\a" gives "C:\T\a\" from "C:\T", while "\\a" or
                // "C:\x" still override path.
                if (folders.StartsWith("\\"))
                {
                    folders = folders.Substring(1, folders.Length - 1);
                }

                finalPath = Path.Combine(path, folders);
            }

            if (!Directory.Exists(finalPath))
            {
                Directory.CreateDirectory(finalPath);
            }

            // The separator is hard-coded as a backslash, so callers can append a file name
            // directly.
            if (!finalPath.EndsWith("\\"))
            {
                finalPath = finalPath + "\\";
            }

            return finalPath;
        }
    }
}
