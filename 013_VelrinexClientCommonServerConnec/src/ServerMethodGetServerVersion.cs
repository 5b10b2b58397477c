/*
 * ServerVersionInfo holds the server's Version and a list of plugin-id and Version pairs, and
 * GetServerVersionMethod fills it from the server's JSON reply. ProcessResult returns an object on
 * every path. An error element is passed to ServerConnector.DoError, any exception is logged, and
 * fields that were not reached stay null.
 */
namespace Velrinex.Client.Common.ServerConnector
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Velrinex.Client.Common.DataLayer.ServerClasses;

    using Velrinex.Client.Common.Json;
    using Velrinex.Client.Common.DataLayer.Json;

    using Velrinex.Client.Common.Logging;

    public class ServerVersionInfo
    {
        private Version versServerVersion;
        public Version ServerVersion
        {
            get
            {
                return versServerVersion;
            }
            set
            {
                versServerVersion = value;
            }
        }

        private List<Tuple<string, Version>> lstPluginVersions;
        public List<Tuple<string, Version>> PluginVersions
        {
            get
            {
                return lstPluginVersions;
            }
            set
            {
                lstPluginVersions = value;
            }
        }
    }
    public class GetServerVersionMethod : ServerMethod<ServerVersionInfo>
    {
        public override Action<ServerVersionInfo> AfterAction { get; set; }
        public override ServerVersionInfo ProcessResult(string returnValue)
        {
            // Created before parsing so that an empty reply or a thrown exception still returns an
            // object, with ServerVersion and PluginVersions left null if they were not reached.
            ServerVersionInfo retValue = new ServerVersionInfo();
            try
            {
                if (returnValue.Length > 0)
                {
                    var jsonGetVersion = new JsonElement(returnValue);

                    // An error reply skips the server version but still falls through to the
                    // plugin section below.
                    if ( jsonGetVersion.Elements.Exists(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6752)) )
                    {
                        ServerConnector.DoError(ref returnValue, GetMethodCallParams().ToString());
                    }
                    else
                    {
                        retValue.ServerVersion = new Version(jsonGetVersion.Elements[PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(7050)].Value.ToString());
                    }

                    if ( jsonGetVersion.Elements.Exists( PluginInfoKeys.PluginInfo ) )
                    {
                        retValue.PluginVersions = new List<Tuple<string, Version>>();

                        string pluginID = string.Empty;

                        // Children are paired by order: a Name element sets the pending id, and
                        // the next Version after it completes a pair and clears the id. For
                        // children Name A, Version 1.2, Version 2.0, Name B, Version 3.1 the
                        // result is (A, 1.2) and (B, 3.1). The 2.0 entry is dropped, as is any
                        // Version before the first Name.
                        foreach ( var pluginElement in jsonGetVersion.Elements.First( e => e.Name == PluginInfoKeys.PluginInfo ).Elements )
                        {
                            if ( pluginElement.Name == PluginInfoKeys.Name )
                            {
                                pluginID = pluginElement.Value.ToString();
                            }
                            if ( pluginElement.Name == PluginInfoKeys.Version && pluginID != string.Empty )
                            {
                                var pluginVersion = new Version( pluginElement.Value.ToString() );
                                retValue.PluginVersions.Add( new Tuple<string, Version>( pluginID, pluginVersion ) );
                                pluginID = string.Empty;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A malformed version string makes new Version throw; the error is logged and the
                // pairs added so far are kept.
                Log.Error(this, e, "ExceptionGetServerVersionMethod");
            }
            return retValue;
        }
        public override MethodCallParams GetMethodCallParams()
        {
            return new Velrinex.Client.Common.Json.Json().GetMethodGetServerVersion().ToMethodCallParams();
        }
    }
}
