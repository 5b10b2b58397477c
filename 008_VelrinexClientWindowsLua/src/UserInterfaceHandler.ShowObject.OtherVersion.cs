/*
 * Opens a dashboard for a named database on behalf of a Lua call and returns the loader's grid
 * result. It sets up a Lua engine and desktop first. It then turns a Lua table of pair tables into
 * named parameters and, when a list design name is given, looks up that design and attaches it as
 * a setting. After an access check it opens a message window and runs the dashboard load inside
 * it. One DashboardLoader instance carries the parameters, object, setting and desktop through
 * every step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Windows.Controls.Lua;

namespace Velrinex.Client.Windows.Lua
{
    using System;
  
    public partial class UserInterfaceHandler : IUserInterface
    {
        #region <......  Funktionen  ......>
        public async Task<object> ShowObject( ILuaEngine engine, string databaseName, string caption, string listDesignName, object variables )
        {
            UserInterfaceHandler           uiHandler;
            DashboardLoader                loader;
            LuaEngine                      localEngine;
            VelrinexDesktop                  desktop;
            ILuaTable                      table;
            string                         infoA, infoB, infoC, infoD;

            uiHandler = this;

            loader = new DashboardLoader();

            // gridResult stays null on every early return, so a failed setup or a denied access
            // gives the caller null.
            loader.gridResult = null;

            localEngine = null;
            desktop     = null;

            // This passes "ShowDesktop" and true along with the engine and fills localEngine and
            // desktop by reference; on failure the method stops before reading any arguments.
            if ( !CommonFunctions.InitializeLuaEngine( uiHandler, engine, ref localEngine, ref desktop, true, "ShowDesktop" ) )
                return loader.gridResult;

            table = null;

            if (variables != null)
                table = LuaEngine.ConvertToILuaTable( variables );

            loader.parameters = new Dictionary<string, object>();

            if (table != null)
            {
                if (table.Keys.Count > 0)
                {
                    // Only values that are themselves Lua tables and pass HasPairTableStringCount
                    // are kept, and the outer table's keys are ignored; for example {{"id", 5}}
                    // yields the parameter "id" = 5.
                    var tablevariables = (
                         from object variable
                             in table.Values
                         where LuaEngine.IsLuaTable(variable)
                         select LuaEngine.ConvertToILuaTable( variable )
                        ).Where( HasPairTableStringCount );
                    foreach (var variable in tablevariables)
                    {
                        // Lua tables are 1-based, so index 1 is the name and index 2 the value;
                        // Dictionary.Add throws if two pairs share a name.
                        loader.parameters.Add(variable[1] as string, variable[2]);
                    }
                }
            }

            infoA = string.Empty;
            infoB = string.Empty;
            infoC = string.Empty;
            infoD = string.Empty;

            VelrinexServiceLocator.ServerConnector.GetDatabaseInformation( databaseName, ref infoA, ref infoB, ref infoC, ref infoD );

            // The same databaseName fills all three text arguments, and this object's Guid is the
            // one checked for access below.
            loader.velrinexObject  = new VelrinexObject( databaseName, databaseName, databaseName, false );
            loader.settingObject = null;

            if ( !string.IsNullOrEmpty( listDesignName ) )
            {
                ServerConnectorDataTable     objectTable;
                Velrinex.Database.cFilter      objectFilter;           
                cFieldNames                  fieldNames;
                SettingObjectModel           settingObject;

                fieldNames = new cFieldNames() { "Guid", "Name" };

                objectTable       = new ServerConnectorDataTable(VelrinexServiceLocator.ServerConnector, "design", fieldNames);

                objectFilter = new Velrinex.Database.cFilter();

                // The three comparisons are joined with And: designs of this database's Guid, with
                // an empty Caption and the given Name.
                objectFilter.GetFilters().Add(new Velrinex.Database.cFilterComparison( "Database", Velrinex.Types.eFieldComparison.Equals, VelrinexServiceLocator.ServerConnector.GetDatabaseGuid( databaseName )));

                objectFilter.GetFilters().Add(new cFilterComparison(eFieldConjunction.And, "Caption", eFieldComparison.Equals, ""));

                objectFilter.GetFilters().Add(new cFilterComparison(eFieldConjunction.And, "Name", eFieldComparison.Equals, listDesignName));

                var task = objectTable.ReadRecordsAsync( objectFilter );

                await task;

                // Only an exact single match becomes the setting; zero or several matches leave
                // settingObject null, and the dashboard loads without a design.
                if (objectTable.Count == 1)
                {
                    IDataRow designObject = objectTable[0];

                    settingObject = new SettingObjectModel();

                    settingObject.DesignGuid   = Convert.ToString( designObject["Guid"] );
                    settingObject.DesignName   = Convert.ToString( designObject["Name"] );
                    // Caption takes the design's Name field as well.
                    settingObject.Caption      = Convert.ToString( designObject["Name"] );
                    settingObject.SettingType  = SettingType.VARIABLES;

                    loader.settingObject = settingObject;
                }

                objectTable = null;
            }

            // Access is checked after the design lookup, so a denied user still triggers that
            // server read but sees no window.
            if ( !VelrinexServiceLocator.ServerConnector.HasAccess( loader.velrinexObject.Guid ) )
                return loader.gridResult;

            loader.grid = null;

            // The window returned here is kept in the loader so that LoadDashboardAsync, run next
            // inside it, can use it.
            loader.desktop = await desktop.ShowMessageAsync( caption, null );

            await loader.desktop.ExecuteAsync( new Func<Task>( loader.LoadDashboardAsync ), true );

            return     loader.gridResult;
        }

        #endregion
    }
}
