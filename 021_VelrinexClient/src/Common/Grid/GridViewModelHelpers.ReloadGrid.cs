/*
 * Reloads a grid view model by building a fresh model from its current state and copying selected
 * settings back. It also reads dashboard variables from a setting object's list design, and
 * schedules a delayed re-read of a list design panel. ReloadGridViewModel creates the new model
 * first, then applies sort and group inside an update scope, and applies the filter after that
 * scope ends. Errors in RefreshListDesign are logged, not rethrown.
 */
using Velrinex.Client.Common.Grid.CtorArgs;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Types;
using Newtonsoft.Json.Linq;
using System.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Grid;

public static partial class GridViewModelHelpers
{
    public static async Task ReloadGridViewModel(GridViewModel gvm)
    {
        // Filter and IDObject are passed as null, so the loaded model works out its own filter
        // rather than reusing the current one.
        var args = new ObjectInfoGridArgs
        {
            Columns = gvm.Columns,
            Filter = null,
            SortColumn = gvm.SortColumn,
            GroupColumn = gvm.GroupColumn,
            SearchTextFilter = gvm.SearchText,
            RowCount = gvm.RowCount,
            IDObject = null,
            Items = gvm.Items
        };

        GridViewModel loadedModel = await GridViewModel.CreateAsync(args);

        // The scope returned by BeginUpdate(true) is disposed before Filter is assigned, so only
        // sort and group change inside it.
        using (gvm.BeginUpdate(true))
        {
            gvm.SortColumn = loadedModel.SortColumn;
            await gvm.SetGroupColumnAsync(loadedModel.GroupColumn, -1);
        }

        gvm.Filter = loadedModel.Filter;
    }

    /// <summary>
    /// Получает значения переменных дашборда по имени. Поиск осуществляется по значениям ObjectCaption
    /// </summary>
    public static async Task<object> GetDashboardVariablesByName(DashboardVariableModel variable, ObjectInfoGridArgs args)
    {
        // If SettingObject is null, the whole chain yields null and the method returns null.
        ListDesignJson panelDashboardList = args.SettingObject?.SettingsContent.ToObject<ListDesignJson>();
        object value = null;

        var isPanelVariableData = panelDashboardList?.VariableList?.Any();

        // Returns null when there is no design, no variable list, or an empty list.
        if (isPanelVariableData == null || isPanelVariableData == false)
            return value;


        // Only the first variable whose ObjectCaption matches is used, so duplicate captions after
        // it are ignored.
        var vars = panelDashboardList?.VariableList?.FirstOrDefault(qry => qry.ObjectCaption == variable.ObjectCaption);

        if (vars == null)
            return value;
        
        // A row identifier with a non-empty ValueString is resolved to a setting object through
        // the connector URL. Any other case returns the whole Value object, not its string.
        if ((eFieldType)variable.TypeValue == eFieldType.cRowIdentifier &&
            !string.IsNullOrEmpty(vars.Value.ValueString))
            value = await SettingObjectProvider.Instance.GetSettingObjectAsync(args.Connector.Url,
                                                                              vars.Value.ValueString);
        else
            value = vars.Value;
        
        return value;
    }

    public static async Task RefreshListDesign(GridViewModel gvm,
                                               SettingObjectModel listDesign)
    {
        CancellationTokenSource tokenSourceToDispose = null;
        try
        {
            DashboardVariableModel variable =
                gvm.GridControl.DashboardVariableList.FirstOrDefault(qry =>
                                                                         qry.ParameterName ==
                                                                         RefreshListDesignHelper.ParameterNameListDesignID);

            // Without the list design ID parameter on the dashboard, nothing is scheduled.
            if (variable is null)
                return;

            gvm.Url = gvm.GVMArgs.Connector.Url;
            // Flattens the values of all DesignDelay variables and takes the first, or null when
            // there are none.
            var refreshDelay = gvm.GridControl.DashboardDesignVariable
                .Where(qry => qry.TypeValue == (short)eDashboardParamType.DesignDelay)
                .SelectMany(selector => selector.Value).FirstOrDefault();
            // If no variable has the UID name, Guid.Parse receives null and throws. The catch
            // below then logs the exception.
            var listDesignUid =
                Guid.Parse(gvm.QueryData.Variables.FirstOrDefault(qry =>
                                                                      qry.VariableName == RefreshListDesignHelper
                                                                          .VeriableNameListDesignUid)
                                         ?.VariableValue);
            var cancTokenSource = new CancellationTokenSource();
            tokenSourceToDispose = cancTokenSource;
            // A null, zero or negative delay skips scheduling entirely.
            if (refreshDelay != null && refreshDelay > 0)
                SetTimeOut<int>(gvm, cancTokenSource, refreshDelay, async message =>
                {
                    // Requests a read of the list design row with listDesignUid from the config
                    // database, using the grid's token.
                    await gvm.GVMArgs.execute_object_info_reply(new ObjectInfoGridArgs
                    {
                        TypeMessage = eTypeMessage.ObjectReadEntity,
                        SubSystemType = eSubSystemType.cStandard,
                        DatabaseType = eDatabaseType.ConfigDatabase,
                        RowUID = listDesignUid,
                        CodeClass =
                            cModel.ConstRDesign
                                .eObjecttPanel
                                .cDesign_Qwerty1,
                        CodeEntity =
                            (int)enumStandardFields
                                .enDashboard_Panel
                    }, M_Url_Panel.Url, gvm.GVMArgs.Token);
                    // The callback's string result is always empty.
                    return await Task.FromResult(string.Empty);
                });
        }
        catch (Exception ex)
        {
            // The exception is logged in full and swallowed, so callers see a completed task.
            gvm.GVMArgs.LogError(ex.ToString());
        }
        finally
        {
            // Runs on every exit from the try, including after SetTimeOut has been called.
            tokenSourceToDispose?.Dispose();
        }
    }
}
