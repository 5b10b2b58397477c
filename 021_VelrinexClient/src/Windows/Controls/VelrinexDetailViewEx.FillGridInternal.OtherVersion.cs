/*
 * Routes the fill of one control on this screen by its runtime type and returns a task that
 * finishes when that fill finishes. Only the grid path receives the refreshData flag.
 */
namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using Velrinex.Client.Common;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.Json;
    using Velrinex.Client.Common.Logging;
    using Velrinex.Client.Common.Models.Grid;
    using Velrinex.Client.Common.PluginAttribute;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Common.Utils;
    using Velrinex.Client.Windows.Basics;
    using Velrinex.Types;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer
    {
        #region Internal Methods

        /// <summary>
        /// Fills one grid of this screen; the control decides the path. A VelrinexGrid goes through
        /// the desktop extensions, a VelrinexPropertyGrid gets the current DatabaseObject, and any
        /// other control is left untouched.
        /// </summary>
        internal async Task FillGridInternal(Control grid, bool refreshData)
        {
            VelrinexGrid velrinexGrid = grid as VelrinexGrid;

            if (velrinexGrid != null)
            {
                // Detail grids have their columns hidden before the fill starts, so the fill runs
                // on a grid whose column set is already reduced.
                if (velrinexGrid.GridType == GridType.Detail)
                {
                    HideDetailColumns(velrinexGrid);
                }

                // refreshData is forwarded only here; the property-grid path ignores it.
                await FillGrid_DesktopExtensionsInternal(velrinexGrid, refreshData);
            }
            else
            {
                VelrinexPropertyGrid velrinexPropertyGrid = grid as VelrinexPropertyGrid;

                // When the cast fails, the null-conditional yields null and the fallback awaits an
                // already completed task. An unsupported control then returns at once instead of
                // throwing.
                await (velrinexPropertyGrid?.SetObjectAsync(ConnectorDataTable) ?? Task.CompletedTask);
            }
        }

        #endregion
    }
}
