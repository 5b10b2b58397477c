/*
 * Lets Lua scripts delete rows and open reports. Lua tables are converted into variable lists or
 * dictionaries, and the report model is loaded by name from the server connector. A
 * ReportViewModel is then built from it, and a preview window opens only when that view model has
 * a preview layout. The ShowReport overloads fill in null for any missing list design or extra
 * variables and all run through the five-argument version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.ViewModels.Report;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.Lua
{
    /// <summary>
    /// This class provides access to the database from within a lua script.
    /// </summary>
    public partial class LuaDBProvider
    {
        #region Public Methods

        /// <summary>
        /// Delete existing entry by guid.
        /// </summary>
        /// <param name="tableName">table name</param>
        /// <param name="guid">row guid</param>
        public LuaTask DeleteAsync(ILuaEngine engine, String tableName, String guid)
        {
            // An empty table name or guid gives the script a null task instead of a LuaTask, so
            // nothing is deleted.
            if (String.IsNullOrEmpty(tableName) || String.IsNullOrEmpty(guid))
                return null;

            ServerConnectorDataTable dataTable = new ServerConnectorDataTable(serverConnector, tableName);
            cFilter filter = new cFilter();
            filter.Entries.Add(new cFilterComparison(nameof(cRowBase.Guid), eFieldComparison.Equal, guid));
            var task = new LuaTask(engine);
            // The delete runs on the thread pool, and the returned LuaTask holds that task so the
            // script can wait for it.
            task.TaskHolder.Task = Task.Run(async () =>
               {
                   await dataTable.Delete(guid);
               });
            return task;
        }
        /// <summary>
        /// opens a report
        /// </summary>
        public void ShowReport(ILuaEngine engine, string reportName, object variables)
        {      
            // Passes a null list design, which in turn passes null extra variables;
            // ConvertToDictionary turns those into an empty dictionary.
            ShowReport(engine, reportName, variables, null);
        }


        /// <summary>
        /// opens a report with a given list design
        /// </summary>
        public void ShowReport(ILuaEngine engine, string reportName, object variables, string listDesign)
        {
            ShowReport(engine, reportName, variables, listDesign, null);
        }


        /// <summary>
        /// Accepts two Lua table shapes, indexed from 1: a single pair such as {"Customer", 42},
        /// which gives one model named "Customer".OdfToModel() with value 42, or a table of pairs
        /// such as {{"A",1},{"B",2}}, which gives two models.
        /// </summary>
        private List<VariableModel> ConvertToVariableModels(object defaultVariableValues)
        {
            var table = LuaEngine.ConvertToILuaTable(defaultVariableValues);
            var options = table.ItemArray;
            var keyValues = new List<VariableModel>();
            if (options.Count() >= 1)
            {
                // A flat pair counts only when it has exactly two items and the first is a string.
                if (options.Count() == 2 && table[1] is string)
                {
                    keyValues.Add(new VariableModel { Name = ((string)table[1]).OdfToModel(), Value = table[2] });
                }
                if (LuaEngine.IsLuaTable(table[1]))
                {
                    // Items that are not tables, or that fail ValidateVariableString, are skipped;
                    // the name is used as-is, without OdfToModel.
                    foreach (var item in options.Where(LuaEngine.IsLuaTable).Select(LuaEngine.ConvertToILuaTable).Where(ValidateVariableString))
                        keyValues.Add(new VariableModel { Name = item[1] as string, Value = item[2] });
                }
            }
            return keyValues;
        }
        /// <summary>
        /// Same shape rules as ConvertToVariableModels, but it builds a name-to-value map and
        /// returns an empty map for null input.
        /// </summary>
        private Dictionary<string, object> ConvertToDictionary(object defaultVariableValues)
        {
            var addOptions = new Dictionary<string, object>();
            if (defaultVariableValues != null)
            {
                var table = LuaEngine.ConvertToILuaTable(defaultVariableValues);
                var options = table.ItemArray;
                if (options.Count() >= 1)
                {
                    if (options.Count() == 2 && table[1] is string)
                    {
                        addOptions.Add(((string) table[1]).OdfToModel(), table[2]!);
                    }
                    if (LuaEngine.IsLuaTable(table[1]))
                    {
                        // Dictionary.Add throws on a repeated name, so a table such as
                        // {{"A",1},{"A",2}} fails the whole call.
                        foreach (var item in options.Where(LuaEngine.IsLuaTable).Select(LuaEngine.ConvertToILuaTable).Where(ValidateVariableStringLoop))
                            addOptions.Add(item[1] as string, item[2]!);
                    }
                }
            }
            return addOptions;
        }

        /// <summary>
        /// opens a report with additional lua variables for dashboard makro's
        /// </summary>
        public void ShowReport(ILuaEngine engine, string reportName, object variables, string listDesign, object additionalLlVariables)
        {
            try
            {
                // Both conversions run before the engine check below, so bad variable tables throw
                // even when no report is opened.
                List<VariableModel> keyValues = ConvertToVariableModels(variables);
                Dictionary<string, object> addOptions = ConvertToDictionary(additionalLlVariables);

                var luaEngine = engine as LuaEngine;

                // The report is loaded by name and its result is taken via ResultOnUi before the
                // viewer is built.
                var model = serverConnector.GetFromName<ReportModel>(reportName).ResultOnUi();
                // An engine that is not a LuaEngine has no process window or model to attach to,
                // so the call returns quietly without showing anything.
                if (luaEngine == null)
                    return;

                var viewModel =
                    new ReportViewModel
                        { ServerConnector = serverConnector, Model = model, ProcessWindow = luaEngine.ProcessWindow, ProcessModel = luaEngine.ProcessModel, ListDesign = listDesign, VariableKeyValues = keyValues, ProcessVariables = addOptions};
                // Without a preview layout the view model is built but no window is opened.
                if (viewModel.HasPreviewLayout)
                    viewModel.PreviewViewModel.OpenWindow();
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown so the calling script still sees the
                // failure.
                this.LogException(ex, @"Can not show report ");
                throw;
            }
        }
        /// <summary>
        /// opens a report with a user defined list design
        /// </summary>
        public void ShowGenericReport(ILuaEngine engine, string reportName, bool executeAfterOpened = true, object? defaultVariableValues = null)
        {
            try
            {
                // Stays null when no defaults are given, so GenericReportOptions gets no variable
                // list.
                List<VariableModel>? keyValues = null;
                if (defaultVariableValues != null)
                {
                    keyValues = ConvertToVariableModels(defaultVariableValues);
                }

                LuaEngine? luaEngine = engine as LuaEngine;

                ReportModel reportModel =
                    serverConnector.GetFromName<ReportModel>(reportName).ResultOnUi();

                ReportViewModel viewModel =
                    new ReportViewModel
                    {
                        ServerConnector = serverConnector,
                        Model = reportModel,
                        ProcessWindow = luaEngine.ProcessWindow,
                        ProcessModel = luaEngine.ProcessModel,
                        GenericReportOptions = new GenericReportOptions()
                        {
                            ExecuteAfterOpened = executeAfterOpened,
                            VariableKeyValues = keyValues
                        }
                    };
                if (viewModel.HasPreviewLayout)
                {
                    // Each variable model gets the converter before the preview is created from
                    // those same models, so the preview can resolve their default values.
                    var converter = new DashboardVariableToDefaultValueConverter(serverConnector);
                    reportModel.VariableModels.ForEach(x => x.ApplicationConfiguration = converter);
                    viewModel.GetPreviewViewModel(reportModel.VariableModels).OpenWindow();
                }
            }
            catch (Exception ex)
            {
                this.LogException(ex, @"Can not show report ");
                throw;
            }
        }
        /// <summary>
        /// Hashes an empty byte array with the salt's string form; obj does not take part in the
        /// result.
        /// </summary>
        static String FormatLookupKey(object obj, object salt)
        {
            return Array.Empty<byte>().GetHashedValue(salt.ToString());
        }
        #endregion
    }
}
