/*
 * Plugin startup queues menu registration on the desktop's menu grid and forwards two desktop
 * events to the telephony integration singleton. Two menu actions send the current menu line,
 * resolved to an absolute path, to a server action function. Each then shows either the returned
 * text behind a fixed prefix or a fixed message, and reloads the menu grid. Failures are caught
 * inside each method, so callers never see an exception.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Logging;
using Velrinex.Client.Windows.ServerCommunicator;
using Velrinex.Client.Windows.ServerInterface;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Unity;
using Unity.Injection;
using VariablesMerger = Velrinex.Database.cProcessParameters;

namespace Velrinex.Client
{
    public partial class DefaultPlugins : PluginObject
    {
        /// <summary>
        /// Does nothing when a debugger is attached or when Connector or Desktop is null, so
        /// telephony setup is skipped in those cases.
        /// </summary>
        public override async Task Initialize()
        {
            try
            {
                if (Tools.DebuggerAttached) return;

                if (Connector == null) return;

                if (Desktop == null) return;

                // Registration is queued at background priority and not awaited, so Initialize
                // goes on at once and the menu registers after higher-priority UI work.
                if (Desktop.MenuGrid != null)
                    _ = Desktop.MenuGrid.Dispatcher.BeginInvoke(
                        DispatcherPriority.Background,
                        new System.Action(() => CoreObject.RegisterMenu(Desktop.MenuGrid)));

                // One instance serves both events; the lambdas keep it alive for as long as the
                // desktop holds the handlers. It starts on the signed-in connector (TAPI line, call
                // journal) and then opens its tray icon and call window with the desktop; without
                // the calls object on the server it stays off and ignores the events.
                var TI = Velrinex.Client.Windows.TelephonyIntegration.TelephonyIntegration.Instance;
                TI.Init(Connector);
                TI.AfterStartApplication(Desktop);
                // Each call of Initialize adds one more pair of handlers, so running it twice
                // would deliver every event to the integration twice.
                Desktop.DoActionMenuMethod += (n) => TI.DoActionMenuMethod(n);
                Desktop.BeforePhoneCall += (n) => TI.BeforePhoneCall(n);
            }
            catch (Exception ex)
            {
                // The message box blocks until dismissed, and only then is the exception logged
                // under its fixed tag.
                MessageBox.Show(ex.Message);
                CoreObject.LogException(this, ex, "D29BOPvyc0GfSDJ21gNa9w");
            }
        }

        /// <summary>
        /// The path parameter is the only input sent to the server; the result decides which
        /// message appears before the menu reloads.
        /// </summary>
        public async Task CreatePurchaseOrder(VelrinexDesktop desktop)
        {
            try
            {
                cProcessParameters processParameters = new cProcessParameters();

                // RelativeAsAbsolutPath turns the selected menu line into the path value sent as
                // the parameter.
                string pluginPath = RelativeAsAbsolutPath(desktop.MenuLine);

                processParameters.Add(new cProcessParameter { Name = LanguageCore.GetGlobalValue("CIhmO9LUM0i2rk7tcBZ60A"), Value = pluginPath });
                string result = await ServerConnector.ExecuteVelrinexActionFunction(LanguageCore.GetGlobalValue("JjeEbXMhmUq1vPIa8kD/FA"), LanguageCore.GetGlobalValue("QUEry/WTmkmvycs/w3SfuA"), processParameters);
                // Only an exact empty string selects the fixed message. A null result takes this
                // branch, and Concat treats null as empty, so the prefix appears alone.
                if (result != string.Empty)
                {
                    VelrinexMessageBox.Show(System.String.Concat(LanguageCore.GetGlobalValue("jxHXgiWGbk+qT/vV/oKRxw"), result), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }
                else
                {
                    VelrinexMessageBox.Show(LanguageCore.GetGlobalValue("rIaXY6QRxEm0a94zspEBoQ"), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }

                VelrinexGrid menuGrid = desktop.MenuGrid;
                // With no menu grid this awaits an already completed task, so the method finishes
                // after the message.
                Task task = menuGrid?.ReloadComplete() ?? Task.CompletedTask;
                await task;
            }
            catch (Exception ex)
            {
                // The log tag is the same lookup key used as the server function name, so log
                // entries can be matched to the action.
                CoreObject.LogException(this, ex, LanguageCore.GetGlobalValue("QUEry/WTmkmvycs/w3SfuA"));
                VelrinexMessageBox.Show(System.String.Concat(LanguageCore.GetGlobalValue("jxHXgiWGbk+qT/vV/oKRxw"), ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
        }

        /// <summary>
        /// Mirrors CreatePurchaseOrder step for step; only the server function key and the log tag
        /// differ.
        /// </summary>
        public async Task CreateRequirementRecord(VelrinexDesktop desktop)
        {
            try
            {
                cProcessParameters processParameters = new cProcessParameters();

                string pluginPath = RelativeAsAbsolutPath(desktop.MenuLine);

                processParameters.Add(new cProcessParameter { Name = LanguageCore.GetGlobalValue("CIhmO9LUM0i2rk7tcBZ60A"), Value = pluginPath });
                string result = await ServerConnector.ExecuteVelrinexActionFunction(
                    LanguageCore.GetGlobalValue("JjeEbXMhmUq1vPIa8kD/FA"),
                    LanguageCore.GetGlobalValue("2vVrVxnKVE6Ys+QB8rLmNQ"),
                    processParameters);

                if (result != string.Empty)
                {
                    VelrinexMessageBox.Show(System.String.Concat(LanguageCore.GetGlobalValue("jxHXgiWGbk+qT/vV/oKRxw"), result), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }
                else
                {
                    VelrinexMessageBox.Show(LanguageCore.GetGlobalValue("rIaXY6QRxEm0a94zspEBoQ"), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }

                VelrinexGrid menuGrid = desktop.MenuGrid;
                Task task = menuGrid?.ReloadComplete() ?? Task.CompletedTask;
                await task;
            }
            catch (Exception ex)
            {
                // Exceptions from the path resolution, the server call or the grid reload all end
                // up here and are shown behind the same prefix as a server result.
                CoreObject.LogException(this, ex, LanguageCore.GetGlobalValue("2vVrVxnKVE6Ys+QB8rLmNQ"));
                VelrinexMessageBox.Show(System.String.Concat(LanguageCore.GetGlobalValue("jxHXgiWGbk+qT/vV/oKRxw"), ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
        }
    }
}
