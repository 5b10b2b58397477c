/*
 * Keeps per-object, per-user settings in named memory-mapped files so they can be looked up by
 * database object name. CObjectSetting holds flags and serialized detail and list strings, and
 * CObjectSettings writes and reads it through CMmfHelper. Each file name joins the object name,
 * the login user name and the server name with dots turned into underscores. For example, object
 * "Orders", user "user1" and server "srv.local" give
 * IPFF_DetailWindowObjectDef_Orders_user1_srv_local. Reads and writes of the same key must build
 * that name the same way in all four methods.
 */
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.ServerConnector.Cache
{
  /// <summary>
  /// The KnownType attribute lets the serializer handle an ActiveSetting stored behind the
  /// IActiveSetting member.
  /// </summary>
  [DataContract]
  [KnownType(typeof(ServerConnector.ActiveSetting))]
  public class CObjectSetting
  {
    private bool _bUserHasFormularV2 = false;
    private bool _bUserHasFormular   = false;
    private string _sSerializedDetails = null;
    private string _sSerializedList    = null;
    private IActiveSetting _activeSetting = null;
    private Dictionary<string, string> Cache { get; set; }

    [DataMember]
    public bool BUserHasFormularV2
    {
      get { return _bUserHasFormularV2; }
      set { _bUserHasFormularV2 = value; }
    }

    [DataMember]
    public bool BUserHasFormular
    {
      get { return _bUserHasFormular; }
      set { _bUserHasFormular = value; }
    }

    [DataMember]
    public string CurrentSettingDetail
    {
      get { return _sSerializedDetails; }
      set
      {
        _sSerializedDetails = value;
      }
    }

    [DataMember]
    public string CurrentSettingList
    {
      get { return _sSerializedList; }
      set
      {
        _sSerializedList = value;
      }
    }

    [DataMember]
    public IActiveSetting ActiveSettingList
    {
      get { return _activeSetting; }
      set
      {
        _activeSetting = value;
      }
    }

    /// <summary>
    /// Whether the user has a standard layout stored for the object (set when the desktop loads its settings).
    /// </summary>
    [DataMember]
    public bool HasStandardLayout { get; set; }

    /// <summary>
    /// Whether the user has a design setting stored for the object.
    /// </summary>
    [DataMember]
    public bool HasDesignSetting { get; set; }

    /// <summary>
    /// Drops the serialized strings, the active setting and the private dictionary so the instance
    /// holds no references after use.
    /// </summary>
    public void Dispose()
    {
      CurrentSettingDetail = null; 				
      CurrentSettingList = null;
      ActiveSettingList = null;
      if (Cache != null) { Cache.Clear(); }
      Cache        = null;
    }
  }

  public class CObjectSettings
  {
    private readonly IServerConnector _serverConnector;
    public CObjectSettings(IServerConnector connector)
    {
      _serverConnector = connector;
    }

    private int _count = 0;
    public int Count
    {
      get { return _count; }
      set
      {
        _count = value;
      }
    }

    /// <summary>
    /// Returns true and a setting only when a readable entry exists and holds detail or list data;
    /// otherwise dwo is null.
    /// </summary>
    public bool TryGetValue(string databaseObjectName, out CObjectSetting dwo)
    {
      bool bRC = false;
      string sMMFName = string.Format(@"IPFF_DetailWindowObjectDef_{0}_{1}_{2}"
                                     , databaseObjectName
                                     , _serverConnector.LoginData.Username
                                     , _serverConnector.LoginData.Server.Replace('.', '_'));

      // Returns early when no mapping exists, so ReadObjectFromMMF is called only for an existing
      // name.
      if (!CMmfHelper.MMFExists(mmfFile: sMMFName)) { dwo = null; return false; }

      try
      {
        dwo = CMmfHelper.ReadObjectFromMMF(mmfFile: sMMFName) as CObjectSetting;
        if (dwo == null) { bRC = false; }
        else
        {
          // An entry with both the detail and the list null counts as missing, so the caller gets
          // null instead of an empty setting.
          if (dwo.CurrentSettingDetail != null) { bRC = true; }
          else if (dwo.CurrentSettingList != null) { bRC = true; }
          else { dwo = null; bRC = false; }
        }
      }
      catch (Exception ex)
      {
        // Read or cast failures are logged and reported as a miss rather than thrown to the
        // caller.
        Log.Error(o: this, ex: ex, message: "TryGetValue() failed");
        dwo = null;
        bRC = false;
      }
      return bRC;
    }

    /// <summary>
    /// Checks only that the mapping exists, so it can return true for an entry that TryGetValue
    /// rejects as empty.
    /// </summary>
    public bool ContainsKey(string databaseObjectName)
    {
      bool bRC = false;
      try
      {
        var sMMFName = string.Format(@"IPFF_DetailWindowObjectDef_{0}_{1}_{2}"
                , databaseObjectName
                , _serverConnector.LoginData.Username
                , _serverConnector.LoginData.Server.Replace('.', '_'));
        bRC = CMmfHelper.MMFExists(mmfFile: sMMFName);
      }
      catch (Exception ex)
      {
        Log.Error(o: this, ex: ex, message: "FAILED: CIPFF_MainForm::ContainsKey()");
        bRC = false;
      }
      return bRC;
    }

    /// <summary>
    /// Count grows on each Add call in this instance, even when the same name is written again.
    /// </summary>
    public void Add(string databaseObjectName, CObjectSetting detailWindowObject)
    {
      int count = Count;
      Count = count + 1;
      string sMMFName = string.Format(@"IPFF_DetailWindowObjectDef_{0}_{1}_{2}"
                                    , databaseObjectName
                                    , _serverConnector.LoginData.Username
                                    , _serverConnector.LoginData.Server.Replace('.', '_'));
      CMmfHelper.WriteObjectToMMF(mmfFile: sMMFName, objectData: detailWindowObject);
    }

    /// <summary>
    /// Writes under the same name as Add but leaves Count unchanged.
    /// </summary>
    public void Set(string databaseObjectName, CObjectSetting detailWindowObject)
    {
      string sMMFName = string.Format(@"IPFF_DetailWindowObjectDef_{0}_{1}_{2}"
                                    , databaseObjectName
                                    , _serverConnector.LoginData.Username
                                    , _serverConnector.LoginData.Server.Replace('.', '_'));
      CMmfHelper.WriteObjectToMMF(mmfFile: sMMFName, objectData: detailWindowObject);
    }
  }
}
