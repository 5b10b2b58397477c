/*
 * Runs the view's reload and open work as fire-and-forget async void methods, each awaiting
 * InstanceHolder167.LogFormat with an async delegate and true. Exceptions are caught inside,
 * because an async void method returns no task a caller could observe. AsyncStarter.StartAsync
 * awaits Juniper with its View and SettingModel.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

using Common.Logging;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;

using Microsoft.Win32;

using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, IDisposable, ILuaExtensionContainer
    {
        private sealed partial class AsyncStarter
        {
            internal async Task StartAsync()
            {
                await Juniper(View, SettingModel);
            }
        }

        private async void ReloadDataInBackground()
        {
            LogWriter("", null, "");
            // The outer try exists only for its finally, so the closing steps still run if
            // ErrorLogger itself throws.
            try
            {
                try
                {
                    await InstanceHolder167.LogFormat(LoadDataAsync, true);
                }
                catch (Exception ex)
                {
                    ErrorLogger(ex, "");
                }
            }
            finally
            {
                // Reset after every reload attempt, whether loading succeeded or failed.
                focusedControl = ContentAccessor;
                LogWriter("", null, "");
            }
        }

        private async void OpenInBackground()
        {
            try
            {
                await InstanceHolder167.LogFormat(OpenAsync, true);
            }
            catch (Exception ex)
            {
                // Open failures are logged at Error level rather than rethrown.
                SingletonHolder753(ex, null, true, LogLevel.Error, "");
            }
        }
    }
}
