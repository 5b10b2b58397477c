/*
 * Exposes printing, export, preview, table selection and list or detail-form opening to Lua
 * scripts against the desktop workspace that owns the calling engine. Each entry point first calls
 * TryResolveTargets to get the concrete LuaEngine and its VelrinexDesktop, and stops if either is
 * missing. The engine work then runs on the thread pool through Task.Run. The print and export
 * methods wrap that task in a LuaTask that is returned at once, while the preview and open methods
 * await it. The open methods then pass the engine's result to a Lua event handler, which may
 * replace it with a string of its own.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Windows;
using NLua;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Database;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.Handler;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Common.Localization;
using Velrinex.Common;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Lua
{
    public partial class UserInterfaceHandler : IUserInterface
    {
        /// <summary>
        /// Runs once, before any static or instance member of the class is first used, so both lock
        /// objects already exist when any code locks on them.
        /// </summary>
        static UserInterfaceHandler()
        {
            SyncLockPrimary = new object();
            SyncLockSecondary = new object();
        }

        /// <summary>
        /// Returns a LuaTask right away while the print job runs in the background; the wrapped
        /// task's result is always null, so a script only learns that the job finished.
        /// </summary>
        public LuaTask PrintAsync(ILuaEngine engine, string objectName, string designGuid, object guids, bool bLabel, string printer, string printerSlot, int copyCount, object additionalVariables)
        {
            var returnTask = Task.Run<string>(async () =>
            {
                // Passing false makes a missing desktop stop the job here, since the status label
                // and the job arguments below read from dashboard.
                if (!TryResolveTargets(engine, out var luaEngine, out var dashboard, false))
                {
                    return null;
                }

                string errorText = null;
                bool bOK = false;

                // The status label is shown before the job and hidden after it, both through
                // dashboard.Invoke, because this body runs on a thread-pool thread.
                dashboard.Invoke(() => dashboard.ShowStatusLabel(LocalizeDictionary.GetLocalization(1606, GlobalDictionaryID)));

                // Forwards the caller's printer, slot and copy count; bOK and errorText receive
                // the outcome by reference.
                luaEngine.DoClientPrintJob(
                    objectName,
                    designGuid,
                    guids, 
                    bLabel,
                    false, 
                    printer, 
                    printerSlot, 
                    copyCount, 
                    null, 
                    dashboard.ContainerId, 
                    dashboard.Id,
                    additionalVariables, 
                    dashboard.DefaultCompany, 
                    ref bOK, 
                    true, 
                    ref errorText);

                dashboard.Invoke(() => dashboard.HideStatusLabel());

                return null;
            });

            var ret = new LuaTask(engine as LuaEngine);
            // Discards the task returned by Run so this method does not wait, and the LuaTask
            // tracks completion.
            _ = ret.Run(returnTask).ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Forwards to the overload that takes additionalVariables, passing null for it, so both
        /// export paths share one body.
        /// </summary>
        public LuaTask PrintExport(ILuaEngine engine, string objectName, string designGuid, object guids, bool bLabel, PrintExportType exportType, string path = null, IEnumerable<System.Tuple<string, string>> dashboardVariables = null)
        {
            return PrintExport(engine, objectName, designGuid, guids, bLabel, exportType, path, null, dashboardVariables);
        }

        public LuaTask PrintExport(ILuaEngine engine, string objectName, string designGuid, object guids, bool bLabel, PrintExportType exportType, string path = null, object additionalVariables = null, IEnumerable<System.Tuple<string, string>> dashboardVariables = null)
        {
            // Unlike PrintAsync, this task's result is the string the print job hands back through
            // its out parameter.
            var returnTask = Task.Run<string>(async () =>
            {
                if (!TryResolveTargets(engine, out var luaEngine, out var dashboard, false))
                {
                    return null;
                }

                string errorText = null;
                bool bOK = false;

                dashboard.Invoke(() => dashboard.ShowStatusLabel(LocalizeDictionary.GetLocalization(1606, GlobalDictionaryID)));

                string ret = null;

                // Passes null for printer and slot and a fixed copy count of 1, and adds
                // exportType, path and dashboardVariables to the printer call's arguments.
                luaEngine.DoClientPrintJob(
                    objectName,
                    designGuid, 
                    guids, 
                    bLabel,
                    true,
                    null, 
                    null, 
                    1, 
                    null, 
                    dashboard.ContainerId, 
                    dashboard.Id,
                    additionalVariables,
                    dashboard.DefaultCompany, 
                    ref bOK, 
                    true, 
                    ref errorText, 
                    exportType, 
                    path, 
                    dashboardVariables,
                     out ret);

                dashboard.Invoke(() => dashboard.HideStatusLabel());

                // Returns whatever the job wrote to ret, which is null if the job left it unset.
                return ret;                
            });

            var luaTask = new LuaTask(engine as LuaEngine);
            _ = luaTask.Run(returnTask).ConfigureAwait(false);

            return luaTask;
        }

        public async Task PrintPreview(ILuaEngine engine, string objectName, string designGuid, object guids, bool bLabel)
        {
            // Passes false so that a missing desktop stops the preview here, because the job below
            // uses dashboard.
            if (!TryResolveTargets(engine, out var luaEngine, out var dashboard, false))
            {
                return;
            }

            // Only the job and its error handling run on the thread pool; resolution above runs on
            // the caller's thread.
            var returnTask = Task.Run(() =>
            {
                luaEngine.DoClientPrintJob(
                    objectName,
                    designGuid,
                    guids, 
                    bLabel,
                    false, 
                    null, 
                    null, 
                    -1, 
                    null, 
                    dashboard.ContainerId, 
                    dashboard.Id,
                    null, 
                    dashboard.DefaultCompany, 
                    out var bOK, 
                    true);

                // bOK is an out argument, so it always holds the job's own result here, and false
                // shows a fixed English error box.
                if (!bOK)
                {
                    VelrinexMessageBox.Show(Application.Current.MainWindow, "Could not create preview!", "Preview creation", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });

            await returnTask;
        }

        /// <summary>
        /// Same flow as the overload above, except additionalVariables is passed to the job instead
        /// of null.
        /// </summary>
        public async Task PrintPreview(ILuaEngine engine, string objectName, string designGuid, object guids, bool bLabel, object additionalVariables)
        {
            if (!TryResolveTargets(engine, out var luaEngine, out var dashboard, false))
            {
                return;
            }

            var returnTask = Task.Run(() =>
            {
                luaEngine.DoClientPrintJob(
                    objectName,
                    designGuid,
                    guids,
                    bLabel, 
                    false,
                    null,
                    null,
                    -1,
                    null,
                    dashboard.ContainerId,
                    dashboard.Id,
                    additionalVariables,
                    dashboard.DefaultCompany,
                    out var bOK,
                    true);

                if (!bOK)
                {
                    VelrinexMessageBox.Show(Application.Current.MainWindow, "Could not create preview!", "Preview creation", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });

            await returnTask;
        }

        public void OpenDatabaseObjectsSelector(ILuaEngine engine)
        {
            // The engine out value is discarded because only the desktop is needed to open the
            // selector.
            if (!TryResolveTargets(engine, out _, out var dashboard, false))
            {
                return;
            }

            // Passes a localized caption and null as the second argument to the desktop's table
            // opener.
            dashboard.DoOpenTable(LocalizeDictionary.GetLocalization(1264, GlobalDictionaryID), null);
        }

        /// <summary>
        /// Resolves the engine and its desktop workspace for a script call and logs any failure
        /// under the calling member's name, which CallerMemberName fills in. When
        /// canReturnNullReference is true, the only requirement is that the engine is a LuaEngine,
        /// so velrinexDesktop may still be null. Pass false wherever the desktop is used
        /// afterwards.
        /// </summary>
        private bool TryResolveTargets(ILuaEngine engine, out LuaEngine luaEngine, out VelrinexDesktop velrinexDesktop, bool canReturnNullReference = true, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
        {
            // Set first so that every early return leaves the out parameter assigned, as C#
            // requires.
            velrinexDesktop = null;

            luaEngine = engine as LuaEngine;

            // A non-LuaEngine implementation of ILuaEngine fails here with a localized log entry,
            // regardless of canReturnNullReference.
            if (luaEngine == null)
            {
                Log(LocalizeDictionary.GetLocalization(1304, GlobalDictionaryID), callerMemberName: callerMemberName);
                return false;
            }

            // The context is read as IParent and cast with as, so any other context type yields a
            // null desktop instead of an exception.
            IParent parent = luaEngine?.GetVelrinexContext();

            velrinexDesktop = parent as VelrinexDesktop;

            // With the default true, success is reported even when the cast above produced null.
            if (canReturnNullReference)
            {
                return true;
            }

            if (velrinexDesktop == null)
            {
                // Logs the runtime type name of the context, or an empty value when the context
                // itself was null, to show why the cast failed.
                Log($"{nameof(UserInterfaceHandler)}.{nameof(TryResolveTargets)} failed: velrinexDesktop was null. Debug info: {nameof(parent)}={parent?.GetType().FullName}", callerMemberName: callerMemberName);
                return false;
            }

            return true;
        }

        private async Task<object> OpenDetailFormUI(ILuaEngine engine, string databaseName, string guid, string designName = "", bool openInNewTab = true, string caption = null)
        {
            // Both targets are needed, because the table call passes the desktop's container and
            // id.
            if (TryResolveTargets(engine, out var luaEngine, out var dashboard, false))
            {
                string googleResult = null;

                // googleResult is set inside the lambda and read only after this await, so it
                // holds the lambda's final value when returned.
                await Task.Run(() =>
                {
                    // The result of OpenTable is kept as the default return value for the case
                    // where no handler overrides it.
                    googleResult = luaEngine.OpenTable(databaseName, guid, openInNewTab, caption, designName, dashboard.ContainerId, dashboard.Id);

                    // Runs the InsideUI_RowAdded handler with the desktop, guid, the OpenTable
                    // result and the original open arguments.
                    var googleResultEvaluated = luaEngine.DoEventCode("EventHandlers", "InsideUI_RowAdded", dashboard, guid, null, googleResult, databaseName, designName, openInNewTab, caption);

                    // Only a string in the first returned slot replaces the result; null, or a
                    // non-string first value, keeps the OpenTable result.
                    if (googleResultEvaluated != null && googleResultEvaluated[0] is string)
                    {
                        googleResult = googleResultEvaluated[0].ToString();

                    }
                });

                return googleResult;
            }

            return null;
        }

        private async Task<object> OpenListUI(ILuaEngine engine, string databaseName, object filter = null, string caption = null)
        {
            // Returns null without opening anything when the engine or desktop cannot be resolved.
            if (TryResolveTargets(engine, out var luaEngine, out var dashboard, false))
            {
                string googleResult = null;

                await Task.Run(() =>
                {
                    googleResult = luaEngine.OpenList(databaseName, filter, caption, dashboard.ContainerId, dashboard.Id);

                    Guid guid;

                    // The handler is chosen by whether the list result parses as a GUID. For
                    // example, "3f2504e0-4f89-11d3-9a0c-0305e82c3301" goes to
                    // InsideUI_TableProposedList, while null or any non-GUID text goes to
                    // InsideUI_TableProposedListValues.
                    if (Guid.TryParse(googleResult, out guid))
                    {
                        // The desktop, the raw result and the database name are passed, with null
                        // for guid and design, and true for the open-in-new-tab slot.
                        var googleResultEvaluated = luaEngine.DoEventCode("EventHandlers", "InsideUI_TableProposedList", dashboard, null, null, googleResult, databaseName, null, true, null);

                        if (googleResultEvaluated != null && googleResultEvaluated[0] is string)
                        {
                            // As in the detail form, only a string first value from the handler
                            // replaces the list result.
                            googleResult = googleResultEvaluated[0].ToString();
                        }
                    }
                    else
                    {
                        // Receives the same arguments as the GUID branch and differs only in the
                        // handler name.
                        var googleResultEvaluated = luaEngine.DoEventCode("EventHandlers", "InsideUI_TableProposedListValues", dashboard, null, null, googleResult, databaseName, null, true, null);

                        if (googleResultEvaluated != null && googleResultEvaluated[0] is string)
                        {
                            googleResult = googleResultEvaluated[0].ToString();
                        }
                    }
                });

                return googleResult;
            }
            return null;
        }

        /// <summary>
        /// Opens a list by design name with script variables instead of a filter; the result goes
        /// through the same GUID-based handler choice.
        /// </summary>
        private async Task<object> OpenListUI(ILuaEngine engine, string databaseName, string listDesignName, object variables, string caption = null)
        {
            if (TryResolveTargets(engine, out var luaEngine, out var dashboard, false))
            {
                string googleResult = null;

                await Task.Run(() =>
                {
                    // Passes null and false for the two arguments between caption and variables,
                    // and ends with the desktop's container and id as the other open calls do.
                    googleResult = luaEngine.OpenList(databaseName, listDesignName, caption, null, false, variables, dashboard.ContainerId, dashboard.Id);

                    Guid guid;

                    // Same branching as the filter overload: a GUID result goes to
                    // InsideUI_TableProposedList, and anything else goes to
                    // InsideUI_TableProposedListValues.
                    if (Guid.TryParse(googleResult, out guid))
                    {
                        var googleResultEvaluated = luaEngine.DoEventCode("EventHandlers", "InsideUI_TableProposedList", dashboard, null, null, googleResult, databaseName, null, true, null);

                        if (googleResultEvaluated != null && googleResultEvaluated[0] is string)
                        {
                            googleResult = googleResultEvaluated[0].ToString();
                        }
                    }
                    else
                    {
                        var googleResultEvaluated = luaEngine.DoEventCode("EventHandlers", "InsideUI_TableProposedListValues", dashboard, null, null, googleResult, databaseName, null, true, null);

                        if (googleResultEvaluated != null && googleResultEvaluated[0] is string)
                        {
                            googleResult = googleResultEvaluated[0].ToString();
                        }
                    }
                });

                // Returns the handler's string if one was given, otherwise the raw OpenList
                // result.
                return googleResult;
            }
            return null;
        }
    }
}
