/*
 * Adds a tile by name and keeps the FilterVariable collection in step with notifications that a
 * variable was added or removed. Adding a tile builds it from its model and registers the
 * variables it uses. It then appends the tile to the tiles collection, loads data through the
 * tile's filter, and copies the view layout to the tiles, in that order. The add method and the
 * handlers share tiles and FilterVariable with the rest of the class. Each of them catches and
 * logs its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        public void LockTileControl(TileControlViewModel tile)
        {
            var editor = tiles.FirstOrDefault(lt => lt.NameOfLayout == tile.NameOfLayout);
        }

        /// <summary>
        /// Callers cannot await an async void method. The catch block below is therefore the only
        /// place where failures from building, loading or layout copying are handled.
        /// </summary>
        public async void AddTileControlAsync(string tileName)
        {
            try
            {
                var tile = await FromModelAsync(tileName, null, false);
                // A null result adds nothing, registers no variables and loads no data.
                if (tile != null)
                {
                    // The variables are registered before the tile joins tiles, and data is loaded
                    // only after it joins.
                    await AddUsedVariables(tile.TileViewModel.UsedVariables);
                    tiles.Add(tile);
                    await LoadTileDataAsync(tile.ControlProperties.Filter);
                    CopyViewLayoutToTiles();
                }
            }
            catch (Exception ex)
            {
                this.Log(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, "Chyba při získávání ovládacího prvku");
            }
        }

        private void VariablesDataItemViewModelAdded(DashboardVariableWithValueViewModel variable)
        {
            try
            {
                // Variables of type None are skipped, so they never reach FilterVariable.
                if (variable.Type != ControlType.None)
                {
                    FilterVariable.Add(variable);
                }
            }
            catch (Exception ex)
            {
                this.Log(ex, "Chyba při přidání proměnné.", true, global::Common.Logging.LogLevel.Error, nameof(VariablesDataItemViewModelAdded));
            }
        }

        private void VariablesDataItemViewModelRemoved(DashboardVariableWithValueViewModel variable)
        {
            try
            {
                // Unlike the add handler, this removes without checking the variable's type.
                FilterVariable.Remove(variable);
            }
            catch (Exception ex)
            {
                this.Log(ex, "Chyba při odebrání proměnné.", true, global::Common.Logging.LogLevel.Error, nameof(VariablesDataItemViewModelRemoved));
            }
        }

        private void TileControls_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // The wrapper exposes the changed variable's name as ModifiedVariableName
                // alongside the original NewItems.
                var modified = new NotifyCollectionChangedEventArgsWithModifiedVariable(e);

                tiles.Where(t =>
                t.ControlProperties
                .UsedVariables
                .Select(t => t.NameOfVariable)
                .Contains(modified.ModifiedVariableName)).
                Where(t => !modified.NewItems.OfType<TileControlViewModel>().Contains(t));

            }
            catch (Exception ex)
            {
                this.Log(ex, "Chyba při přidání TileControlu", true, global::Common.Logging.LogLevel.Error, nameof(TileControls_CollectionChanged));
            }
        }
    }
}
