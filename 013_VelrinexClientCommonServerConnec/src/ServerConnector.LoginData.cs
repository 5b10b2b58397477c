/*
 * Loads and saves the user's login settings as a small XML file in the application's data
 * directory, and exposes them and a few other connection objects through properties on the
 * connector. LoadLoginData reads the file element by element into a fresh LoginData, or fills
 * defaults when the file is absent, then normalizes the logoff interval. SaveLoginData writes the
 * same element names back, so the two methods must agree on names and value formats. IsOffline
 * combines an explicit flag with network availability, and the RegisterSession overloads only
 * forward to RegisterSessionInternal.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils.Interfaces;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Indexing;
using Velrinex.Client.Common.Json;
using Velrinex.Types;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        #region Public Properties
        /// <summary>
        /// Always replaces LoginData with a new object, so callers see file values, built-in
        /// defaults, or whatever was read before an error.
        /// </summary>
        public void LoadLoginData()
        {
            // Assigned before any file access so that even a failed read leaves a non-null
            // LoginData whose unread fields keep their constructor values.
            LoginData = new LoginData();
            try
            {
                try
                {
                    var ld = Velrinex.Client.Common.IO.Factory.CreateFileHandler();

                    string file;

                    // The path is the data directory and file name joined by plain string
                    // concatenation, the same way SaveLoginData builds it, so both methods reach
                    // the same file.
                    file = Velrinex.Client.Common.IO.Factory.CreateDirectoryHandler().GetAppDataVelrinexDirectory() +
                           LoginDataFileName;

                    if (ld.Exists(file))
                        using (var filestream =
                            ld.Open(file))
                        {
                            using (XmlReader loginData = XmlReader.Create(filestream))
                            {
                                while (loginData.Read())
                                {
                                    // Skips declarations, whitespace and end tags; the root
                                    // LoginData element and any unknown element fall through to
                                    // the default branch and are ignored.
                                    if (loginData.NodeType != XmlNodeType.Element)
                                        continue;
                                    switch (loginData.Name)
                                    {
                                        case "Server":
                                            LoginData.Server = loginData.ReadElementContentAsString();
                                            break;
                                        case "Port":
                                            LoginData.Port = loginData.ReadElementContentAsString();
                                            break;
                                        case "Username":
                                            LoginData.Username = loginData.ReadElementContentAsString();
                                            break;
                                        case "Password":
                                            LoginData.Password = loginData.ReadElementContentAsString();
                                            break;
                                        case "Database":
                                            LoginData.Database = loginData.ReadElementContentAsString();
                                            break;
                                        case "AutomaticLogoff":
                                            LoginData.AutomaticLogoffAfter = loginData.ReadElementContentAsString();
                                            break;

                                        case "PreviewVersion":
                                            // PreviewVersion and LoadPlugins are written with
                                            // bool.ToString ("True" or "False"), so
                                            // VelrinexConvert.ToBoolean has to accept that form
                                            // for a round trip.
                                            LoginData.PreviewVersion = VelrinexConvert.ToBoolean(loginData.ReadElementContentAsString());
                                            break;
                                        case "Language":
                                            LoginData.Language = loginData.ReadElementContentAsString();
                                            break;
                                        case "LoadPlugins":
                                            LoginData.LoadPlugins = VelrinexConvert.ToBoolean(loginData.ReadElementContentAsString());
                                            break;
                                        default:
                                            continue;
                                    }
                                }
                            }
                        }
                    else
                    {
                        // Used only when no file exists yet, giving a first run a fixed server and
                        // port, an empty user name, a 15-hour logoff and plugins enabled.
                        LoginData.Server = "192.168.178.2";
                        LoginData.Port = "6500";
                        LoginData.Username = string.Empty;
                        LoginData.AutomaticLogoffAfter = "15:00:00";
                        LoginData.LoadPlugins = true;
                    }
                }
                finally
                {
                    // Runs whether the file was read, missing, or failed partway, so the debugger
                    // override and logoff checks apply in every case.
                    if (LoginData != null)
                    {
                        if (System.Diagnostics.Debugger.IsAttached)
                            LoginData.PreviewVersion = true;
                    }
                    // A blank or unparsable logoff value is reset to "15:00:00", which TimeSpan
                    // reads as 15 hours; for example "abc" fails TryParse and becomes "15:00:00".
                    if (LoginData.AutomaticLogoffAfter.Trim().Length == 0) LoginData.AutomaticLogoffAfter = "15:00:00";

                    if (!TimeSpan.TryParse(LoginData.AutomaticLogoffAfter, out TimeSpan d))
                    {
                        LoginData.AutomaticLogoffAfter = "15:00:00";
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the method never throws and LoginData keeps
                // the values read before the failure.
                Log.Error(this, e, "Unable to load login data from file " + "");
            }
        }

        /// <summary>
        /// Plain accessor over _lastServerAccessDatabaseObject; nothing is opened or validated on
        /// get or set.
        /// </summary>
        public ILocalDatabaseConnection LocalDatabaseConnection
        {
            get { return _lastServerAccessDatabaseObject; }
            set { _lastServerAccessDatabaseObject = value; }
        }
        public ILoginData LoginData
        {
            get { return _loginData; }
            set { _loginData = value; }
        }
        /// <summary>
        /// Reports offline when the flag is set or no network is available, but a localhost
        /// connection never reports offline; for example _isOffline true with IsLocalHost true
        /// returns false.
        /// </summary>
        public bool IsOffline
        {
            get
            {
                if (_isOffline || !IsNetworkAvailable)
                    return !IsLocalHost;
                return false;
            }
            set { _isOffline = value; }
        }
        public IPluginObjects PluginObjects
        {
            get { return _pluginObjects; }
            set { _pluginObjects = value; }
        }
        #endregion




        /// <summary>
        /// Forwards to RegisterSessionInternal with false and null for its extra arguments, passing
        /// the client GUID through.
        /// </summary>
        public async Task RegisterSession(string database, string automaticLogoffAfter, string username, string password, string language,
            string applicationType, Guid? clientGuid)
        {
            await RegisterSessionInternal(database, automaticLogoffAfter, username, password, language, applicationType, false, null, clientGuid);
        }

        public async Task RegisterSession(string database, string automaticLogoffAfter, string username, string password, string language,
            string applicationType, bool bFast = false, Guid? clientGuid = null)
        {
            await RegisterSessionInternal(database, automaticLogoffAfter, username, password, language, applicationType, false, null, clientGuid);
        }

        #region SimpleSQLStuff

        #endregion
        /// <summary>
        /// Writes the current login settings to the same file LoadLoginData reads, creating the
        /// data directory first; any error is logged and not rethrown.
        /// </summary>
        public void SaveLoginData(ILoginData ld)
        {
            try
            {
                Velrinex.Client.Common.IO.IDirectory di = Velrinex.Client.Common.IO.Factory.CreateDirectoryHandler();
                Velrinex.Client.Common.IO.IFile f = Velrinex.Client.Common.IO.Factory.CreateFileHandler();
                // Ensures the directory exists so the later file creation does not fail on a first
                // run.
                di.Create(di.GetAppDataVelrinexDirectory());


                var file = di.GetAppDataVelrinexDirectory() +
                           LoginDataFileName;


                {
                    // Indentation puts whitespace between elements, which keeps the
                    // element-by-element read in LoadLoginData lined up with one element per pass.
                    XmlWriterSettings settings = new XmlWriterSettings
                    {
                        Indent = true,
                        Encoding = Encoding.UTF8
                    };
                    using (var fileStream = f.Create(file))
                    {
                        // The writer is not disposed, so the explicit Flush below is what pushes
                        // buffered content into the stream before the stream's using block closes
                        // it.
                        var xmlWriter = XmlWriter.Create(fileStream, settings);
                        xmlWriter.WriteStartDocument(false);
                        xmlWriter.WriteStartElement("LoginData");
                        xmlWriter.WriteElementString("Server", ld.Server);
                        xmlWriter.WriteElementString("Port", ld.Port);
                        xmlWriter.WriteElementString("Username", ld.Username);
                        xmlWriter.WriteElementString("AutomaticLogoff", ld.AutomaticLogoffAfter);

                        xmlWriter.WriteElementString("Language", ld.Language);

                        xmlWriter.WriteElementString("LoadPlugins", ld.LoadPlugins.ToString());
                        xmlWriter.WriteElementString("PreviewVersion", ld.PreviewVersion.ToString());

                        xmlWriter.WriteEndElement();
                        // Without this flush the file could be left empty or truncated when the
                        // stream is disposed.
                        xmlWriter.Flush();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(this, e, "Unable to save login data to file");
            }
        }

        /// <summary>
        /// Plain accessor over _server; setting it opens or checks no connection.
        /// </summary>
        public ITcpConnector Server
        {
            get { return _server; }
            set { _server = value; }
        }
    }
}
