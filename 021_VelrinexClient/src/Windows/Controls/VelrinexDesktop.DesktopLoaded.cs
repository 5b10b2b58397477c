using System;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls {
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer {
        /// <summary>
        /// Dispatches on MainContent: containers only save, a DesktopMenu may reset the stored login,
        /// and anything else is left alone.
        /// </summary>
        /// <summary>
        /// Handler form of OnDesktopLoaded: the view's Loaded event and the select-design button
        /// (see RegisterEventHandlers) run it.
        /// </summary>
        private async void OnDesktopLoaded(object sender, RoutedEventArgs e) {
            await OnDesktopLoaded();
        }

        private async Task OnDesktopLoaded() {
            if (MainContent == null) return;

            if (MainContent is IDatabaseObjectContainer container) {
                await container.SaveChangesAsync();
                return;
            }

            // Everything below casts MainContent to DesktopMenu, so this check must stay before the
            // cast.
            if (!(MainContent is DesktopMenu)) return;

            string loginGuid = GetLoginGuid(null);
            // An empty login guid means there are no stored server settings to act on.
            if (loginGuid.Length <= 0) return;

            try {
                string benutzerkuerzel_kl_in = string.Empty;
                string benutzerkuerzel      = string.Empty;
                string benutzer_kennwort    = string.Empty;
                string benutzer_keyvalue    = string.Empty;
                ClassHelper.GetValues(DataLayer, CurrentUser, ref benutzerkuerzel_kl_in, ref benutzerkuerzel, ref benutzer_kennwort, ref benutzer_keyvalue);

                // Only an explicit Yes continues; No, Cancel and closing the dialog all leave the
                // settings untouched.
                if (VelrinexMessageBox.Show(string.Format(Properties.Resources.ResetLoginQuestion, benutzerkuerzel_kl_in),
                                       MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes) {
                    return;
                }

                ServerConnectorDataTable dt = new(DataLayer, nameof(PwoServerIniValue), new cFieldNames() {
                    nameof(PwoServerIniValue.GuidClient)
                });

                // Restricts the load to rows whose GuidClient equals this login guid, so the
                // delete below only sees this session's values.
                var filter = new cFilter();
                filter.Comparisons.Add(new(nameof(PwoServerIniValue.GuidClient), eFieldComparison.Equal, loginGuid));
                await dt.Open(filter, null);

                await dt.Delete(loginGuid);

                // Refreshing after the delete keeps the current search text, so the menu reflects
                // the removed settings.
                await ((DesktopMenu)MainContent).FilterAsync(SearchBox.Text, true);
            }
            catch (Exception ex) {
                // Failures are both logged and shown to the user; the method never rethrows.
                ClientMethods.ShowException(this, ex, null, true, global::Common.Logging.LogLevel.Error, "SystemInit");
                VelrinexMessageBox.Show(string.Format(Properties.Resources.ResetLoginError, ex.Message),
                                   MessageBoxButton.OK, MessageBoxImage.Information, null, true);
            }
        }

        /// <summary>
        /// The connection the desktop reads and writes its data through.
        /// </summary>
        private IServerConnector DataLayer => Connector;

        /// <summary>
        /// The logged-in user of the desktop's connection; null without a connection.
        /// </summary>
        public IActiveUserInfo CurrentUser => Connector?.GetActiveUserData();

        /// <summary>
        /// The GUID the stored login values are kept under: the given client's, or with null the
        /// active client of the connection; empty when there is none.
        /// </summary>
        private string GetLoginGuid(IActiveClientInfo client)
        {
            client ??= Connector?.GetActiveClientData();
            return client?.GUID ?? string.Empty;
        }
    }

    /// <summary>
    /// A login value the server stores for a client: GuidClient is the client it belongs to.
    /// The desktop uses the class name as the server object's name; that name is chosen here
    /// from the class the code names, no other code names the object.
    /// </summary>
    internal class PwoServerIniValue
    {
        public string GuidClient { get; set; }
    }

    /// <summary>
    /// Reads the values of a user that the desktop shows and stores.
    /// </summary>
    internal static class ClassHelper
    {
        /// <summary>
        /// The user's short name (Initials) as it is and in lower case (benutzerkuerzel_kl_in,
        /// read as "klein"), the password of the connection's login data and the user's GUID as
        /// key value; each is empty when it is not known.
        /// </summary>
        public static void GetValues(IServerConnector connector, IActiveUserInfo user, ref string shortNameLowerCase, ref string shortName, ref string password, ref string keyValue)
        {
            shortName = user?.Initials ?? string.Empty;
            shortNameLowerCase = shortName.ToLowerInvariant();
            password = connector?.LoginData?.Password ?? string.Empty;
            keyValue = user?.GUID ?? string.Empty;
        }
    }
}
