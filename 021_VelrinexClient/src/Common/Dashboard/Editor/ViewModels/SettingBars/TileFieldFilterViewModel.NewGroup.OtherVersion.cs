/*
 * Rebuilds the filter's tree view from the dashboard's variables. It takes all variables from
 * DashRoot, keeps those passing IsVariableApplicable, sorts them by entry name and passes them
 * with Filter and this view model to FilterTreeBuilder. The built rows are copied into
 * ModelTreeView, and ChangeTreeViewFieldModel is attached to the field rows. With one row or none,
 * the tree becomes a single empty AND group.
 */
namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    using DashboardTreeBuilder;
    using Extensions;
    using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
    using Velrinex.Client.Common.Models;
    using Velrinex.Client.Controls.Dashboard.Enumerables;
    using Velrinex.Client.Controls.Dashboard.Extensions;
    using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
    using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using LogLevel = global::Common.Logging.LogLevel;

    public partial class TileFieldFilterViewModel : ModelBase
    {
        /// <summary>
        /// Does nothing when Filter is null. Any exception from loading variables, building or
        /// updating the tree is logged at error level and swallowed, so awaiting callers never see
        /// a failure.
        /// </summary>
        private async Task NewGroup()
        {
            try
            {
                if(Filter == null)
                {
                    return;
                }

                var variables = (await DashRoot.GetAllVariables())
                    .Where(IsVariableApplicable)
                    .OrderBy(d => d.Entry.Name);

                var builder = new FilterTreeBuilder(Filter, this, variables, DashRoot);
                await builder.BuildAsync();

                // TreeViewRows are replaced only after the build finishes, so a failed build leaves the
                // previous tree in place.
                ModelTreeView.Clear();
                ModelTreeView.AddRange(builder.Rows);

                // With zero or one built row the result is treated as empty and replaced below, so
                // handlers are attached only when real content exists. Only
                // TreeViewFieldWithoutValueViewModel rows get a Changed subscription.
                if(ModelTreeView.Count > 1)
                {
                    foreach(var field in ModelTreeView.OfType<TreeViewFieldWithoutValueViewModel>())
                    {
                        field.Changed += ChangeTreeViewFieldModel;
                    }
                }
                else
                {
                    ModelTreeView.Clear();
                    // The fallback group gets a fresh GUID string id, starts unchecked and joins
                    // its children with AND.
                    ModelTreeView.Add(new TreeViewGroupViewModel
                    {
                        Data = new TreeViewGroupModel()
                        {
                            Id = $"{Guid.NewGuid()}",
                            Bracet_Operator = nameof(Operator.AND),
                        },
                        IsChecked = false,
                    });
                }
            }
            catch(Exception e)
            {
                objLogger.Log<TileFieldFilterViewModel>(this, e, e.Message, true, LogLevel.Error, $"NewGroup");
            }
        }
    }
}
