using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils.AdminSettings;
using Velrinex.Types.UserMapping;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels;

/// <summary>
/// Stellt den View für die Benutzer-Zuordnung dar.
/// </summary>
public class UserMappingControlViewModel : ViewModelBase
{
    #region Properties (Model)

    private UserMappingsModel _model;

    /// <summary>
    /// Das Model für den View (Velrinex-Benutzer &lt;-&gt; AD-Benutzer).
    /// </summary>
    public UserMappingsModel Model
    {
        get => _model;
        set
        {
            if (_model == value) return;
            _model = value;
        }
    }

    #endregion

    #region Properties (Benutzerlisten)

    /// <summary>
    /// Ruft die Liste der Velrinex-Benutzer ab oder legt diese fest.
    /// </summary>
    public ObservableCollection<VelrinexUser> DbUsers { get; set; }


    /// <summary>
    /// Ruft die Liste der AD-Benutzer ab oder legt diese fest.
    /// </summary>
    public ObservableCollection<DomainUserViewModel> ADUsers { get; set; }


    /// <summary>
    /// Ruft die Liste der zugeordneten Benutzer ab oder legt diese fest.
    /// </summary>
    public ObservableCollection<UserMapping> MappedUsers { get; set; }


    /// <summary>
    /// Ruft die Gruppen aus dem AD ab oder legt diese fest.
    /// </summary>
    public List<GroupViewModel> Groups { get; set; }

    #endregion

    #region Properties and Events

    /// <summary>
    /// Task welche zum aktualisieren der AD-Benutzer heran gezogen wird.
    /// </summary>
    public event Func<IServerConnector, ActiveDirectorySettings, Task> RefreshEvent;

    #endregion

    #region Properties (Selection)

    private List<DomainUserViewModel> _selectedAdUsers;
    private VelrinexUser _selectedDbUser;
    private UserMapping _selectedUserMapping;

    /// <summary>
    /// Das ausgewählten Benutzer-Zuordnungs-Element.
    /// </summary>
    public UserMapping SelectedUserMapping
    {
        get => _selectedUserMapping;
        set
        {
            _selectedUserMapping = value;
            RaisePropertyChanged(nameof(SelectedUserMapping));
        }
    }
    /// <summary>
    /// Der ausgewählten Benutzer.
    /// </summary>
    public List<DomainUserViewModel> SelectedAdUsers
    {
        get => _selectedAdUsers;
        set => _selectedAdUsers = value;
    }

    /// <summary>
    /// Der ausgewählte DB-Benutzer.
    /// </summary>
    public VelrinexUser SelectedDbUser
    {
        get => _selectedDbUser;
        set
        {
            if (_selectedDbUser == value) return;
            _selectedDbUser = value;
        }
    }

    #endregion
    #region Properties (Server)

    private IServerConnector _serverConnector;
    private ActiveDirectorySettings _adSettings;
    private bool _refreshEnabled;

    /// <summary>
    /// Ruft ab ob der Refresh-Button aktiv ist.
    /// </summary>
    public bool RefreshEnabled
    {
        get => _refreshEnabled;
        set => _refreshEnabled = value;
    }

    #endregion
    #region Properties (Dirty and Mappings)

    private Dictionary<string, Dictionary<string, List<string>>> _groupDictionary;
    private Dictionary<string, GroupViewModel> _groups;

    private bool _dirty;
    private bool _initialized;
    private bool _showNotification;
    private string _notificationText;

    /// <summary>
    /// Ruft ab ob Änderungen am Mapping vorhanden sind.
    /// </summary>
    public bool Dirty
    {
        get => _dirty;
        set
        {
            if (_dirty == value) return;
            _dirty = value;
            RaisePropertyChanged(nameof(Dirty));
        }
    }

    private UserMappingControlViewModel()
    {
        _selectedAdUsers = new List<DomainUserViewModel>();
    }

    /// <summary>
    /// Erstellt eine leere Instanz eines Benutzer-Mapping-View-Models.
    /// </summary>
    /// <returns>Die leere Instanz des Users-Mapping-View-Models</returns>
    public static UserMappingControlViewModel CreateEmpty()
    {
        var viewModel = new UserMappingControlViewModel();
        viewModel.RefreshEnabled = false;

        return viewModel;
    }

    /// <summary>
    /// Loads the mapping data on a worker thread and waits at most 20000 ms (20 s). If the load
    /// fails or times out, an error box is shown and an empty view model is returned, which keeps
    /// the connector and settings so a refresh can be attempted.
    /// </summary>
    public static async Task<UserMappingControlViewModel> LoadFromServer(IServerConnector connector, ActiveDirectorySettings adSettings)
    {
        UserMappingControlViewModel viewModel;

        try
        {
            const int timeout = 20000;

            var loadTask = Task.Run(async () =>
            {
                var data = await connector.GetUserMappingData();

                return new UserMappingControlViewModel(UserMappingsModel.FromUserMappingData(data), connector, adSettings);
            });

            // On timeout the load task is not cancelled and keeps running, but its result is
            // ignored.
            if (await Task.WhenAny(loadTask, Task.Delay(timeout)) != loadTask)
                throw new Exception("Timeout while loading the user mapping data.");

            // The task has already completed at this point, so Result does not block. A faulted
            // load throws here and lands in the catch below.
            viewModel = loadTask.Result;
        }
        catch (Exception ex)
        {
            MessageBox.Show(
                string.Format(Properties.Resources.UserMappingLoadErrorText, Environment.NewLine, ex.Message),
                Properties.Resources.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);

            var emptyViewModel = CreateEmpty();
            // This view model gets no other commands. The refresh command is bound to
            // RefreshEnabled, which CreateEmpty sets to false.
            emptyViewModel.RefreshCommand = new DelegateCommand(emptyViewModel.Refresh, () => emptyViewModel.RefreshEnabled);
            emptyViewModel._serverConnector = connector;
            emptyViewModel._adSettings = adSettings;
            viewModel = emptyViewModel;
        }

        return viewModel;
    }

    /// <summary>
    /// Erstellt eine Instanz eines Benutzer-Mapping-View-Models.
    /// </summary>
    /// <param name="model">Das übergebene Model</param>
    public UserMappingControlViewModel(UserMappingsModel model, IServerConnector connector, ActiveDirectorySettings adSettings)
    {
        _selectedAdUsers = new List<DomainUserViewModel>();
        _serverConnector = connector;
        this.Model = model;
        _adSettings = adSettings;
        this.Groups = model.DbGroups;
        this.DbUsers = new ObservableCollection<VelrinexUser>(model.DbUsers);
        this.ADUsers = new ObservableCollection<DomainUserViewModel>(model.ADUsers);
        // Initialize runs before _initialized is set. Any UpdateDirtyState call made while loading
        // therefore leaves Dirty false.
        Initialize(model);
        this.CloseNotificationCommand = new DelegateCommand(CloseNotification);
        this.AutoMapCommand = new DelegateCommand(AutoMap);
        this.ImportCommand = new DelegateCommand(Import, CanImport);
        this.UnMapCommand = new DelegateCommand(Unmap, CanUnmap);
        this.MapCommand = new DelegateCommand(Map, CanMap);
        this.SaveCommand = new DelegateCommand(Save, CanSave);
        this.RefreshCommand = new DelegateCommand(Refresh, CanRefresh);
        this.UseNameFromAdCommand = new DelegateCommand(UseNameFromAd, CanUseNameFromAd);
        // From here on every AddMapping or RemoveMapping marks the view model as dirty.
        _initialized = true;
    }

    /// <summary>
    /// Builds the mapped list from the stored external users and removes the mapped entries from
    /// both unmapped lists. It also builds the group lookup tables and raises a notice for
    /// unavailable domains.
    /// </summary>
    private void Initialize(UserMappingsModel model)
    {
        this.Log("Initializing user mappings.", null, "UserMapping");

        var items = new List<UserMapping>();

        // Schlüssel der bereits zugeordneten AD-Benutzer, diese werden nicht mehr als nicht zugeordnet angezeigt.
        var mappedAdUserKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // IDs der bereits zugeordneten DB-Benutzer.
        var mappedDbUserIds = new HashSet<Guid>();

        foreach (var externalUser in model.ExternalDbUsers)
        {
            // SingleOrDefault throws if two directory users share an ExternalId, ignoring case.
            // The same applies to two DB users with the same Id on the next line.
            DomainUserViewModel adMatchingUser = model.ADUsers.SingleOrDefault(user => string.Equals(user.Sid, externalUser.ExternalUserId, StringComparison.OrdinalIgnoreCase));
            VelrinexUser dbMatchingUser = model.DbUsers.SingleOrDefault(user => user.Id == externalUser.UserGuid);

            // A stored external user whose application user no longer exists is dropped and not
            // shown at all.
            if (dbMatchingUser == null)
                continue;

            // The directory no longer returned this account, for example because its domain is
            // unavailable. A placeholder built from the stored account string and the DB user's
            // names keeps the pairing visible.
            if (adMatchingUser == null)
            {
                string domain = null, username = null;
                ActiveDirectoryFunctions.DissectADUserName(externalUser.ExternalUserName, out domain, out username);

                adMatchingUser = new DomainUserViewModel()
                {
                    Sid = externalUser.ExternalUserId,
                    FirstName = dbMatchingUser.FirstName,
                    LastName = dbMatchingUser.LastName,
                    Name = username,
                    Domain = domain
                };
            }

            UserMapping mapping = new UserMapping(externalUser);
            mapping.AdUser = adMatchingUser;
            mapping.DbUser = dbMatchingUser;
            mapping.Groups = dbMatchingUser.Groups;
            dbMatchingUser.Mapping = mapping;
            items.Add(mapping);

            mappedDbUserIds.Add(externalUser.UserGuid);
            mappedAdUserKeys.Add(externalUser.ExternalUserId);
        }

        this.MappedUsers = new ObservableCollection<UserMapping>(items);
        // This filters the lists filled in the constructor, so Initialize must run after DbUsers
        // and ADUsers are set.
        this.DbUsers = new ObservableCollection<VelrinexUser>(DbUsers.Where(u => !mappedDbUserIds.Contains(u.Id)));
        // The key is compared ignoring case here, like the match above.
        this.ADUsers = new ObservableCollection<DomainUserViewModel>(ADUsers.Where(u => !mappedAdUserKeys.Contains(u.Sid)));

        // Structure: domain, then lower-case directory group name, then the distinct application
        // group names mapped to it. For example, two rules for "Sales" and "SALES" in domain X
        // both end up under X / "sales".
        _groupDictionary = new Dictionary<string, Dictionary<string, List<string>>>();

        var groupMappings = _adSettings.GroupMappings;

        for (int i = 0; i < groupMappings.Length; i++)
        {
            GroupMapping groupMapping = groupMappings[i];

            if (!_groupDictionary.TryGetValue(groupMapping.Domain, out Dictionary<string, List<string>> values))
                _groupDictionary[groupMapping.Domain] = values = new Dictionary<string, List<string>>();

            string adGroupKey = groupMapping.AdGroup.ToLower();

            if (!values.TryGetValue(adGroupKey, out List<string> valuesList))
                values[adGroupKey] = valuesList = new List<string>();

            if (!valuesList.Contains(groupMapping.UserRole))
                valuesList.Add(groupMapping.UserRole);
        }

        // Application groups by lower-case name. AddMapping uses this to turn mapped group names
        // into group objects.
        _groups = new Dictionary<string, GroupViewModel>();

        foreach (var g in model.DbGroups)
        {
            if (!_groups.ContainsKey(g.Name.ToLower()))
                _groups.Add(g.Name.ToLower(), g);
        }

        // The notice is only raised when at least one domain could not be reached. The names are
        // joined with ", ".
        if (!model.UnavailableDomains.Any())
            return;

        NotificationText = Properties.Resources.UnavailableDomainsText + string.Join(", ", model.UnavailableDomains);
        ShowNotification = true;
    }

    #endregion
    #region AutoMap | Import, Unmap, Map, Refreh, Save

    private DelegateCommand _autoMapCommand;

    /// <summary>
    /// Ruft den Befehl für automatische Zuordnung ab.
    /// </summary>
    public DelegateCommand AutoMapCommand
    {
        get => _autoMapCommand;
        set => _autoMapCommand = value;
    }

    private DelegateCommand _importCommand;

    /// <summary>
    /// Ruft den Befehl für den Import von DB-Benutzer ab oder setzt diesen.
    /// </summary>
    public DelegateCommand ImportCommand
    {
        get => _importCommand;
        set => _importCommand = value;
    }

    private DelegateCommand _unmapCommand;

    /// <summary>
    /// Ruft den Befehl zur Aufhebung der Zuordnung ab oder setzt diesen.
    /// </summary>
    public DelegateCommand UnMapCommand
    {
        get => _unmapCommand;
        set => _unmapCommand = value;
    }

    private DelegateCommand _mapCommand;

    /// <summary>
    /// Ruft den Befehl für die Zuordnung ab oder setzt diesen.
    /// </summary>
    public DelegateCommand MapCommand
    {
        get => _mapCommand;
        set => _mapCommand = value;
    }

    private DelegateCommand _refreshCommand;

    /// <summary>
    /// Ruft den Befehl für die Aktualisierung ab oder setzt diesen.
    /// </summary>
    public DelegateCommand RefreshCommand
    {
        get => _refreshCommand;
        set => _refreshCommand = value;
    }

    private DelegateCommand _saveCommand;

    /// <summary>
    /// Ruft den Speicher-Befehl ab oder setzt diesen.
    /// </summary>
    public DelegateCommand SaveCommand
    {
        get => _saveCommand;
        set => _saveCommand = value;
    }


    private DelegateCommand _useNameFromAd;

    /// <summary>
    /// Ruft den Befehl für Verwendung des Namens aus dem AD ab oder setzt diesen.
    /// </summary>
    public DelegateCommand UseNameFromAdCommand
    {
        get => _useNameFromAd;
        set => _useNameFromAd = value;
    }

    private DelegateCommand _useFullnameFromAd;

    /// <summary>
    /// Ruft den Befehl für Verwendung des vollständigen Namens aus dem AD ab oder setzt diesen.
    /// </summary>
    public DelegateCommand UseFullnameFromAdCommand
    {
        get => _useFullnameFromAd;
        set => _useFullnameFromAd = value;
    }

    private DelegateCommand _closeNotificationCommand;

    /// <summary>
    /// Ruft den Befehl für Schließen der Benachrichtigung ab oder setzt diesen.
    /// </summary>
    public DelegateCommand CloseNotificationCommand
    {
        get => _closeNotificationCommand;
        set => _closeNotificationCommand = value;
    }

    /// <summary>
    /// Ruft ab ob eine Benachrichtigung im View angezeigt wird.
    /// </summary>
    public bool ShowNotification
    {
        get => _showNotification;
        set
        {
            if (_showNotification == value) return;
            _showNotification = value;
            RaisePropertyChanged(nameof(ShowNotification));
        }
    }

    /// <summary>
    /// Ruft den Notifikations-Text ab.
    /// </summary>
    public string NotificationText
    {
        get => _notificationText;
        set => _notificationText = value;
    }

    /// <summary>
    /// Sends every current mapping to the server. Mappings loaded from the server are resent
    /// unchanged. New ones get a fresh external user built from the directory id and the DB user's
    /// id and names.
    /// </summary>
    private async void Save()
    {
        this.Log("Saving user mappings.", null, "UserMapping");
        this.Log($"Number of mappings to save: {MappedUsers.Count}.", null, "UserMapping");

        var saveParams = new SaveUserMappingParams();
        var importList = new List<ExternalUser>();
        var adUpdateList = new List<UserFromAd>();

        foreach (UserMapping mapping in MappedUsers)
        {
            if (mapping.DbMapping != null)
            {
                importList.Add(mapping.DbMapping);
                this.Log($"Existing mapping: {mapping.DbUser.Name} ({mapping.DbUser.FirstName} {mapping.DbUser.LastName}) -> {mapping.AdUser.FirstName} {mapping.AdUser.LastName}", null, "UserMapping");
                continue;
            }

            var externalUser = new ExternalUser()
            {
                ExternalUserId = mapping.AdUser.Sid,
                UserGuid = mapping.DbUser.Id,
                ExternalUserName = mapping.AdUser.Account,
                FirstName = mapping.DbUser.FirstName,
                LastName = mapping.DbUser.LastName
            };

            this.Log($"New mapping: {mapping.DbUser.Name} -> {externalUser.FirstName} {externalUser.LastName} ({mapping.DbUser.FirstName} {mapping.DbUser.LastName}) -> {mapping.AdUser.FirstName} {mapping.AdUser.LastName}", null, "UserMapping");
            importList.Add(externalUser);

            // Users created by an import do not exist on the server yet. They are sent as well,
            // with the group ids chosen for the mapping.
            if (mapping.DbUser.IsNew)
            {
                this.Log($"New user from AD: {mapping.DbUser.Name}, {mapping.DbUser.FirstName} {mapping.DbUser.LastName}.", null, "UserMapping");

                adUpdateList.Add(new UserFromAd
                {
                    FirstName = mapping.DbUser.FirstName,
                    LastName = mapping.DbUser.LastName,
                    Name = mapping.DbUser.Name,
                    Email = mapping.DbUser.Email,
                    Groups = mapping.Groups.Select(x => x.Id).ToArray()
                });
            }
        }

        saveParams.MappedUsers = importList.ToArray();
        saveParams.NewUsersFromAd = adUpdateList.ToArray();

        try
        {
            await _serverConnector.SaveUserMapping(saveParams);
            MessageBox.Show(Properties.Resources.UserMappingSavedText, Properties.Resources.UserMappingSavedCaption,
                MessageBoxButton.OK, MessageBoxImage.Information);
            // Dirty is only cleared when the server call succeeds. After a failure, saving stays
            // possible and the refresh prompt still warns.
            Dirty = false;
        }
        catch (Exception ex)
        {
            MessageBox.Show(
                string.Format(Properties.Resources.UserMappingSaveErrorText, Environment.NewLine, ex.Message),
                Properties.Resources.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void Unmap()
    {
        RemoveMapping(SelectedUserMapping);
    }

    private void Import()
    {
        ImportAdUsers(SelectedAdUsers.ToArray());
    }

    private void Map()
    {
        // CanMap guarantees that exactly one directory user is selected.
        var mapping = CreateAndAddMapping(SelectedDbUser, SelectedAdUsers[0]);
        SelectedUserMapping = mapping;
    }

    /// <summary>
    /// Aktualisiert die DB- und AD-Benutzer.
    /// </summary>
    private void Refresh()
    {
        // Refreshing reloads both lists and drops all unsaved pairings, so confirmation is
        // required first.
        if (Dirty)
        {
            if (MessageBox.Show(Properties.Resources.DiscardChangesText, Properties.Resources.DiscardChangesCaption,
                    MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return;
            }
        }

        RefreshEvent?.Invoke(_serverConnector, _adSettings);
    }

    private void CloseNotification()
    {
        ShowNotification = false;
    }

    private void UseNameFromAd()
    {
        SelectedUserMapping.UseFullnameFromAd();
    }

    /// <summary>
    /// Matches unmapped DB and directory users by identical user name, using the default
    /// case-sensitive comparer. ToDictionary throws if two directory users share a user name.
    /// </summary>
    private void AutoMap()
    {
        var domainUsersByUsername = ADUsers.ToDictionary(x => x.Name, x => x);
        var domainUsers = new List<DomainUserViewModel>();
        var dbUsers = new List<VelrinexUser>();

        foreach (var dbUser in DbUsers)
        {
            if (domainUsersByUsername.TryGetValue(dbUser.Name, out var item))
            {
                domainUsers.Add(item);
                dbUsers.Add(dbUser);
            }
        }

        // Pairs are collected first and mapped afterwards. CreateAndAddMapping removes entries
        // from DbUsers and ADUsers, and doing that inside the foreach above would break its
        // enumeration.
        for (int i = 0; i < domainUsers.Count; ++i)
        {
            CreateAndAddMapping(dbUsers[i], domainUsers[i]);
        }
    }

    /// <summary>
    /// Erstellt eine Zuordnung der Benutzer und fügt diese hinzu.
    /// </summary>
    /// <param name="dbUser">DB-Benutzer</param>
    /// <param name="adUser">AD-Benutzer</param>
    /// <returns>Die erstellte Zuordnung</returns>
    public UserMapping CreateAndAddMapping(VelrinexUser dbUser, DomainUserViewModel adUser)
    {
        UserMapping mapping;

        mapping = new UserMapping(MappingType.NewMapping);


        mapping.AdUser = adUser;
        mapping.DbUser = dbUser;
        AddMapping(mapping);
        return mapping;
    }

    /// <summary>
    /// Fügt eine Benutzer-Zuordnung hinzu
    /// </summary>
    /// <param name="mapping">Benutzer-Zuordnung</param>
    public void AddMapping(UserMapping mapping)
    {
        // When the settings ask for it, names from the directory replace the DB names before the
        // groups are worked out.
        if (_adSettings.UseNameFromAD)
        {
            mapping.UseFullnameFromAd();
        }

        // Imported users get their groups derived from their directory groups through the domain's
        // group mappings. A domain or group with no mapping simply contributes nothing. Manual or
        // automatic pairings keep the DB user's existing groups.
        if (mapping.MappingType == MappingType.Import)
        {
            var groups = new List<GroupViewModel>();

            if (!_groupDictionary.TryGetValue(mapping.AdUser.Domain, out var values))
                values = new Dictionary<string, List<string>>();

            // Automatische Ermittlung der Gruppen.
            foreach (var adGroup in mapping.AdUser.Groups)
            {
                if (!values.TryGetValue(adGroup.Name.ToLower(), out var groupNames))
                    groupNames = new List<string>();

                foreach (var groupName in groupNames)
                {
                    // Group names without a matching application group are skipped.
                    if (_groups.TryGetValue(groupName.ToLower(), out var group))
                    {
                        groups.Add(group);
                    }
                }
            }

            mapping.Groups = groups;
        }
        else if (mapping.MappingType == MappingType.NewMapping)
        {
            mapping.Groups = mapping.DbUser.Groups;
        }

        // The pairing is linked to the DB user and moved from both unmapped lists into
        // MappedUsers. Remove is a no-op for an imported DB user that was never in DbUsers.
        mapping.DbUser.Mapping = mapping;
        MappedUsers.Add(mapping);
        DbUsers.Remove(mapping.DbUser);
        ADUsers.Remove(mapping.AdUser);

        UpdateDirtyState();
    }

    /// <summary>
    /// Importiert die übergebenen AD-Benutzer. 
    /// </summary>
    /// <param name="adUsers">AD-Benutzer</param>
    public void ImportAdUsers(DomainUserViewModel[] adUsers)
    {
        // Both unmapped and already mapped DB users are passed to CreateImportMappings.
        var dbUsers = DbUsers.ToList();

        dbUsers.AddRange(MappedUsers.Select(x => x.DbUser));
        foreach (var item in DuplicateCheckHelper.ResolveDuplicates(adUsers, dbUsers))
            AddMapping(item);
    }

    private void RemoveMapping(UserMapping mapping)
    {
        MappedUsers.Remove(mapping);

        // An imported DB user was created by the import and never belonged to the loaded DB list,
        // so only the directory user goes back.
        if (mapping.MappingType != MappingType.Import)
        {
            DbUsers.Add(mapping.DbUser);
        }

        ADUsers.Add(mapping.AdUser);
        mapping.DbUser.Mapping = null;

        // Selection moves to the last remaining pairing. When none is left, the removed pairing
        // stays selected.
        if (MappedUsers.Any())
        {
            SelectedUserMapping = MappedUsers.Last();
        }

        UpdateDirtyState();
    }

    #endregion
    #region Commands: CanXXX Funktions

    private void UpdateDirtyState()
    {
        // Only turns Dirty on, and only after construction. Only a successful save turns it off
        // again.
        Dirty = Dirty || _initialized;
    }

    /// <summary>
    /// Gibt an ob das Importieren möglich ist.
    /// </summary>
    /// <returns>True genau dann wenn das Importieren möglich ist</returns>
    private bool CanImport()
    {
        return SelectedAdUsers.Count > 0;
    }

    /// <summary>
    /// Gibt an ob das Zuordnen möglich ist.
    /// </summary>
    /// <returns>True genau dann wenn das Zuordnen möglich ist</returns>
    private bool CanMap()
    {
        // Mapping pairs one DB user with exactly one directory user. A multiple selection is only
        // valid for import.
        if (SelectedDbUser == null || SelectedAdUsers == null)
            return false;

        return SelectedAdUsers.Count == 1;
    }

    /// <summary>
    /// Gibt an ob das Speichern möglich ist.
    /// </summary>
    /// <returns>True genau dann wenn das Speichern möglich ist</returns>
    private bool CanSave()
    {
        return Dirty;
    }

    /// <summary>
    /// Gibt an ob das Aktualisieren möglich ist.
    /// </summary>
    /// <returns>True genau dann wenn das Aktualisieren moeglich ist</returns>
    private bool CanRefresh()
    {
        return RefreshEnabled;
    }

    /// <summary>
    /// Gibt an ob die Benutzername-Anwendung möglich ist.
    /// </summary>
    /// <returns>True genau dann wenn das möglich ist</returns>
    private bool CanUseNameFromAd()
    {
        var mapping = SelectedUserMapping;
        if (mapping == null)
            return false;
        return !mapping.AdNameIsUsed;
    }

    /// <summary>
    /// Gibt an ob das Aufheben der Zuordnung möglich ist.
    /// </summary>
    /// <returns>True genau dann wenn eine Zuordnung ausgewählt ist</returns>
    private bool CanUnmap()
    {
        return SelectedUserMapping != null;
    }
    #endregion
}
