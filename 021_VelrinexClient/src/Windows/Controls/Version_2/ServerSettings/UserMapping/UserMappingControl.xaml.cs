/*
 * Shows a grid of directory users grouped by domain next to a list of user mappings, both fed from
 * a UserMappingControlViewModel held in DataContext. Each time DataContext is replaced, the
 * control unhooks the old view model's events, hooks the new one's and rebinds the mapping list.
 * The view model's RefreshEvent calls ShowAsync, which loads a fresh view model from the server
 * and assigns it, so the same rewiring runs again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils.AdminSettings;
using Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels;
using Velrinex.Client.Windows.DataLayer;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping
{
    /// <summary>
    /// Interaction logic for UserMappingControl.xaml
    /// </summary>
    public partial class UserMappingControl : System.Windows.Controls.UserControl
    {
        private VelrinexDesktop _velrinexDesktop;

        private UserMappingControlViewModel ViewModel => DataContext as UserMappingControlViewModel;

        public UserMappingControl(VelrinexDesktop velrinexDesktop)
        {
            InitializeComponent();
            _velrinexDesktop = velrinexDesktop;
            gcAdUsers.GroupByColumn(colDomain, false);
            DataContext = UserMappingControlViewModel.CreateEmpty();

            // Subscribed after the first assignment, so the empty view model gets no handlers;
            // only later assignments are wired here.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unhooking first means a replaced view model no longer triggers refreshes or list
            // updates here.
            if (e.OldValue is UserMappingControlViewModel oldViewModel)
            {
                oldViewModel.PropertyChanged -= OnViewModelPropertyChanged;
                oldViewModel.RefreshEvent -= ShowAsync;
            }

            // DataContext may be null or another type; nothing is wired then.
            if (ViewModel is null)
                return;

            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            ViewModel.RefreshEvent += ShowAsync;
            lstMappings.ItemsSource = ViewModel.MappedUsers;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName != nameof(UserMappingControlViewModel.MappedUsers))
                return;

            // A null list keeps the previously bound items.
            if (ViewModel.MappedUsers == null)
                return;

            lstMappings.ItemsSource = ViewModel.MappedUsers;
            lstMappings.Focus();
        }

        private void OnShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            // Only the ORG column gets custom entries; other columns keep their default popup.
            if (e.Column.FieldName != "ORG")
                return;
            
            List<object> comboBoxItems = new();
            
            List<string> items = new();
            items.AddRange(((UserMappingControlViewModel)((GridControl)((DataViewBase)e.Source).DataControl).DataContext).Groups.Select(g => g.Name));
            // Duplicate group names collapse, e.g. groups A, A, B give entries A and B.
            var distinctAdGroups = items.Distinct();
            
            // The first entry clears the filter; each later entry filters ORG to one group name.
            comboBoxItems.Add(new CustomComboBoxItem { DisplayValue = "Leeren", EditValue = new CustomComboBoxItem() });
            foreach (var cGroup in distinctAdGroups)
                comboBoxItems.Add(new CustomComboBoxItem { DisplayValue = cGroup, EditValue = CriteriaOperator.Parse("[ORG] = ?", cGroup) });

            e.ComboBoxEdit.ItemsSource = comboBoxItems;
        }
        
        public async Task ShowAsync(IServerConnector connector, ActiveDirectorySettings adSettings)
        {
            IsEnabled = false;
            _velrinexDesktop.ShowLoadingInTab();
            // Assigning DataContext runs OnDataContextChanged, which wires the new view model.
            DataContext = await UserMappingControlViewModel.LoadFromServer(connector, adSettings);
            IsEnabled = true;
            _velrinexDesktop.CollapseLoadingInTab(null);
        }
    }
}
