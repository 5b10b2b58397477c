/*
 * Narrows the user list box to matching entries, either by a text filter or by the roles in the
 * roles list box. Both handlers clear the user list box and refill it from the shared allUsers
 * collection, so whichever ran last decides what is shown. With no filter text or no roles, every
 * user is shown in allUsers order; otherwise the matches are sorted by Name. A third handler keeps
 * the stored database model in step with the settings view model.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Collections.Specialized;
using System.Linq;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.Models;

namespace Velrinex.Client
{
    public partial class VelrinexUserSettings : IPluginObject, IDesktopUserControl
    {
        /// <summary>
        /// Holds a user's id, names, role and active client as plain text.
        /// </summary>
        private class SelectedUserItem
        {
            public string GUID { get; set; }
            public string Name { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string RoleName { get; set; }
            public string ActiveClient { get; set; }
        }

        private void OnUsersFilterChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Both the filter and every searched field are lowercased, so matching ignores case; a
            // null Text yields a null filter, which shows all users.
            string? filter = txbUsersFinder.Text?.ToLower();

            ListBoxUsers.Items.Clear();

            if (string.IsNullOrEmpty(filter))
            {
                foreach (var user in allUsers)
                {
                    ListBoxUsers.Items.Add(user);
                }

                return;
            }

            // A user matches when any of the six fields contains the filter, e.g. "adm" matches a
            // RoleName of "Admin"; a null field counts as no match through "== true".
            var users = allUsers.AsParallel().OrderBy((x) =>
            {
                return x.Name;
            }).Where(x => x.GUID?.ToLower().Contains(filter) == true ||
                          x.ActiveClient?.ToLower().Contains(filter) == true ||
                          x.Name?.ToLower().Contains(filter) == true ||
                          x.FirstName?.ToLower().Contains(filter) == true ||
                          x.LastName?.ToLower().Contains(filter) == true ||
                          x.RoleName?.ToLower().Contains(filter) == true)
                          .ToList();

            foreach (var user in users)
            {
                ListBoxUsers.Items.Add(user);
            }
        }

        private void ListBoxRoles_ItemsSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only string items count as selected roles.
            var items = ListBoxRoles.Items.OfType<string>();

            ListBoxUsers.Items.Clear();

            if (!items.Any())
            {
                foreach (var user in allUsers)
                {
                    ListBoxUsers.Items.Add(user);
                }

                return;
            }

            // Users with a null RoleName are left out whenever roles are present.
            var users = allUsers.Where(x => x.RoleName != null ? items.Contains(x.RoleName) : false).OrderBy((x) =>
            {
                return x.Name;
            });

            foreach (var user in users)
            {
                ListBoxUsers.Items.Add(user);
            }
        }

        private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The kept database model is refreshed when the view model reports a change of its
            // tile (which it also reports when its server connection changes), so the apply step
            // uses the current database model.
            if (e?.PropertyName == nameof(DatabaseObjectSettingsViewModel.TileModel))
            {
                _databaseObjectModel = settingsViewModel.SelectedDatabaseObject;
            }
        }
    }
}
