/*
 * Provides the string keys for the tile layout view model's properties, adds variables as they
 * appear in a watched collection, and saves the dashboard's variables and tile layout to the
 * database. A tile view model for an action button is built the same way as other tiles, by
 * passing its model, parent and layout to Initialize.
 */
using Common.Logging;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Common.Models;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        /// <summary>
        /// Each key except DefaultDashboardName equals its own name through nameof, so Connector
        /// holds "Connector".
        /// </summary>
        public static class ViewModelKeys
        {
            public const string Connector = nameof(Connector);
            public const string DashboardModel = nameof(DashboardModel);
            public const string DashboardName = nameof(DashboardName);
            public const string DisplayedVariables = nameof(DisplayedVariables);
            public const string Favoriten = nameof(Favoriten);
            public const string FilterText = nameof(FilterText);
            public const string ItemSpace = nameof(ItemSpace);
            public const string LayerSpace = nameof(LayerSpace);
            public const string Main = nameof(Main);
            public const string Tiles = nameof(Tiles);
            public const string Variables = nameof(Variables);
            public const string VariableSettingsVisible = nameof(VariableSettingsVisible);

            public const string DefaultDashboardName = "Default dashboard";
        }

        async void OnChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // Remove and Reset notifications carry no NewItems, so only additions are
                // processed.
                if (e.NewItems!=null)
                    foreach (UsedVariableModel variable in e.NewItems)
                    {
                        // Items are awaited one at a time in order, so a failure stops the loop
                        // and later items in the same notification are not added.
                        await AddUsedVariable(variable);
                    }
            }
            catch (Exception ex)
            {
                // Because the handler is async void, an exception not caught here would not reach
                // the code that raised the event.
                this.LogException(ex, ex.Message, true, LogLevel.Error, "Error while processing changed variables");
            }
        }
        public async Task<bool> AddTile()
        {
            // This must run first because the lines below write into DashboardModel.
            await EnsureDashboardModel();
            // When Variables is null, whatever VariableNamesWithValues the model already held is
            // saved unchanged.
            if (Variables!=null)
                DashboardModel.VariableNamesWithValues = Variables.Select(v => new VariableNameWithValueModel { VariableName = v.Name, Value = v.Value }).ToList();
            // Tiles still in edit mode are left out; each remaining tile is stored as a
            // (GroupHeader, TileName, IsFlowBreak) tuple.
            if (tiles!=null)
                DashboardModel.TileNames = tiles.Where(a=>!a.IsInEditMode()).Select(a => new Tuple<string, string, bool>(a.GroupHeader, a.TileName, a.IsFlowBreak)).ToList();
            return await DashboardModel.WriteToDatabase(Connector);
        }
    }
}

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public class ActionButtonViewModel : TileViewModelBase
    {
        /// <summary>
        /// The tile the factory builds for this model, hosted by the parent in the given layout.
        /// </summary>
        public ActionButtonViewModel(Velrinex.Client.Controls.Dashboard.Models.Tiles.TileModel model, Interfaces.IParent parent, TileLayoutControlViewModel layoutControl) : this()
        {
            // The parameterless constructor runs first; this one then wires the model, parent and
            // layout through Initialize.
            Initialize(model, parent, layoutControl);
        }

        public ActionButtonViewModel()
        {
        }
    }
}
