/*
 * Opens a list or detail view for a Lua script in a new desktop tab. Each method resolves the
 * calling engine's desktop, gathers what the view needs from the server connector and checks the
 * access right. It then opens a new desktop and loads the grid or detail view inside that
 * desktop's StartAction callback. The loaded object is returned to the script, or null when the
 * desktop cannot be resolved or access is denied.
 */
using Common.Logging;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Database;
using NLua;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Lua
{
    public partial class UserInterfaceHandler : IUserInterface
    {
        public async Task<object> OpenList(ILuaEngine engine, string databaseName, string caption, object filter)
        {
            LuaEngine luaEngine = null;
            VelrinexDesktop desktop = null;
            if (!TryGetDesktop(engine, ref luaEngine, ref desktop, true, "<unreadable>"))
                return null;

            cFilter FilterCopy = null;
            // A non-null filter is wrapped as a VelrinexLuaTable built from the LuaTable cast, and
            // this copy is what LoadGrid receives.
            if (filter != null) FilterCopy = new VelrinexLuaTable(filter as LuaTable);

            string firstValue = string.Empty;
            string secondValue = string.Empty;
            string thirdValue = string.Empty;
            string fourthValue = string.Empty;
            cServerConnector.serverConnector.GetObjectCaptions(databaseName, ref firstValue, ref secondValue, ref thirdValue, ref fourthValue);

            var msObj = new VelrinexObject(databaseName, databaseName, databaseName, false);
            if (!cServerConnector.serverConnector.HasAccessRight(msObj.ObjectName))
                return null;

            VelrinexDesktop newDesktop = await desktop.OpenNewDesktop(caption, null);
            object grid = null;
            // Awaiting StartAction lets the closure assign grid before it is returned.
            await newDesktop.StartAction(async () =>
            {
                grid = await LoadGrid(newDesktop, msObj, FilterCopy);
            }, true);
            return grid;
        }

        public async Task<object> OpenView(ILuaEngine engine, string databaseName, string designName, string guid, string caption, bool openInNewTab)
        {
            object result = null;
            // Requests that do not ask for a new tab are reported through ShowError at error level
            // and yield null.
            if (!openInNewTab)
            {
                ShowError(new NotImplementedException("UI::OpenObject with oper is not allowed! use OpenNewTab instead"), null, true, LogLevel.Error, "<unreadable>");
                return result;
            }

            LuaEngine luaEngine = null;
            VelrinexDesktop desktop = null;
            if (!TryGetDesktop(engine, ref luaEngine, ref desktop, true, "<unreadable>"))
                return result;

            cFieldNames FieldCopy = new cFieldNames();
            var description = await cServerConnector.serverConnector.FetchSimpleListDescriptionAsync(databaseName, false);
            // Captions are added from parallel threads, so the lock guards FieldCopy, and the
            // caption order need not follow the description order.
            Parallel.ForEach(description.Select(f => f.Value.cFullCaption), f =>
            {
                lock (FieldCopy) FieldCopy.Add(f);
            });

            SettingObjectModel settingModel = null;
            // Design settings are fetched only for a non-empty design name; otherwise
            // ShowDetailView receives a null settingModel.
            if (!string.IsNullOrEmpty(designName))
                settingModel = await cServerConnector.serverConnector.FetchCustomObjectDataAsync(databaseName, designName, true);

            if (!cServerConnector.serverConnector.HasAccessRight(databaseName))
                return result;

            VelrinexDesktop newDesktop = await desktop.OpenNewDesktop(caption, null);
            await newDesktop.StartAction(async () =>
            {
                result = await ShowDetailView(newDesktop, guid, databaseName, FieldCopy, settingModel);
            }, true);
            return result;
        }
    }
}
