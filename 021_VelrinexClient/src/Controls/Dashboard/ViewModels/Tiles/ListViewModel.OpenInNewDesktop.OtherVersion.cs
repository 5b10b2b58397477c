/*
 * Opens the list tile's grid in a new desktop window and runs a Lua script with a prefix,
 * returning its result, or a finished task's result, cast to the requested type. Both methods rely
 * on Owner.
 */
using DevExpress.Mvvm;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public partial class ListViewModel : RefreshableTileViewModel
    {
        private async Task OpenInNewDesktopAsync()
        {
            // Only a VelrinexDesktop owner can open a new window; for any other owner nothing
            // happens.
            var owner = Owner as VelrinexDesktop;
            if (owner == null)
                return;

            var desktop = await owner.CreateWindowAsync(null, null);
            // The grid is loaded into the new window, with TaskHelpers.Execute wrapping the load.
            await TaskHelpers.Execute(desktop, () => LoadGridAsync(desktop), true);
        }

        private async Task<T> RecordOrList<T>(IServerConnector connector, string luaScript) where T : class
        {
            try
            {
                // LuaScriptPrefix goes before the caller's script, and only the first returned
                // value is used.
                var result = (await LuaEngine.QueryExecute(LuaContext.Create(Owner.Session, connector, Owner, Document.Menu), LuaScriptPrefix + luaScript, "ListTile", resolveVariables: true))[0];
                if (result != null)
                {
                    if (result is ILuaTask task)
                    {
                        if (!task.Complete)
                        {
                            task.TaskCompleted += OnLuaTaskCompleted<T>;
                            // Completion is checked again after subscribing, so a task that
                            // finished in between still yields its Result; if it is still running,
                            // the task object itself is cast to T.
                            if (!task.Complete)
                            {
                                return result as T;
                            }
                        }

                        return task.Result as T;
                    }

                    return result as T;
                }
                else
                    return null;
            }
            catch (Exception Exception)
            {
                string message = LogMessagePrefix + TileCaption + "Error within Helpers.TaskHelpers.Execute with LuaScript:" + Exception.Message;
                // Any exception is logged as an error and returned as null, just like a null
                // script result.
                Velrinex.Logging.Log.Write(this, Exception, message, true, global::Common.Logging.LogLevel.Error, "174226");
                return null;
            }
        }
    }
}
