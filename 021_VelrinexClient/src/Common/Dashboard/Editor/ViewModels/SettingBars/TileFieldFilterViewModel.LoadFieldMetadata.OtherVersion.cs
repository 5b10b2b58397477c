/*
 * Loads the tile's field filter along one of three paths. A named field filter queries the
 * metadata table, then loads fields through a context owned by this view model. An existing field
 * filter is reapplied, unwrapping one nesting level. Otherwise an empty filter is applied if none
 * is set yet.
 */
using Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public partial class TileFieldFilterViewModel : ModelBase
    {
        /// <summary>
        /// Because this is async void, callers cannot await it, so the catch block is where every
        /// failure surfaces.
        /// </summary>
        async void GetData()
        {
            FieldLoadContext context = new FieldLoadContext();
            context.Owner = this;
            try
            {
                if (IsFieldFilter && !string.IsNullOrEmpty(FieldName))
                {
                    IServerConnector connector = Connector;
                    string tableName = Tile.TableName;
                    string fieldName = FieldName;
                    // The query requests only the Fields column of the metadata table.
                    context.ConnectorTable = new ServerConnectorDataTable(connector, SpecialTables.cMetaData, new cFieldNames() { nameof(sMetaData.Fields) });
                    cFilter filter = new cFilter();
                    // The three conditions are AND-joined: the module derived from the tile's
                    // table, the fixed dashboard name, and this field.
                    filter.Comparisons.Add(new cFilterComparison(nameof(sMetaData.Module), eFieldComparison.Equal, connector.GetModuleName(tableName)));
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, nameof(sMetaData.Name), eFieldComparison.Equal, "Velrinex.Client.Common.Dashboard"));
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, nameof(sMetaData.FieldName), eFieldComparison.Equal, fieldName));
                    await context.ConnectorTable.GetQueryAsync(filter, null);

                    // Field loading runs on the UI dispatcher thread after the metadata query
                    // completes.
                    await Application.Current.Dispatcher.InvokeAsync<Task>(context.LoadFieldsAsync);
                }
                else if (IsFieldFilter && Filter != null && Filter.Comparisons.Any())
                {
                    // For example, Filter → [group → [group → F]] applies F rather than the outer
                    // wrapper.
                    if (Filter.Comparisons[0].Filter != null && Filter.Comparisons[0].Filter.Comparisons.Count == 1 && Filter.Comparisons[0].Filter.Comparisons[0].Filter != null)
                        await ApplyFilter(Filter.Comparisons[0].Filter.Comparisons[0].Filter);
                    else
                        await ApplyFilter(Filter);
                }
                else if (AppliedFilter == null)
                {
                    // This runs only when nothing is applied yet, so an already applied filter is
                    // not reset.
                    await ApplyFilter(new cFilter());
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, ex.Message, true, LogLevel.Error, "Loading the field filter failed.");
            }
        }
    }
}
