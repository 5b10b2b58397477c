/*
 * Removes a tile by guid from both the tiles backing list and the shown Tiles collection, then
 * rebuilds Tiles in backing-list order. GoBack steps back through the excludedNames history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        internal async Task RemoveTile(string guid)
        {
            var tile = tiles.SingleOrDefault(t => t.Guid == guid);

            // A removed flow-break tile passes its break and line height to the next tile, unless
            // that tile already starts a row.
            if (tile != null && tile.IsFlowBreak)
            {
                var index = tiles.IndexOf(tile);

                if (tiles.Count > index + 1)
                {
                    var next = tiles[index + 1];

                    if (!next.IsFlowBreak)
                    {
                        next.IsFlowBreak = true;
                        next.LineHeight = tile.LineHeight;
                    }
                }

                tile.PropertyChanged -= TileControlViewModelOnPropertyChanged;
            }

            // RemoveAll drops every tile with this guid, including any duplicates.
            tiles.RemoveAll(t => t.Guid == guid);
            Tiles.RemoveAll(t => t.Guid == guid);

            RenumberLayout();

            // When the dashboard name is empty, a tile is added after the removal.
            if (string.Equals(DashboardModel.DashboardName, "", StringComparison.OrdinalIgnoreCase))
            {
                await AddTile();
            }
        }

        /// <summary>
        /// After a removal, the shown tiles follow the order of the remaining tiles again (that
        /// order is the one AddTile stores).
        /// </summary>
        private void RenumberLayout()
        {
            // The order comes from tiles, filtered to those currently shown.
            var shown = tiles.Where(t => Tiles.Contains(t)).ToList();
            Tiles.Clear();
            Tiles.AddRange(shown);
        }

        public async Task GoBack()
        {
            if (excludedNames.Count > 1)
            {
                // With names [A, B, C], previous is B. The loop removes C and B, leaving [A], and
                // B is then passed to SetDashboardName.
                var previous = excludedNames.ElementAt(excludedNames.Count - 2);

                for (var i = 0; i < 2; i++)
                {
                    excludedNames.RemoveAt(excludedNames.Count - 1);
                }

                await SetDashboardName(previous);
            }
        }
    }
}
