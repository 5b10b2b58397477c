using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.Basics;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexBI.xaml
    /// </summary>
    public partial class VelrinexBI : UserControl, IDesktopUserControl
    {
        /// <summary>
        /// async void, so the try block is the only place a failure is seen; an exception escaping
        /// it would reach the dispatcher instead of the user.
        /// </summary>
        private async void VelrinexCommon_UIElementLoaded(object sender)
        {
            try
            {
                // The `as` cast makes VelrinexControl null when the sender is not a VelrinexGrid,
                // so the refresh then runs as if the control had been reset.
                VelrinexControl = sender as VelrinexGrid;
                await VisibleVelrinexObject.RefreshAsync();
            }
            catch (Exception e)
            {
                this.ShowExceptionMessage(e, "Fehler im VelrinexBI Control!");
            }
        }

        /// <summary>
        /// Callers cannot await this; the refresh finishes after the call returns.
        /// </summary>
        private async void ResetVelrinexControl()
        {
            try
            {
                // Cleared before the refresh so the reloaded data is no longer bound to the
                // previous grid.
                VelrinexControl = null;
                await VisibleVelrinexObject.RefreshAsync();
            }
            catch (Exception e)
            {
                this.ShowExceptionMessage(e, "Unbedingt Administrator benachrichtigen!");
            }
        }
    }
}
