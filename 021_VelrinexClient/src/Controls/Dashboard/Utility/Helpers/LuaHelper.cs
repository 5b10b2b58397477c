/*
 * Runs Lua scripts for the dashboard and preloads the Lua libraries those scripts name. The
 * preload methods scan script text for Assembly.AddNew/Require/Preload.ByName calls and turn each
 * match into a LuaLib. They hand the list to LoadAssemblyFromDatabase, which reads the matching
 * LuaLib rows and stores them in the connector's cache group "LuaLibAssemblies". The run methods
 * each create a fresh engine from a LuaFactory, execute UTF-8 encoded script text and use its
 * first returned value. On failure they log and show a message box instead of rethrowing.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.Extensions;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Utility.Helpers
{
    public abstract class LuaHelper
    {
        /// <summary>
        /// Shows the variable dialog by running the fixed script "return VariableDialog(Variables)"
        /// and hooks callbackFunc to the future it returns. The task finishes once the handler is
        /// attached, not when the dialog is filled.
        /// </summary>
        public static async Task OpenReportWithFillVariables(IEnumerable<VariableModel> variables,
            IParent desktop,
            string caption,
            RoutedEventHandler callbackFunc)
        {
            try
            {
                ILuaEngine luaEngine = desktop.LuaFactory.Create(desktop.Connector, desktop, caption);
                // Materialized with ToList so the script receives a concrete list rather than a
                // lazy sequence.
                luaEngine.SetVariable("Variables", variables.ToList());

                // Index 0 is the script's first return value; the "as" cast yields null if that
                // value is not an ILuaFutureObject.
                var values = (await luaEngine.Execute(Encoding.UTF8.GetBytes("return VariableDialog(Variables)"), "LuaScript", true))[0] as ILuaFutureObject;

                // When the result is not a future, callbackFunc is never attached and so never
                // raised.
                if (values != null)
                    values.Complete += callbackFunc;
            }
            catch (Exception e)
            {
                // The exception is swallowed after logging and the message box, so the returned
                // task completes normally.
                Log.Error(LoggerType, e, nameof(OpenReportWithFillVariables));
                VelrinexMessageBox.Show(Strings.LuaScriptError + e.Message, DialogButtons.Ok, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Gathers library references from every script into one list so the database is queried
        /// once for all of them. Repeated references across scripts are kept as separate entries.
        /// </summary>
        public static async Task PreloadLuaAssemblies(IEnumerable<string> actionScripts, IServerConnector connector)
        {
            Log.Info(typeof(LuaHelper), "Preloading Lua assemblies", null, nameof(PreloadLuaAssemblies));

            ConcurrentList<LuaLib> libs = new();
            Log.Info(typeof(LuaHelper), "Collecting Lua libraries from action scripts", null, nameof(PreloadLuaAssemblies));
            foreach (string actionScript in actionScripts)
            {
                // Empty scripts contribute nothing and are skipped before the regex runs.
                if (actionScript.IsEmpty())
                    continue;
                // Example: Assembly.Require.ByName("MyLib","3") gives MetaName "MyLib" and Version
                // "3", which becomes Version 3. The pattern allows no space after the comma
                // between the two quoted arguments.
                Regex regex = new(@"(?>Assembly.(AddNew|Require|Preload).ByName\()\""(?'MetaName'[\w\._]+)\"",\""(?'Version'[\d\.]+)\""\)", RegexOptions.IgnorePatternWhitespace);

                MatchCollection matches = regex.Matches(actionScript);

                // Each regex match becomes one LuaLib.
                libs.AddRange(from Match match in matches
                              let assemblyName = match.Groups["MetaName"].Value
                              let version = Convert.ToInt32(match.Groups["Version"].Value)
                              let libType = match.Groups["LibType"].Value.ToLuaLibType()
                              select new LuaLib { AssemblyName = assemblyName, Version = version, LibType = libType });
            }

            Log.Info(typeof(LuaHelper), "Loading Lua libraries from database", null, nameof(PreloadLuaAssemblies));
            await LoadAssemblyFromDatabase(libs, connector);
            Log.Info(typeof(LuaHelper), "Lua assemblies preloaded", null, nameof(PreloadLuaAssemblies));
        }

        /// <summary>
        /// Single-script form of PreloadLuaAssemblies. An empty or blank script leaves the list
        /// empty, so LoadAssemblyFromDatabase returns without querying.
        /// </summary>
        public static async Task PreloadLuaAssembly(string actionScript, IServerConnector connector)
        {
            List<LuaLib> libs = new();
            if (!actionScript.IsEmpty())
            {
                Regex regex = new(@"(?>Assembly.(AddNew|Require|Preload).ByName\()\""(?'MetaName'[\w\._]+)\"",\""(?'Version'[\d\.]+)\""\)", RegexOptions.IgnorePatternWhitespace);

                MatchCollection matches = regex.Matches(actionScript);

                libs.AddRange(from Match match in matches
                              let assemblyName = match.Groups["MetaName"].Value
                              let version = Convert.ToInt32(match.Groups["Version"].Value)
                              let libType = match.Groups["LibType"].Value.ToLuaLibType()
                              select new LuaLib { AssemblyName = assemblyName, Version = version, LibType = libType });
            }

            await LoadAssemblyFromDatabase(libs, connector);
        }

        /// <summary>
        /// Fetches the LuaLib rows for the given libraries and caches each one as a LuaLibAssembly
        /// keyed by ID and Version. It returns nothing; callers read the results back from the
        /// cache.
        /// </summary>
        public static async Task LoadAssemblyFromDatabase(IEnumerable<LuaLib> luaLibs, IServerConnector connector)
        {
            // With a null connector the method does nothing and returns normally.
            if (connector is not null)
            {
                cFilter filter = new();

                // Returns before building a query, so no IN comparison with an empty value list is
                // ever sent.
                if (!luaLibs.Any())
                    return;

                // Matches the ID column against the string form of each LuaLib, turned into an IN
                // operand by the connector.
                filter.Comparisons.Add(new cFilterComparison("ID", eFieldComparison.In, luaLibs.Select(l => l.ToString()).ToInOperator(connector)));

                IDataRowCollection rows = await connector.SelectData(
                    "LuaLib",
                    new cFieldNames()
                {
                    "ID",
                    "Version",
                    "LongName",
                    "LongNameExpanded",
                    "VersionMajor",
                    "VersionMinor",
                    "VersionBuild",
                    "VersionDistribution",
                    "Platform",
                    "TargetFramework",
                    "LibraryType",
                    "Description"
                }, filter);

                foreach (IDataRow row in rows)
                {
                    // Key example: ID "MyLib" and Version 3 give "MyLib.3". Insert-or-update means
                    // a later preload of the same library replaces the cached entry rather than
                    // adding a second one.
                    ServerDataCacheManager.GetCacheManager(connector).InsertOrUpdateToDictionaryGroup("LuaLibAssemblies", string.Format("{0}.{1}", row["ID"], row["Version"]), new LuaLibAssembly()
                    {
                        VersionMinor = row["VersionMinor"].ToString(),
                        LongNameExpanded = row["LongNameExpanded"].ToString(),
                        VersionMajor = row["VersionMajor"].ToString(),
                        VersionDistribution = row["VersionDistribution"].ToString(),
                        VersionBuild = row["VersionBuild"].ToString(),

                        Platform = row["Platform"].ToString(),
                        LibraryType = row["LibraryType"].ToString(),
                        TargetFramework = row["TargetFramework"].ToString(),
                        Description = row["Description"].ToString(),

                        ID = row["ID"].ToString(),
                        Version = Convert.ToInt32(row["Version"].ToString()),
                        LongName = row["LongName"].ToString()
                    });
                }
            }
        }

        /// <summary>
        /// Type passed to the error log calls in this class.
        /// </summary>
        private static readonly Type LoggerType = typeof(LuaHelper);

        /// <summary>
        /// Runs arbitrary script text and returns its first result cast to T. It returns null when
        /// the cast fails or an error occurs.
        /// </summary>
        public static async Task<T?> RunLuaScript<T>(IServerConnector connector, IParent parent, string luaScript, string caption) where T : class
        {
            T? result = default;

            try
            {
                object? resultTask = (await parent.LuaFactory.Create(connector, parent, caption)
                    .Execute(Encoding.UTF8.GetBytes(luaScript), "LuaScript", true))[0];

                // A completed ILuaTask is unwrapped to its Result. Anything else, including an
                // unfinished task, is cast directly, which gives null unless T accepts that
                // object.
                if (resultTask is ILuaTask task && task.Complete)
                    result = task.Result as T;
                else
                    result = resultTask as T;

                return result;
            }
            catch (Exception e)
            {
                // After logging and the message box, control falls through to return result, which
                // is still null.
                Log.Error(LoggerType, e, nameof(RunLuaScript));
                VelrinexMessageBox.Show(Strings.LuaScriptError + e.Message, DialogButtons.Ok, null, null, null, null, null);
            }

            return result;
        }

        /// <summary>
        /// Builds the click handler for a desktop extension button. Each click creates a new
        /// engine, exposes Desktop and a wrapped ExtensionContainer to the script, runs it under
        /// RecordSelectionLock and refreshes the container afterwards.
        /// </summary>
        public static Action CreateClickActionForExtension(ILuaExtensionContainer extensionContainer, DesktopExtensionModel extension)
        {
            // The async lambda becomes a fire-and-forget Action, so every exception has to be
            // caught inside it; the caller cannot observe one.
            return new(async () =>
            {
                ILuaEngine? luaEngine = null;

                try
                {
                    await RecordSelectionLock.RunAsync(extensionContainer.Desktop as VelrinexDesktop, async () =>
                    {
                        Log.Info(typeof(LuaHelper), "Extension \"" + extension.Caption + "\" started", null, nameof(CreateClickActionForExtension));

                        luaEngine = extensionContainer.LuaFactory.Create(extensionContainer.Connector, extensionContainer.Desktop, extension.Caption);

                        if (extensionContainer is VelrinexDetailViewEx detailView)
                        {
                            // Pending edits in a detail view are saved before the script runs.
                            await detailView.SaveChangesAsync(false);
                        }

                        LuaExtensionContainerWrapper wrapper = new(extensionContainer);
                        luaEngine.IsInteractive = true;
                        luaEngine.SetVariable("Desktop", extensionContainer.Desktop);
                        luaEngine.SetVariable("ExtensionContainer", wrapper);

                        // The handler removes itself on the first close, so one engine triggers at
                        // most one refresh through it.
                        EventHandler? closedHandler = null;
                        closedHandler = (_, _) =>
                        {
                            luaEngine.LuaDesktopClosed -= closedHandler;
                            extensionContainer.Refresh(true);
                        };
                        luaEngine.LuaDesktopClosed += closedHandler;

                        await luaEngine.Execute(Encoding.UTF8.GetBytes(extension.LuaScript), "LuaScript", true);

                        // A script that opened no form is refreshed here straight away. With a
                        // form, the refresh waits for the LuaDesktopClosed handler.
                        if (!luaEngine.IsLuaWithForm)
                        {
                            await extensionContainer.Refresh(true);
                        }

                        Log.Info(typeof(LuaHelper), "Extension \"" + extension.Caption + "\" finished", null, nameof(CreateClickActionForExtension));
                    }, true);
                }
                catch (Exception e)
                {
                    Log.Error(LoggerType, e, nameof(CreateClickActionForExtension));
                    // The exception message is formatted into the localized extension-error text.
                    VelrinexMessageBox.Show(string.Format(Strings.ErrorEvaluatingExtensionLuaButtonActionScript, e.Message), DialogButtons.Ok, null, null, null, null, null);
                }
            });
        }

        /// <summary>
        /// The directory a report's script is named under (ReportSettingsViewModel combines it with
        /// the report caption and hands the path to the Lua engine as its header): the program's
        /// directory, where LuaUtils also loads the Lua libraries from. No file is read from it.
        /// </summary>
        public static string GetScriptDirectory()
        {
            return AppContext.BaseDirectory;
        }
    }
}
