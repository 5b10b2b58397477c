/*
 * Keeps dashboard variables in step with the tile collection. Added tiles get their used-variable
 * and property-change subscriptions and have their used variables registered. Removed tiles are
 * unsubscribed, and matching dashboard variables are dropped by name. Nothing happens while a
 * reload is in progress.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        /// <summary>
        /// As an async void handler it cannot pass exceptions to the raiser, so failures are caught
        /// and logged below.
        /// </summary>
        private async void TilesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (isReloading)
            {
                this.LogDebug("", null, "");
                return;
            }

            this.LogDebug("", null, "");

            try
            {
                if (e.NewItems != null)
                {
                    foreach (TileControlViewModel tile in e.NewItems)
                    {
                        tile.TileViewModel.UsedVariables.CollectionChanged += OnChanged;
                        // Awaited inside the loop, so added tiles are handled one at a time in
                        // NewItems order.
                        await AddUsedVariables(tile.TileViewModel.UsedVariables);
                        tile.PropertyChanged += TileControlViewModelOnPropertyChanged;
                    }
                }

                if (IsLoaded
                    && e.Action == NotifyCollectionChangedAction.Add
                    && string.Equals(DashboardName, "", StringComparison.OrdinalIgnoreCase))
                {
                    await AddTile();
                }

                if (e.OldItems != null)
                {
                    foreach (TileControlViewModel tile in e.OldItems)
                    {
                        // Undoes the subscription made for added tiles, so a removed tile's
                        // variable changes no longer reach OnChanged.
                        tile.TileViewModel.UsedVariables.CollectionChanged -= OnChanged;
                    }

                    // The query runs lazily in the loop below and keeps only pairs that
                    // HasUsedVariable accepts.
                    var usedVariablesToDelete = from tile in e.OldItems.Cast<TileControlViewModel>()
                                                from usedVariable in tile.TileViewModel.UsedVariables
                                                where HasUsedVariable(new TileVariablePair<TileControlViewModel, UsedVariableModel>(tile, usedVariable))
                                                select usedVariable;

                    foreach (UsedVariableModel usedVariable in usedVariablesToDelete)
                    {
                        // Drops every dashboard variable with that name, including duplicates.
                        Variables.RemoveAll((DashboardVariableWithValueViewModel variable) => variable.Name == usedVariable.VariableName);
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogException(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, "");
            }

            this.LogDebug("", null, "");
        }
    }
}
