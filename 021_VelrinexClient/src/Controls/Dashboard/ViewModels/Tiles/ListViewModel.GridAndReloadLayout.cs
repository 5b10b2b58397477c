#region Using Directives

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.LayoutControl;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;

#endregion

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    /// <summary>
    /// ViewModel for <see cref="ListTileModel"/>.
    /// </summary>
    public partial class ListViewModel : RefreshableTileViewModel
    {
        // RefreshWhole stands in the other piece ListViewModel.RefreshWhole.OtherVersion.cs (the fuller copy; nothing calls it).

        public delegate void ReloadLayoutEventHandler(object sender, ReloadLayoutEventArgs args);

        private GridViewModel gridViewModel;

        /// <summary>
        /// The grid model of the list the tile shows: a tile grid with the tile's columns, filter
        /// and record limit, made on first use.
        /// </summary>
        public GridViewModel GridViewModel
        {
            get
            {
                if (gridViewModel == null)
                {
                    gridViewModel = GridViewModel.Create(GridType.Tile);
                    gridViewModel.ColumnViewModels = ColumnViewModels;
                    gridViewModel.Filter = TileModel?.Filter;
                    gridViewModel.MaxRecords = TileModel?.MaxRecords ?? 0;
                }
                return gridViewModel;
            }
        }
    }
}
