/*
 * Loads client plugins and logs the user in for the main window. LoadPlugins resets the desktop
 * menu's plugins, waits for the dashboard synchronizer, builds a new plugin loader and initializes
 * the plugin host for the active profile. It applies that profile only when the stored profile
 * matches, then loads the desktop menu. Login hands a callback that clears the old client,
 * connects the dashboard and builds a new DatabaseClient on the UI thread. The pluginLoader and
 * desktopMenu fields are shared between these paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Version_2;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client;

/// <summary>
///     Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
{
    /// <summary>
    /// Replaced on every LoadPlugins call and null until the first one.
    /// </summary>
    private ClientPluginLoader pluginLoader;

    /// <summary>
    /// Before any plugin load this yields an empty string instead of reading the loader.
    /// </summary>
    internal string GetLoadedAssemblies()
    {
        if (pluginLoader != null)
        {
            return pluginLoader.LoadedAssemblies;
        }
        else
        {
            return String.Empty;
        }
    }

    private async Task LoadPlugins()
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        Log.Debug(this, "");

        desktopMenu?.ResetPlugins();
        // Plugin loading starts only once the synchronizer's wait has completed.
        await dashboard.Synchronizer.WaitForSyncAsync(false);

        pluginLoader = new ClientPluginLoader(PluginHost);
        await pluginLoader.LoadPlugins();

        // Without an active profile, host initialization and profile application are skipped, but
        // the desktop menu still loads below.
        if (ActiveProfile != null)
        {
            try
            {
                await PluginHost.InitializeAsync(this, ActiveProfile, "");
            }
            catch (Exception e)
            {
                // An initialization failure is only logged, so the stored-profile checks still
                // run.
                Log.Error(this, "Fehler beim laden der Plugins", e);
            }

            if (ProfileStore.Current.StoredProfile.IsValid)
            {
                var id = ProfileStore.Current.StoredProfile.Id;
                var t = PluginHost.Profile.Id;
                // Applies only when the stored Id is null, empty or equal to the host's profile
                // Id: stored "A" with host "A" applies, stored "A" with host "B" just logs a
                // warning.
                if (id == null || id == string.Empty || id == t)
                {
                    try
                    {
                        // An incompatible host only triggers a warning box; the profile is still
                        // applied afterwards.
                        if (!ProfileManager.Instance.IsCompatible(PluginHost))
                            VelrinexMessageBox.Show(Velrinex.Resources.Resources.Client_Plugins_Warning_Incompatible,
                                MessageBoxButton.OK, MessageBoxImage.Warning, null, true);
                        ProfileManager.Instance.Apply(ActiveProfile);
                    }
                    catch (Exception e)
                    {
                        Log.Error(this, Velrinex.Resources.Resources.Client_Plugins_Error_Apply, e);
                    }
                }
                else
                {
                    Log.Warn(this, "");
                }
            }
            else
            {
                Log.Warn(this, "");
            }
        }

        if (desktopMenu != null)
        {
            await desktopMenu.LoadAsync();
            await desktopMenu.LoadAsync();
        }

        Log.Debug(this, $"Plugin loading took {stopwatch.ElapsedMilliseconds}ms");
    }

    private void Login()
    {
        // The last callback argument, when true, asks to reopen the last used tab; the sixth
        // argument is ignored.
        Login(async (language, authInfo, clientGuid, servername, port, _, o) =>
        {
            try
            {
                // The previous client is cleared and the field nulled before connecting, so no old
                // menu survives a failed connect.
                await Dispatcher.ClearOldClient(desktopMenu);
                desktopMenu = null;

                EnforceMainWindow(true);

                // With ConfigureAwait(false) the rest may run off the UI thread, which is why the
                // client is built through Dispatcher.Invoke.
                await dashboard.ConnectAsync(servername, port,
                    new ConnectionAttemptInfo
                    {
                        Authentication = authInfo,
                        ClientGuid = clientGuid,
                        DefaultLanguage = this.GetAppSettingsSerialized().DefaultLanguage
                    }).ConfigureAwait(false);

                Dispatcher.Invoke(() =>
                {
                    Title = $"Velrinex Client {Assembly.GetExecutingAssembly().GetName().Version} (Version 2.0)";

                    desktopMenu = new DatabaseClient(
                        new ClientContext(clientGuid, language, dashboard), VisibleTabSelector, new List<Type>(),
                        typeof(UpdateInfoPackage), null, typeof(MainWindowV2).Assembly, typeof(Tab),
                        typeof(DefaultTab));
                    desktopMenu.MessageTypeClientCompatibilityChecked += desktopMenu_OnMessageTypeClientCompatibilityChecked;
                    // Entity types from the assembly defining DbConnection are removed, then
                    // Person is explicitly allowed.
                    desktopMenu.RemoveAllowedEntities(typeof(DbConnection).Assembly);
                    pluginLoader.ClientUpdated = true;
                    desktopMenu.AllowedEntityTypes.Add(typeof(Person));
                    
                    Title =
                        $"Velrinex Client {Assembly.GetExecutingAssembly().GetName().Version} ({ClientLanguage.CurrentLanguageCultureInfo.Name})";
                });

                if (o is true) Log.Info(this, "Trying to open last tab");
                // A landing tab is added when reopening was not requested or did not succeed.
                if (o is true && OpenLastUsedTab())
                    Log.Info(this, "Opening of last tab succeeded");
                else
                    desktopMenu.Dispatcher.Invoke(() => { desktopMenu.Tabs.Add(new LandingTab()); });
            }
            catch (Exception e)
            {
                // Any failure while clearing, connecting or building the client is logged and
                // shown to the user as an error.
                Log.Error(this, "Some exception", e);
                await GetWindowV2().ShowMessageAsync(Velrinex.Resources.Resources.Client_Login_Error_Unexpected,
                    e.Message, DXMessageBoxIcon.Error);
            }
        });
    }
}
