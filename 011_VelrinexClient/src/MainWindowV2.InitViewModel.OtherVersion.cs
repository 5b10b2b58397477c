/*
 * Connects the main window to a server and loads its dashboard during startup, returning an empty
 * string on success and an error text on a general failure. InitViewModelAsync restarts a startup
 * stopwatch and logs the target. It then configures the server connector returned by
 * ResourceLookup Slot05 with a service client, server name, port and credentials. After that it
 * awaits a fixed sequence of SlotBankAC steps, loads the dashboard model and wires the dashboard
 * layout events. A password-expired failure goes to its own handler, and any other exception is
 * logged and turned into a message. The finally block applies ControlStateSetter Slot7 on every
 * exit path.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using Velrinex.Client.Common.ServerConnector.ServiceClient;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Version_2.Login;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Version_2.UserSettings;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.ServerCommunicator;
using Velrinex.Client.Windows.ServerInterface;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using static Velrinex.Client.Common.ServerConnector.ServerConnector;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaction logic for MainWindowV2.xaml
    /// </summary>
    public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns string.Empty on success and on PasswordExpiredException, and otherwise the text
        /// built from the caught exception.
        /// </summary>
        private async Task<string> InitViewModelAsync(string servername, int port, AuthInfo authInfo, string language, string clientGuid)
        {
            try
            {
                // The try is nested so that the outer finally also runs after either catch block,
                // including the awaits inside them.
                try
                {
                    // Cleared before any work and set back to true only near the end of the
                    // success path, so a thrown exception leaves it false.
                    this.isDashboardVisible = false;
                    // Restarting here makes the elapsed times reported at the end cover only this
                    // initialization.
                    Velrinex.Client.EventSubscriber.Invoke(this.startupStopwatch, Velrinex.Client.EventSubscriber.RestartAction);
                    DialogPresenter.Invoke(this, $"{StringResources.Invoke(19296, StringResources.Slot1)}{servername}{StringResources.Invoke(8506, StringResources.Slot1)}{port}", null, StringResources.Invoke(19326, StringResources.Slot1), DialogPresenter.InfoEntry);
                    // The user name is logged only in user name and password mode.
                    if (AuthInfoReader.Invoke(authInfo, AuthInfoReader.Slot3) == AuthMode.UserNameAndPassword)
                        DialogPresenter.Invoke(this, InstanceHolder014.Invoke(StringResources.Invoke(19338, StringResources.Slot1), AuthInfoAccessor.Invoke(authInfo, AuthInfoAccessor.UserName), InstanceHolder014.Instance), null, StringResources.Invoke(19326, StringResources.Slot1), DialogPresenter.InfoEntry);
                    ControlStateSetter.Invoke(this, ControlStateSetter.Slot6);

                    string[] commandLineArgs = PluginConfigSource.Invoke(PluginConfigSource.Slot01);
                    // The flag is set when any command-line argument matches the cached predicate,
                    // and this happens before the Slot12 check below reads state from the same
                    // connector.
                    if (commandLineArgs.Any(PredicateCache.Instance.ContainsCommandText))
                        FlagSetter.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), true, FlagSetter.Instance12);

                    if (!StateHolder085.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), StateHolder085.Slot12))
                    {
                        // A new RestServiceClient is built from the given server and port only
                        // when the Slot12 state is false. Its extra flag is read from the current
                        // resource's server name.
                        bool connectionFlag = StateHolder085.Invoke(ServerNameReader.Invoke(ResourceSource.Invoke(ResourceSource.Current), ServerNameReader.Instance1), StateHolder085.Slot14);
                        LayoutEngine.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), new RestServiceClient(servername, port, connectionFlag), LayoutEngine.Instance);
                    }

                    ConnectionCommandRunner.Invoke(PropertyReader.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), PropertyReader.Instance1), servername, ConnectionCommandRunner.ServerName);
                    // The port is passed by reference through InstanceHolder011 before it reaches
                    // the connector's property holder.
                    ConnectionCommandRunner.Invoke(PropertyReader.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), PropertyReader.Instance1), InstanceHolder011.Invoke(ref port, InstanceHolder011.Instance), ConnectionCommandRunner.Port);
                    // Credentials are pushed only in user name and password mode. Under Windows
                    // authentication no user name or password is set here.
                    if (AuthInfoReader.Invoke(authInfo, AuthInfoReader.Slot3) == AuthMode.UserNameAndPassword)
                    {
                        ConnectionCommandRunner.Invoke(PropertyReader.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), PropertyReader.Instance1), AuthInfoAccessor.Invoke(authInfo, AuthInfoAccessor.UserName), ConnectionCommandRunner.UserName);
                        ConnectionCommandRunner.Invoke(PropertyReader.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), PropertyReader.Instance1), AuthValueResolver.Invoke(StateHolder082.Invoke(authInfo, StateHolder082.Slot04), AuthValueResolver.Resolve), ConnectionCommandRunner.Password);
                    }
                    // Read is invoked here and Write at the end of dashboard loading on the same
                    // connector. Moving either call changes which steps fall between them.
                    DocumentLocks.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), DocumentLocks.Read);
                    ValueBinder.Invoke(this.formatBitmap, ResourceLookup.Invoke(this, ResourceLookup.Slot05), ValueBinder.Instance15);

                    // Resetting the shared counter makes the two call counts logged at the end
                    // reflect only calls made during this startup.
                    ServerConnector.serverCalls = 0;
                    await SlotBankAC.Invoke(this, SlotBankAC.Slot4);
                    // Receives every original argument of this method.
                    await InstanceHolder019.Invoke(this, servername, port, authInfo, language, clientGuid, InstanceHolder019.Instance);

                    bool windowsAuth = AuthInfoReader.Invoke(authInfo, AuthInfoReader.Slot3) == AuthMode.WindowsAuthentication;
                    // The login handler's flag is updated and refreshed only when it disagrees
                    // with whether the mode is Windows authentication, so a matching state causes
                    // no refresh.
                    if (StateHolder085.Invoke(LoginInfoAccessor.Invoke(this.LoginInfoHandler, LoginInfoAccessor.Instance1), StateHolder085.Slot07) != windowsAuth)
                    {
                        FlagSetter.Invoke(LoginInfoAccessor.Invoke(this.LoginInfoHandler, LoginInfoAccessor.Instance1), windowsAuth, FlagSetter.Instance13);
                        LoginInfoInvoker.Invoke(this.LoginInfoHandler, LoginInfoInvoker.Refresh);
                    }

                    await SlotBankAC.Invoke(this, SlotBankAC.Slot5);
                    // The Slot6 task is started but not awaited until after the window buttons are
                    // updated. Slot7 and the button update therefore run while it is in progress,
                    // and any exception from it surfaces at the later await and reaches the
                    // general catch.
                    Task currentTask = SlotBankAC.Invoke(this, SlotBankAC.Slot6);
                    await SlotBankAC.Invoke(this, SlotBankAC.Slot7);

                    // Slot03 is always set true, while Slot04 copies the connector's Slot15 state.
                    WindowButtonsUpdateParams buttonsUpdate = new WindowButtonsUpdateParams();
                    StateHolder037.Invoke(buttonsUpdate, true, StateHolder037.Slot03);
                    StateHolder037.Invoke(buttonsUpdate, StateHolder085.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), StateHolder085.Slot15), StateHolder037.Slot04);
                    StaticHolder21.Invoke(this, buttonsUpdate, StaticHolder21.Instance1);
                    await currentTask;

                    DashboardModel dashboardModel = StaticHolder10.Invoke(StaticHolder09.Invoke(MarkdownParser.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), MarkdownParser.Instance), StaticHolder09.Instance4), StaticHolder10.Instance1);
                    // The load handler and both layout handlers are attached before LoadModel is
                    // awaited, so layout events raised during the load reach ShowIfReady and
                    // HideIfNotReady.
                    MenuItems.Invoke(InstanceHolder079.Invoke(this.dashboard, InstanceHolder079.Instance2), new RoutedEventHandler(this.OnMainGridLoaded), MenuItems.Support);
                    InstanceHolder079.Invoke(this.dashboard, InstanceHolder079.Instance2).DashboardLayoutLoading += this.ShowIfReady;
                    InstanceHolder079.Invoke(this.dashboard, InstanceHolder079.Instance2).DashboardLayoutLoaded += this.HideIfNotReady;
                    await global::EventSubscriber.Invoke(InstanceHolder079.Invoke(this.dashboard, InstanceHolder079.Instance2), dashboardModel, global::EventSubscriber.LoadModel);
                    FlagSetter.Invoke(InstanceHolder079.Invoke(this.dashboard, InstanceHolder079.Instance2), false, FlagSetter.Instance10);
                    DocumentLocks.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), DocumentLocks.Write);

                    await SlotBankAC.Invoke(this, SlotBankAC.Slot8);
                    ControlStateSetter.Invoke(this, ControlStateSetter.Slot8);
                    ControlStateSetter.Invoke(this, ControlStateSetter.Slot7);
                    // This entry and the one after Slot9 both report the server call count and
                    // stopwatch reading. The difference between them shows what Slot9 added.
                    DialogPresenter.Invoke(this, $"{StringResources.Invoke(19362, StringResources.Slot1)}{ServerConnector.serverCalls}{StringResources.Invoke(19422, StringResources.Slot1)}{FieldReader.Invoke(this.startupStopwatch, FieldReader.Instance)}{StringResources.Invoke(19456, StringResources.Slot1)}", null, StringResources.Invoke(19326, StringResources.Slot1), DialogPresenter.InfoEntry);
                    await SlotBankAC.Invoke(this, SlotBankAC.Slot9);
                    DialogPresenter.Invoke(this, $"{StringResources.Invoke(19474, StringResources.Slot1)}{ServerConnector.serverCalls}{StringResources.Invoke(19422, StringResources.Slot1)}{FieldReader.Invoke(this.startupStopwatch, FieldReader.Instance)}{StringResources.Invoke(19456, StringResources.Slot1)}", null, StringResources.Invoke(19326, StringResources.Slot1), DialogPresenter.InfoEntry);
                    this.isDashboardVisible = true;

                    // The prompt appears only when the connector's nullable value is set. Only an
                    // OK answer opens the desktop and runs CouponValidator with the user name,
                    // while Cancel skips both.
                    if (InstanceHolder034.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), InstanceHolder034.Instance).HasValue
                        && MessageBoxPresenter.Invoke(TextFormatter.Invoke(SlotBankA.Invoke(SlotBankA.Slot4), InstanceHolder034.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), InstanceHolder034.Instance).Value, TextFormatter.Instance1), DialogButtons.OkCancel, string.Empty, MessageBoxImage.Question, SlotBankA.Invoke(SlotBankA.Slot5), SlotBankA.Invoke(SlotBankA.Slot6), null, null, null, false, MessageBoxPresenter.Show) == MessageBoxResult.OK)
                    {
                        VelrinexDesktop desktop = await StaticHolder90.Invoke(this, false, null, StaticHolder90.OpenDesktop);
                        await CouponValidator.Invoke(desktop, AuthInfoAccessor.Invoke(authInfo, AuthInfoAccessor.UserName), true, null, CouponValidator.Instance);
                    }

                    // Navigation happens when the user is already logged in or the start page text
                    // fails the InstanceHolder022 check. The target is the start page when
                    // currentUri compares equal to an empty string, and currentUri otherwise;
                    // isLoggedIn is then cleared.
                    if (this.isLoggedIn || !InstanceHolder022.Invoke(TextSource.Invoke(TextSource.StartPage), InstanceHolder022.Instance2))
                    {
                        await StateHolder019.Invoke(this, AuthModeComparer.Invoke(this.currentUri, string.Empty, AuthModeComparer.Comparison) ? TextSource.Invoke(TextSource.StartPage) : this.currentUri, StateHolder019.Slot03);
                        this.isLoggedIn = false;
                        StartupNotifier.Invoke(StartupNotifier.Slot02);
                    }
                    // An empty string marks success.
                    return string.Empty;
                }
                catch (PasswordExpiredException etwm)
                {
                    // This catch must precede the general Exception catch to be reachable. It logs
                    // the exception and passes the user name to StateHolder019 Slot04, then
                    // returns an empty string like the success path.
                    ExceptionLogger.Invoke(this, etwm, StringResources.Invoke(19326, StringResources.Slot1), ExceptionLogger.Slot01);
                    await StateHolder019.Invoke(this, AuthInfoAccessor.Invoke(authInfo, AuthInfoAccessor.UserName), StateHolder019.Slot04);
                    return string.Empty;
                }
                catch (Exception ex)
                {
                    // The failure is logged as an error entry together with the exception.
                    DialogPresenter.Invoke(this, StringResources.Invoke(19528, StringResources.Slot1), ex, StringResources.Invoke(19326, StringResources.Slot1), DialogPresenter.ErrorEntry);

                    IServerConnector serverConnector = ResourceLookup.Invoke(this, ResourceLookup.Slot05);
                    // The connector can be null when the failure happened early, so the local
                    // database connection is read only when it exists.
                    ILocalDatabaseConnection localDb = serverConnector != null ? ThemeSwitcher.Invoke(serverConnector, ThemeSwitcher.Instance) : null;
                    // Both actions run only when the local database connection exists and its
                    // Slot16 state is true.
                    if (localDb != null && StateHolder085.Invoke(ThemeSwitcher.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), ThemeSwitcher.Instance), StateHolder085.Slot16))
                    {
                        Velrinex.Client.EventSubscriber.Invoke(ThemeSwitcher.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), ThemeSwitcher.Instance), Velrinex.Client.EventSubscriber.PrimaryAction);
                        Velrinex.Client.EventSubscriber.Invoke(ThemeSwitcher.Invoke(ResourceLookup.Invoke(this, ResourceLookup.Slot05), ThemeSwitcher.Instance), Velrinex.Client.EventSubscriber.SecondaryAction);
                    }

                    // A missing network additionally awaits the Start operation before the message
                    // is built.
                    if (ex is NoNetworkAvailableException)
                        await AsyncOperationStarter.Invoke(this, AsyncOperationStarter.Start);

                    string message = TextBoxReader.Invoke(ex, TextBoxReader.Slot10);
                    // When ObjectComparer Instance2 yields a non-null exception, its text is
                    // joined to the first. For example, texts A and B become A, the separator and
                    // B combined by StaticHolder43.
                    if (ObjectComparer.Invoke(ex, ObjectComparer.Instance2) != null)
                        message = StaticHolder43.Invoke(message, TextSource.Invoke(TextSource.Separator), TextBoxReader.Invoke(ObjectComparer.Invoke(ex, ObjectComparer.Instance2), TextBoxReader.Slot10), StaticHolder43.Instance1);
                    return message;
                }
            }
            finally
            {
                // Slot7 is applied on every exit. On the success path it was already applied once
                // before, and here it also covers the failure and password-expired paths.
                ControlStateSetter.Invoke(this, ControlStateSetter.Slot7);
            }
        }
    }
}
