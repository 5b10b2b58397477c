/*
 * Defers a dashboard's asynchronous window-load routine until WPF raises that dashboard's Loaded
 * event.
 */
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using System.Windows;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using System.Windows.Controls;
using System;
using System.Linq.Expressions;
using DevExpress.Xpf.Grid;
using DevExpress.XtraRichEdit;
using Velrinex.Client.Common.DataLayer;
using Control = System.Windows.Controls.Control;
using Path = System.IO.Path;
using File = System.IO.File;
using Velrinex.Client.Windows.Basics;
using System.Drawing.Printing;
using System.IO;
using DevExpress.XtraPrinting;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Controls.Classes;

namespace Velrinex.Client.Windows.Controls
{
    [UsedByPlugins("VelrinexConsole")]
    public partial class VelrinexDesktop : UserControl, Client.Windows.Controls.Desktop.IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {

        /// <summary>
        /// Returns as soon as the handler is attached, since nothing here is awaited; the
        /// dashboard's own setup runs later, on load.
        /// </summary>
        public async void createBricks(VelrinexDashboardOld dashNix)
        {
            // Each call adds another subscription, so calling this twice for one dashboard runs
            // Window_Loaded twice per Loaded event, and Loaded fires again whenever the control
            // re-enters the visual tree.
            dashNix.Loaded += async (sender, args) => await dashNix.Window_Loaded();
        }
    }
}
