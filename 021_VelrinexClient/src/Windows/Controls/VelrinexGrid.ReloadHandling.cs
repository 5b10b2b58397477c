/*
 * Adds reload entry points to the grid: each StartReloadHandlingAsync overload ends in one awaited
 * Refresh call, passing the force flag, a record guid and a column flag, with false always as
 * Refresh's fourth argument.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{

    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, Velrinex.Forms.IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {

        #region "Reload Methods"

        /// <summary>
        /// Reloads without setting columns, using the guid that GetGuidFromActiveRecord(true)
        /// returns before the refresh starts.
        /// </summary>
        public virtual async Task StartReloadHandlingAsync(bool forceRefresh)
        {
            await StartReloadHandlingAsync(forceRefresh, GetGuidFromActiveRecord(true), false);
        }

        /// <summary>
        /// Same as the one-flag overload, but the caller chooses setColumns.
        /// </summary>
        public virtual async Task StartReloadHandlingAsync(bool forceRefresh, bool setColumns)
        {
            await StartReloadHandlingAsync(forceRefresh, GetGuidFromActiveRecord(true), setColumns);
        }

        /// <summary>
        /// A caller passing only a guid gets setColumns true, unlike the one-flag overload, which
        /// passes false.
        /// </summary>
        public virtual async Task StartReloadHandlingAsync(bool forceRefresh, string selectedGuid, bool setColumns = true)
        {
            await Refresh(forceRefresh, selectedGuid, setColumns, false);
        }

        #endregion
    }
}
