/*
 * Holds the setting data classes exposed by the server connector, two SQL helpers and the
 * connector's teardown. CreateConnection opens a connection from separate server, database and
 * credential values, and CreateStoredProcedure runs a create script on it. Dispose stops the login
 * check timer, clears this connector's object field cache, ends the server session if one is open
 * and clears CurrentConnector. IsObjectFieldNotCached reads the same per-connector cache that
 * Dispose clears.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Common.Utils.Timer;
using System;
using System.Data.Common;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Localization;
using Velrinex.Types;
using Velrinex.Client.Common.ServerConnector.SqlClient;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Indexing;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Types.UserMapping;
using Velrinex.Client.Common.Utils.AdminSettings;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Database;

[assembly: UsedByPlugins]
namespace Velrinex.Client.Common.ServerConnector
{
  public partial class ServerConnector : IServerConnector, IDisposable
  {
    #region Warum gibt es double intern und public Classen?

    /// <summary>
    /// KnownType lets DataContractSerializer accept EnumActiveSettingType values in this contract
    /// even though no member declares that type.
    /// </summary>
    [DataContract, KnownType(typeof(EnumActiveSettingType))]
    public class ActiveSetting : IActiveSetting
    {
      /// <summary>
      /// Defaults keep a new instance from serializing a null Name or an unset Type.
      /// </summary>
      public ActiveSetting()
      {
        Type = EnumActiveSettingTypeBase.Unknown;
        Name = string.Empty;
      }

      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public EnumActiveSettingTypeBase Type { get; set; }
    }

    public class ObjectDesignSetting : IObjectDesignSetting
    {
      /// <summary>
      /// New designs start with an empty Value and one print job for all records rather than one
      /// per record.
      /// </summary>
      public ObjectDesignSetting()
      {
        Value = string.Empty;
        NewPrintJobAfterEveryRecord = false;
      }

      public bool NewPrintJobAfterEveryRecord { get; set; }
      public string Value { get; set; }

      /// <summary>
      /// The parameters stored with a print design (the print manager keeps them with its cached setting).
      /// </summary>
      public object Parameters { get; set; }

      public string reportIdentifier { get; set; }
      public string datenbankObjectIdentifier { get; set; }
      public string reportName { get; set; }
      public ObjectDesignSettingData data { get; set; }
    }

    public class AfterDatabaseObjectChangedEventArgs : EventArgs, IAfterDatabaseObjectChangedEventArgs
    {
      public string DatabaseObjectName { get; set; }
    }


    #endregion

    #region sql

    /// <summary>
    /// The caller gets the connection already open and owns it, so it must close or dispose it; if
    /// Open throws, no connection is returned.
    /// </summary>
    internal ISqlConnection CreateConnection(string instance, string database, string userName, string password)
    {
      DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
      builder["server"] = instance;
      builder["Initial Catalog"] = database;
      builder["User ID"] = userName;
      builder["Pwd"] = password;
      ISqlConnection connection = SqlClientFactory.CreateConnection(builder.ConnectionString);
      connection.Open();
      return connection;
    }

    internal void CreateStoredProcedure(ISqlConnection connection, string create)
    {
      ISqlCommand command = SqlClientFactory.CreateSqlCommand(create, connection);
      // A timeout of zero removes the ADO.NET time limit, so a long create script is not cut off
      // midway.
      command.CommandTimeout = 0;
      command.ExecuteNonQuery();
    }

    #endregion

    #region Dispose

    public void Dispose()
    {
      // Stop the timer and unhook the handler before disposing it, so no further
      // OnUpdateTimerElapsed call runs against a connector being torn down.
      if (checkLoginThread != null)
      {
        checkLoginThread.Stop();
        checkLoginThread.Elapsed -= OnUpdateTimerElapsed;
      }

      var timerTmp = checkLoginThread;
      if (timerTmp != null)
        timerTmp.Dispose();
      checkLoginThread = null;

      // The cache is looked up per connector, so this clears only the object fields cached for
      // this instance.
      ServerDataCacheManager.GetCache(this).ObjectFields.Clear();
      PluginObjects = null;

      if (IsLoggedIn)
        AsyncHelper.Await(() => DeregisterSession());
      CurrentConnector = null;
    }



    #endregion

    #region IServerConnector Members

    #endregion

    static ServerConnector()
    {
      IsNetworkAvailableLastServerCheck = DateTime.MinValue;
      IsNetworkAvailableLockObject = new object();
      serverCalls = 0;
    }

    /// <summary>
    /// Returns true when the name is absent from this connector's cache, and so for every name once
    /// Dispose has cleared it.
    /// </summary>
    private bool IsObjectFieldNotCached(string name)
    {
      return !ServerDataCacheManager.GetCache(this).ObjectFields.ContainsKey(name);
    }
  }
}
