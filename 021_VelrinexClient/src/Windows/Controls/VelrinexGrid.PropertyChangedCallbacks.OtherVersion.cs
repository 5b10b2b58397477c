/*
 * Rebuilds the grid when one of two dependency properties changes: new settings data re-runs the
 * settings-driven initialization, and a new menu state re-renders the options menu. Both callbacks
 * follow one pattern: log the change, hide the grid on its dispatcher, await the rebuild, log any
 * exception, then make the grid visible again.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// The signature matches WPF's void-returning PropertyChangedCallback, so this is async
        /// void and must catch its own exceptions; nothing awaits it.
        /// </summary>
        private static async void OnSettingsDataResultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Log.Debug(typeof(VelrinexGrid), "Settings data result changed");

            var grid = (VelrinexGrid)d;

            try
            {
                await grid.Dispatcher.InvokeTaskAsync(async () =>
                {
                    // Hidden rather than Collapsed, so the grid keeps its layout space while it is
                    // not shown during the rebuild.
                    grid.Visibility = Visibility.Hidden;

                    await grid.InitializeFromSettings();
                }, true);
            }
            catch (Exception ex)
            {
                Log.Error(typeof(VelrinexGrid), ex);
            }
            finally
            {
                // This sits in finally so that a failed initialization still leaves the grid
                // visible instead of stuck hidden.
                grid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// This mirrors the settings callback, but the rebuild step renders the options menu.
        /// </summary>
        private static async void OnGridMenuStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Log.Debug(typeof(VelrinexGrid), "Grid menu state changed");

            var grid = (VelrinexGrid)d;

            try
            {
                await grid.Dispatcher.InvokeTaskAsync(async () =>
                {
                    grid.Visibility = Visibility.Hidden;

                    await grid.RenderOptionsMenu();
                }, true);
            }
            catch (Exception ex)
            {
                Log.Error(typeof(VelrinexGrid), ex);
            }
            finally
            {
                grid.Visibility = Visibility.Visible;
            }
        }

    }
}
