/*
 * Holds the values a client signs in with as plain settable properties: server, port, database,
 * credentials, language and client flags. The defaults are empty strings, "Default" for the
 * database, and plugin loading switched on. InboxDirectory is the only computed member. It is
 * rebuilt on every read from the documents directory reported by the IO factory plus Server and
 * Port, so changing either one changes the inbox path. LoginCompleted and IsDesktopClient are
 * flags that nothing here sets.
 */
using System;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Types;

namespace Velrinex.Client.Common.ServerConnector
{
  public class LoginData : ILoginData
  {
    private string automaticLogoffAfter = string.Empty;
    private string database = "Default";
    private string language = string.Empty;
    private bool loadPlugins = true;
    private string password = string.Empty;
    private string port = string.Empty;
    private bool previewVersion;
    private string server = string.Empty;
    private string username = string.Empty;


    public string AutomaticLogoffAfter
    {
      get => automaticLogoffAfter;
      set
      {
        automaticLogoffAfter = value;
      }
    }

    public string Database
    {
      get => database;
      set
      {
        database = value;
      }
    }

    /// <summary>
    /// Example: with Server "host" and Port "8080", the path ends in host, 8080 and Inbox joined by
    /// backslashes before ReplaceDevelopmentDirectory runs. An empty Server or Port leaves an empty
    /// segment in the path.
    /// </summary>
    public string InboxDirectory => ReplaceDevelopmentDirectory(IO.Factory.CreateDirectoryHandler()
                                                                   .GetDocumentsVelrinexDirectory()
                                                                + "\\" + Server + "\\" + Port + "\\Inbox");

    public string Language
    {
      get => language;
      set
      {
        language = value;
      }
    }


    public bool LoadPlugins
    {
      get => loadPlugins;
      set
      {
        loadPlugins = value;
      }
    }

    public string Password
    {
      get => password;
      set
      {
        password = value;
      }
    }

    public string Port
    {
      get => port;
      set
      {
        port = value;
      }
    }

    public bool PreviewVersion
    {
      get => previewVersion;
      set
      {
        previewVersion = value;
      }
    }

    public string Server
    {
      get => server;
      set
      {
        server = value;
      }
    }

    public string Username
    {
      get => username;
      set
      {
        username = value;
      }
    }

    /// <summary>
    /// Kind of client that signs in (the server interface sets "Desktop").
    /// </summary>
    public string ClientType { get; set; }

    public bool IsDesktopClient { get; set; }

    public bool LoginCompleted { get; set; }


    /// <summary>
    /// Compares the OS name from the directory handler with exactly "Windows", so any other
    /// spelling counts as not Windows.
    /// </summary>
    private static bool IsWindowsSystem()
    {
      return VelrinexConvert.ToBoolean(IO.Factory.CreateDirectoryHandler().GetOs() == "Windows");
    }

    private string ReplaceDevelopmentDirectory(string returnValue)
    {
      if (!IsWindowsSystem())
        return returnValue;

      return returnValue.Replace("\\", "/");

    }
  }
}
