/*
 * Edits the server's sign-in methods and Active Directory options for an admin screen, working on
 * local copies of its lists until they are saved. The constructor reads the allowed authentication
 * flags, domain list, group mappings and name option out of the given AdminSettings, and wires
 * each RelayCommand to a private handler. The add and remove handlers change only the local
 * observable collections. Save first copies every edited value back into the same AdminSettings
 * object through SetAllSettings, then sends that object through the server connector. The
 * map-users command passes the Active Directory settings to the desktop instead.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using DevExpress.Mvvm;
using Velrinex.Client.Common.Utils.AdminSettings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings;

public class ServerSettingsViewModel : ViewModelBase
{
    private IServerConnector _serverConnector;
    private VelrinexDesktop m_velrinexDesktop;
    private AdminSettings _adminSettings;
    private bool _velrinexAuthenticationEnabled;
    private bool _adPasswordAuthenticationEnabled;
    private bool _adWindowsAuthenticationEnabled;
    static private VelrinexDesktop s_window;
    private string _domainToAdd;
    private string _groupMappingDomainToAdd;
    private string _groupMappingAdGroupToAdd;
    private string _groupMappingUserRoleToAdd;
    private ObservableCollection<string> _domainList;
    private ObservableCollection<GroupMapping> _groupMappings;
    private string _selectedDomain;
    private bool _useNameFromAD;
    private GroupMapping _selectedGroupMapping;
    private RelayCommand? _saveCommand;
    private RelayCommand? _addDomainCommand;
    private RelayCommand? _removeDomainCommand;
    private RelayCommand? _addGroupMappingCommand;
    private RelayCommand? _removeGroupMappingCommand;
    private RelayCommand? _mapUsersCommand;

    /// <summary>
    /// Takes the sign-in methods, domains and group mappings from the loaded settings; Save
    /// writes them back into the same settings.
    /// </summary>
    public ServerSettingsViewModel(IServerConnector serverConnector, VelrinexDesktop velrinexDesktop, AdminSettings adminSettings)
    {
        this._serverConnector = serverConnector;
        this.m_velrinexDesktop = velrinexDesktop;
        this._adminSettings = adminSettings;
        // The Active Directory part is created if it is missing, so the reads below and the writes
        // in SetAllSettings never meet a null object.
        this._adminSettings.ActiveDirectorySettings ??= new ActiveDirectorySettings();
        this._velrinexAuthenticationEnabled = adminSettings.AllowedAuthenticaionTypes.HasFlag(AuthenticationTypes.VelrinexCredentials);
        this._adPasswordAuthenticationEnabled = adminSettings.AllowedAuthenticaionTypes.HasFlag(AuthenticationTypes.ADCredentials);
        this._adWindowsAuthenticationEnabled = adminSettings.AllowedAuthenticaionTypes.HasFlag(AuthenticationTypes.ADWindowsToken);
        // Both lists are copied into new observable collections, so adding or removing entries
        // changes nothing in the settings until SetAllSettings writes them back as arrays.
        this._domainList = new ObservableCollection<string>(adminSettings.ActiveDirectorySettings.DomainList);
        this._groupMappings = new ObservableCollection<GroupMapping>(adminSettings.ActiveDirectorySettings.GroupMappings);
        this._useNameFromAD = adminSettings.ActiveDirectorySettings.UseNameFromAD;
        this._saveCommand = new RelayCommand(this.Save);
        this._addDomainCommand = new RelayCommand(this.btnAddDomainCommandBtn);
        this._removeDomainCommand = new RelayCommand(this.btnRemoveDomainCommandBtn);
        this._addGroupMappingCommand = new RelayCommand(this.btnAddGroupMappingCommandBtn);
        this._removeGroupMappingCommand = new RelayCommand(this.btnRemoveGroupMappingCommandBtn);
        this._mapUsersCommand = new RelayCommand(this.btnMapUsersCommandBtn);
    }

    /// <summary>
    /// This value is computed and has no field of its own, so the two Active Directory setters
    /// raise its change notification themselves.
    /// </summary>
    public bool IsActiveDirectoryLoginEnabled =>
        this.AdPasswordAuthenticationEnabled || AdWindowsAuthenticationEnabled;

    public bool VelrinexAuthenticationEnabled
    {
        get => this._velrinexAuthenticationEnabled;
        set
        {
            // A new value is kept only while at least one of the other two methods is on, so the
            // last enabled method cannot be switched off. For example, with only this method on,
            // setting it to false returns here and it stays true.
            if (!this.AdPasswordAuthenticationEnabled && !this.AdWindowsAuthenticationEnabled)
                return;
            
            this._velrinexAuthenticationEnabled = value;
        }
    }

    public bool AdPasswordAuthenticationEnabled
    {
        get => this._adPasswordAuthenticationEnabled;
        set
        {
            // The same rule as for VelrinexAuthenticationEnabled applies: the change is ignored
            // unless one of the other two methods is on.
            if (!this.VelrinexAuthenticationEnabled && !this.AdWindowsAuthenticationEnabled)
                return;

            this._adPasswordAuthenticationEnabled = value;
            RaisePropertyChanged(nameof(IsActiveDirectoryLoginEnabled));
        }
    }

    public bool AdWindowsAuthenticationEnabled
    {
        get => this._adWindowsAuthenticationEnabled;
        set
        {
            if (!this.VelrinexAuthenticationEnabled && !this.AdPasswordAuthenticationEnabled) 
                return;

            this._adWindowsAuthenticationEnabled = value;
            RaisePropertyChanged(nameof(IsActiveDirectoryLoginEnabled));
        }
    }

    public ObservableCollection<string> DomainList
    {
        get => this._domainList;
        set => this._domainList = value;
    }

    public ObservableCollection<GroupMapping> GroupMappings
    {
        get => this._groupMappings;
        set => this._groupMappings = value;
    }

    public string DomainToAdd
    {
        get => this._domainToAdd;
        set
        {
            this._domainToAdd = value;
            RaisePropertyChanged();
        }
    }

    public string GroupMappingDomainToAdd
    {
        get => _groupMappingDomainToAdd;
        set
        {
            _groupMappingDomainToAdd = value;
            RaisePropertyChanged();
        }
    }

    public string GroupMappingAdGroupToAdd
    {
        get => _groupMappingAdGroupToAdd;
        set
        {
            _groupMappingAdGroupToAdd = value;
            RaisePropertyChanged();
        }
    }

    public string GroupMappingUserRoleToAdd
    {
        get => _groupMappingUserRoleToAdd;
        set
        {
            _groupMappingUserRoleToAdd = value;
            RaisePropertyChanged();
        }
    }

    public string SelectedDomain
    {
        get => this._selectedDomain;
        set => this._selectedDomain = value;
    }

    public bool UseNameFromAD
    {
        get => this._useNameFromAD;
        set => this._useNameFromAD = value;
    }

    public GroupMapping SelectedGroupMapping
    {
        get => this._selectedGroupMapping;
        set => this._selectedGroupMapping = value;
    }

    public RelayCommand? SaveCommand
    {
        get => this._saveCommand;
        set => this._saveCommand = value;
    }

    public RelayCommand? AddDomainCommand
    {
        get => this._addDomainCommand;
        set => this._addDomainCommand = value;
    }
    public RelayCommand? RemoveDomainCommand
    {
        get => this._removeDomainCommand;
        set => this._removeDomainCommand = value;
    }

    public RelayCommand? AddGroupMappingCommand
    {
        get => this._addGroupMappingCommand;
        set => this._addGroupMappingCommand = value;
    }
    public RelayCommand? RemoveGroupMappingCommand
    {
        get => this._removeGroupMappingCommand;
        set => this._removeGroupMappingCommand = value;
    }
    public RelayCommand? MapUsersCommand
    {
        get => this._mapUsersCommand;
        set => this._mapUsersCommand = value;
    }

    /// <summary>
    /// Opens the user mapping for the directory settings on the desktop, which loads it.
    /// </summary>
    private async Task UpdateWindow()
    {
        await m_velrinexDesktop.OpenServerSettingsAdUserMapping(_adminSettings.ActiveDirectorySettings);
    }

    private void Window_Closed(object? sender, System.Windows.RoutedEventArgs e) => s_window = null;
    
    /// <summary>
    /// s_window is static, so this resets the reference for every instance at once, as
    /// Window_Closed does.
    /// </summary>
    public static void Clear()
    {
        s_window = null;
    }

    private async void Save()
    {
        // The settings are filled before the call so that the object sent to the server carries
        // the current edits.
        this.SetAllSettings();
        await this._serverConnector.SaveAdminSettings(_adminSettings);
    }

    private void SetAllSettings()
    {
        // Each checkbox sets one bit: 1 for Velrinex, 4 for AD password and 2 for Windows token.
        // The bits are OR-ed together into the enum, so Velrinex plus Windows token gives 1 | 2 =
        // 3.
        this._adminSettings.AllowedAuthenticaionTypes =
            (AuthenticationTypes)((this.VelrinexAuthenticationEnabled ? 1 : 0) |
                                    (this.AdPasswordAuthenticationEnabled ? 4 : 0) |
                                    (this.AdWindowsAuthenticationEnabled ? 2 : 0));
        // ToArray makes new arrays, so edits made to the collections after this point reach the
        // settings only on the next save.
        this._adminSettings.ActiveDirectorySettings.DomainList = this.DomainList.ToArray();
        this._adminSettings.ActiveDirectorySettings.GroupMappings = this.GroupMappings.ToArray();
        this._adminSettings.ActiveDirectorySettings.UseNameFromAD = this.UseNameFromAD;
    }

    private async void btnMapUsersCommandBtn()
    {
        // Nothing is saved first, so the desktop receives the Active Directory settings as they
        // were loaded or last saved, without any unsaved list edits.
        await UpdateWindow();
    }

    private void btnRemoveGroupMappingCommandBtn()
    {
        // With nothing selected, there is nothing to remove. If the item is no longer in the list,
        // Remove just returns false.
        if (this.SelectedGroupMapping == null)
            return;
        this.GroupMappings.Remove(this.SelectedGroupMapping);
    }

    private void btnAddGroupMappingCommandBtn()
    {
        // All three inputs must be non-empty; otherwise nothing is added and the inputs keep their
        // text.
        if (!string.IsNullOrEmpty(this.GroupMappingDomainToAdd) &&
            !string.IsNullOrEmpty(this.GroupMappingAdGroupToAdd) &&
            !string.IsNullOrEmpty(this.GroupMappingUserRoleToAdd))
        {
            // Existing mappings are turned into keys, so a duplicate is found by its three values
            // rather than by object reference.
            var existing = new HashSet<string>(this.GroupMappings.Select(this.CreateHash));
            var groupMapping = new GroupMapping()
            {
                Domain = this.GroupMappingDomainToAdd,
                AdGroup = this.GroupMappingAdGroupToAdd,
                UserRole = this.GroupMappingUserRoleToAdd
            };
            // A duplicate is dropped without notice, but the inputs below are cleared in either
            // case.
            if (!existing.Contains(this.CreateHash(groupMapping)))
                this.GroupMappings.Add(groupMapping);
            this.GroupMappingDomainToAdd = string.Empty;
            this.GroupMappingAdGroupToAdd = string.Empty;
            this.GroupMappingUserRoleToAdd = string.Empty;
            RaisePropertyChanged(nameof(GroupMappingDomainToAdd));
            RaisePropertyChanged(nameof(GroupMappingUserRoleToAdd));
            RaisePropertyChanged(nameof(GroupMappingAdGroupToAdd));
        }
    }

    private string CreateHash(GroupMapping t)
    {
        // The key joins domain, group and role with slashes: Domain "corp", AdGroup "Admins" and
        // UserRole "Editor" give "corp/Admins/Editor". The HashSet compares keys case-sensitively,
        // so "corp" and "CORP" produce different keys.
        return $"{t.Domain}/{t.AdGroup}/{t.UserRole}";
    }

    private void btnRemoveDomainCommandBtn()
    {
        if (this.SelectedDomain == null)
            return;
        // Remove deletes the first entry equal to the selected string.
        this.DomainList.Remove(this.SelectedDomain);
    }

    private void btnAddDomainCommandBtn()
    {
        // The duplicate check runs first and compares strings exactly, so "Corp" and "corp" count
        // as different domains. A duplicate or empty entry returns early and leaves the input text
        // in place.
        if (this.DomainList.Contains(this.DomainToAdd))
            return;
        if (string.IsNullOrEmpty(this.DomainToAdd))
            return;
        this.DomainList.Add(this.DomainToAdd);
        // Clearing through the property raises its change notification, so the bound input box
        // empties.
        this.DomainToAdd = string.Empty;
    }
}
