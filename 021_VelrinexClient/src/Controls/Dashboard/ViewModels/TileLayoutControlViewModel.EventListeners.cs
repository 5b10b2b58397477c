/*
 * Keeps the dashboard's tile and variable views in step with collection-change notifications. Tile
 * changes are mirrored into the displayed Tiles list. Variable changes are mirrored into
 * DisplayedVariables, and queryable tiles that use a changed variable are flagged for refresh.
 * When the filter text changes, layout is first copied from the displayed tiles back to the full
 * tiles list, and then Tiles is rebuilt from that list. ShowBackButton stores its handlers in
 * layoutChangeHandler through lock-free add and remove.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        #region Properties and Indexers

        #region Events
        /// <summary>
        /// Subscriptions go through a compare-and-swap loop, so a handler added or removed
        /// concurrently on another thread is not lost.
        /// </summary>
        public event System.Windows.RoutedEventHandler ShowBackButton
        {
            add
            {
                RoutedEventHandler? eventHandler1;
                var eventHandler2 = layoutChangeHandler;
                do
                {
                    eventHandler1 = eventHandler2;
                    var eventHandler3 = eventHandler1 == null
                        ? value
                        : (RoutedEventHandler)Delegate.Combine(eventHandler1, value);
                    // CompareExchange writes the combined delegate only if the field still holds
                    // the snapshot, and returns what it found; a mismatch means another thread
                    // changed the field, so the loop retries with that newer value.
                    eventHandler2 = System.Threading.Interlocked.CompareExchange(ref layoutChangeHandler, eventHandler3, eventHandler1);
                }
                while (eventHandler2 != eventHandler1);
            }
            remove
            {
                RoutedEventHandler? eventHandler1;
                var eventHandler2 = layoutChangeHandler;
                do
                {
                    eventHandler1 = eventHandler2;
                    // Delegate.Remove yields null once the last handler is removed, which leaves
                    // layoutChangeHandler null.
                    var eventHandler3 = (RoutedEventHandler)Delegate.Remove(eventHandler1, value);
                    eventHandler2 = System.Threading.Interlocked.CompareExchange(ref layoutChangeHandler, eventHandler3, eventHandler1);
                }
                while (eventHandler2 != eventHandler1);
            }
        }
        #endregion Events
        #endregion Properties and Indexers
        #region Methods
        #region Event Listeners
        /// <summary>
        /// Tiles listener.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnTilesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only a loadingFlag holding false stops processing; a null flag or a true flag lets
            // the change through.
            if (loadingFlag != null && !loadingFlag.Value)
                return;

            switch(e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // OfType drops any added item that is not a TileControlViewModel.
                    Tiles.AddRange(e.NewItems.OfType<TileControlViewModel>());
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Replace and Move actions match no case and leave Tiles unchanged.
                    Tiles.RemoveAll(t => e.OldItems.Contains(t));
                    break;

                case NotifyCollectionChangedAction.Reset:
                    Tiles.Clear();
                    break;
            }
        }

        public static void SyncDisplayedVariables(NotifyCollectionChangedEventArgs e, ICollection<DashboardVariableWithValueViewModel> displayedVariables)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Items already present are skipped, so a repeated Add never duplicates a
                    // variable.
                    e.NewItems.Cast<DashboardVariableWithValueViewModel>().Where(nvi => !displayedVariables.Contains(nvi)).ForEach(displayedVariables.Add);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    e.OldItems.Cast<DashboardVariableWithValueViewModel>().ForEach(d => displayedVariables.Remove(d));
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Reset is listed so that it leaves displayedVariables untouched without
                    // reaching the warning below.
                    break;

                default:
                    // Replace and Move actions end up here.
                    ViewModelType.LogWarning($"Unhandled NotifyCollectionChangedEventArgs.Action {e.Action}");
                    break;
            }
        }

        private void OnVariablesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SyncDisplayedVariables(e, DisplayedVariables);

            // Only the derived argument type carries a changed variable; plain collection-change
            // arguments skip the refresh step.
            var modifiedArgs = e as NotifyCollectionChangedEventArgsWithModifiedVariable;
            if (modifiedArgs?.ChangedVariable != null)
            {
                // The full tiles list is searched rather than Tiles, so tiles hidden by the filter
                // are also flagged for refresh.
                tiles.Where(t => t.UsesVariable(modifiedArgs.ChangedVariable))
                    .Select(t => t.TileViewModel)
                    .OfType<QueryableTileViewModel>()
                    .ForEach(m => m.RefreshDataRequested = true);
            }

            HasDisplayedVariables = DisplayedVariables.Count > 0;
        }

        private void UpdateFilter()
        {
            // Runs before the early return so that edits made in the displayed tiles reach the
            // backing tiles, which is the list Tiles is rebuilt from.
            CopyViewLayoutToTiles();

            // check if the search text was changed
            if (string.Equals(FilterText, filterText, StringComparison.CurrentCultureIgnoreCase))
                return;

            // update cached search text
            filterText = FilterText?.Trim() ?? string.Empty;

            // Tiles is rebuilt from scratch, keeping only the tiles that pass MatchesSearchText.
            Tiles.Clear();
            Tiles.AddRange(tiles.Where(MatchesSearchText));
        }

        #endregion Event Listeners

        private void CopyViewLayoutToTiles()
        {
            foreach (var viewTile in Tiles)
            {
                // SingleOrDefault throws if two backing tiles share a Guid; a displayed tile with
                // no match is skipped.
                var tile = tiles.SingleOrDefault(t => t.Guid == viewTile.Guid);
                if (tile == null)
                    continue;

                tile.ApplyLayout(viewTile.LayoutData, IsEditMode);
                tile.IsExpanded = viewTile.IsExpanded;
            }
        }

        private bool IsTileVisible(TileControlViewModel tile)
        {
            // An empty or null filter shows every tile.
            if (string.IsNullOrEmpty(FilterText))
                return true;

            // Both sides are lower-cased, so the filter "rev" matches a caption of "Revenue"; a
            // tile with no view model never matches a non-empty filter.
            var search = FilterText.ToLower();
            var viewModel = tile.TileViewModel;
            if (viewModel == null)
                return false;

            return viewModel.TileCaption.ToLower().Contains(search)
                   || viewModel.Subtitle.ToLower().Contains(search)
                   || viewModel.Description.ToLower().Contains(search);
        }
        #endregion Methods
    }
}
