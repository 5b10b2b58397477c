/*
 * A WPF user control for user and role settings that a desktop host loads through plugin-style
 * members: the host assigns Desktop, Connector, Events and Default through plain properties, while
 * Init, Start, Focus and DoEvent do nothing here. The constructor wires the role list box to an
 * empty observable collection, which RoleNames exposes to bindings. The settings view model is
 * built lazily on first read and carries the database object held by the control. Pressing Escape
 * asks the hosting desktop to remove this control.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Windows.Controls;
using Velrinex.Types;

namespace Velrinex.Client
{
    public partial class VelrinexUserSettings : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControl
    {
        /// <summary>
        /// Read by the Escape handler, so the host must set Desktop before the control takes key
        /// input.
        /// </summary>
        private VelrinexDesktop currentDesktop;

        private readonly List<SelectedUserItem> allUsers;

        private DatabaseObjectSettingsViewModel settingsViewModel;
        public bool IsCloseable => true;

        /// <summary>
        /// Copied into the view model only when it is first built; assigning this field afterwards
        /// does not reach an existing view model.
        /// </summary>
        private DatabaseObjectModel _databaseObjectModel;

        public DatabaseObjectSettingsViewModel DatabaseObjectSettingsViewModel
        {
            get
            {
                if (settingsViewModel == null)
                {
                    // Created on first read so the view model exists before bindings use it; the
                    // handler is attached only here, so it is attached once per instance. The
                    // tile (a bar chart) comes first: the selected database object is kept on it.
                    settingsViewModel = new DatabaseObjectSettingsViewModel
                    {
                        TileModel = new BarChartModel(),
                        SelectedDatabaseObject = _databaseObjectModel
                    };
                    // This subscription keeps the handler alive as long as the view model lives.
                    settingsViewModel.PropertyChanged += ViewModelPropertyChanged;
                }
                return settingsViewModel;
            }
        }

        private IServerConnector serverConnector;
        private bool isDefault;
        private IEvents eventSource;

        /// <summary>
        /// InitializeComponent must run before ListBoxRoles is touched, since it creates the named
        /// elements. Setting DataContext to this lets XAML bindings reach members such as
        /// DatabaseObjectSettingsViewModel and RoleNames.
        /// </summary>
        public VelrinexUserSettings()
        {
            allUsers = new List<SelectedUserItem>();
            InitializeComponent();
            DataContext = this;
            ((INotifyCollectionChanged) ListBoxRoles.SelectedItems).CollectionChanged += ListBoxRoles_ItemsSourceChanged;
            // Starts empty; RoleNames reads this same collection back, so roles added through it
            // show up in the list.
            ListBoxRoles.ItemsSource = new ObservableCollection<string>();
            this.KeyDown += VelrinexUserSettings_KeyDown;
        }

        public VelrinexDesktop Desktop
        {
            get => currentDesktop;
            set => currentDesktop = value;
        }

        public void Focus()
        {
            
        }

        public IServerConnector Connector
        {
            get => serverConnector;
            set => serverConnector = value;
        }

        public bool Default 
        {
            get => isDefault;
            set => isDefault = value;
        }

        public Task DoEvent(IEvent @event)
        {
            return Task.CompletedTask;
        }

        public IEvents Events
        {
            get => eventSource;
            set => eventSource = value;
        }

        public void Init(IServerConnector connector)
        {
        }

        /// <summary>
        /// Every key except Escape is ignored and left for other handlers.
        /// </summary>
        private void VelrinexUserSettings_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
                return;
            Desktop.RemoveElement(this, false, true);
        }

        public async Task Start()
        {
            
        }

        /// <summary>
        /// The 'as' cast yields null if ItemsSource is later replaced by anything other than an
        /// ObservableCollection of strings.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> RoleNames => ListBoxRoles.ItemsSource as System.Collections.ObjectModel.ObservableCollection<string>;

        private async void ButtonSetValuesForUserOnClick(object sender, RoutedEventArgs e)
        {
            if (this.ListBoxRoles.SelectedItems.Count != 1 || this.ListBoxUsers.SelectedItems.Count != 1)
                return;
        }

        /// <summary>
        /// Does nothing unless a role is selected; the save call passes null as the source user
        /// GUID.
        /// </summary>
        private async void ButtonSetValues_Click(object sender, RoutedEventArgs e)
        {
            if (this.ListBoxRoles.SelectedItem == null)
                return;
            await this.SaveSettingsForUser(null);
        }

        private async Task SaveSettingsForUser(string sourceUserGuid = null)
        {
        }        
    }
}
