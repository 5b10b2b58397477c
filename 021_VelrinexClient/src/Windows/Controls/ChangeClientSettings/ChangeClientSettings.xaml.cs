/*
 * Loads a list of clients from the server through the connector, lets the user pick one, and asks
 * the desktop to switch to that client. LoadData runs LoadClientsByGroup. That method filters out
 * clients that already have a status row for the current application and keeps only clients whose
 * application status matches one of two values or is empty. If anything in it throws,
 * LoadAllClients reloads without the status filter. Each reload clears the Clients collection, and
 * its change handler shows or collapses the grid. Save reads SelectedClient, and the save button
 * then hides the current window.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Extensions;
using Velrinex.Client.Windows.Controls.ChangeClientSettings.ViewModels;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls.ChangeClientSettings;

/// <summary>
/// Interaction logic for ChangeClientSettings.xaml
/// </summary>
public partial class ChangeClientSettings : UserControl
{
    /// <summary>
    /// Assigned only by the constructor that takes a connector; Save and BtnSave_Click call into
    /// it.
    /// </summary>
    private readonly VelrinexDesktop desktop;

    /// <summary>
    /// Registered as object with OnSelectedClient as its change callback, so any value can be set;
    /// Save acts only when the value is a ViewModels.Client.
    /// </summary>
    private static readonly DependencyProperty SelectedClientProperty =
        DependencyProperty.Register(
            "SelectedClient",
            typeof(object),
            typeof(ChangeClientSettings),
            new PropertyMetadata(OnSelectedClient));

    private IServerConnector _connector;

    public IServerConnector Connector
    {
        get => _connector;
        set
        {
            _connector = value;
        }
    }

    /// <summary>
    /// Created once per instance and afterwards only cleared and refilled, so the handler attached
    /// in the constructor and the XAML bindings keep working on the same collection.
    /// </summary>
    private readonly ObservableCollection<ViewModels.Client> _clients;

    public ObservableCollection<ViewModels.Client> Clients
    {
        get { return _clients; }
    }

    #region Selected Client

    public object SelectedClient
    {
        get { return GetValue(SelectedClientProperty); }
        set
        {
            SetValue(SelectedClientProperty, value);
        }
    }

    #endregion //Selected Client

    public ChangeClientSettings()
    {
        _clients = new ObservableCollection<ViewModels.Client>();
        // Every Clear and Add raises this handler, which collapses the grid while the list is
        // empty and shows it again on the first Add.
        this._clients.CollectionChanged += ClientsOnCollectionChanged;
        InitializeComponent();
        // The XAML bindings under GridRoot resolve Clients and SelectedClient against this
        // control.
        this.GridRoot.DataContext = this;
    }

    public ChangeClientSettings(IServerConnector connector, VelrinexDesktop desktop)
    {
        this.desktop = desktop;
        _clients = new ObservableCollection<ViewModels.Client>();
        this._clients.CollectionChanged += ClientsOnCollectionChanged;
        this.Connector = connector;
        InitializeComponent();
        this.GridRoot.DataContext = this;
    }

    /// <summary>
    /// Results are ordered by code and then name_0. Any exception, including one from a server
    /// call, falls through to LoadAllClients, which loads without the status filter.
    /// </summary>
    private async Task LoadClientsByGroup(string clientGroup)
    {
        try
        {
            Clients.Clear();
            var clientsTable = new ServerConnectorDataTable(Connector, "clients", new cFieldNames { "id", "address", "code", "name_0", "name_1", "clientsapplications_id", "applications_name", "applications_version" });
            var orderByClients = new cOrderBy();
            orderByClients.OrderByFields.Add(new cOrderByField("code", true));
            orderByClients.OrderByFields.Add(new cOrderByField("name_0", true));
            var filter = new cFilter();
            // An empty group means no group restriction; LoadData always passes an empty string.
            if (clientGroup != string.Empty)
                filter.Comparisons.Add(new cFilterComparison("clientsgroups_name", eFieldComparison.Equal, clientGroup));
            var assignedTable = new ServerConnectorDataTable(Connector, "applicationsclientsstatus");
            var assignedFilter = new cFilter();
            assignedFilter.Comparisons.Add(new cFilterComparison("applications_id", eFieldComparison.Equal, Connector.Application.Id));
            // The first query finds the clients that already have a status row for this
            // application, so they can be left out of the list.
            await assignedTable.Open(assignedFilter, null);
            if (assignedTable.RowCount > 0)
            {
                var excludeFilter = new cFilter();
                // If the status rows hold clients_id 5 and 9, this operand makes the main query
                // skip clients 5 and 9.
                var id = assignedTable.Rows.Select(row => row["clients_id"].ToString()).ToInOperator(Connector);
                excludeFilter.Comparisons.Add(new cFilterComparison("id", eFieldComparison.NotIn, id));
                filter.Comparisons.Add(new cFilterComparison(excludeFilter));
            }
            // The three alternatives are joined by OR and then added as one nested comparison next
            // to the group and exclusion conditions.
            var statusFilter = new cFilter();
            statusFilter.Comparisons.Add(new cFilterComparison("clientsapplications_status", eFieldComparison.Equal, "STATUS_1"));
            statusFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "clientsapplications_status", eFieldComparison.Equal, "STATUS_2"));
            statusFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "clientsapplications_status", eFieldComparison.IsEmpty, null));
            filter.Comparisons.Add(new cFilterComparison(statusFilter));
            await clientsTable.Open(filter, orderByClients, null);
            // Only name_0 and name_1 reach the display text, and the postal code passed is empty,
            // so the address lines are never added; the row id serves as both Guid and tag GUID.
            foreach (var clientRow in (IEnumerable<IDataRow>)clientsTable.Rows)
            {
                Clients.Add(new ViewModels.Client()
                {
                    Name = ChangeClientSettings.GetClientAdressText(clientRow["name_0"].ToString(), clientRow["name_1"].ToString(), string.Empty, string.Empty, string.Empty),
                    ClientInfoTag = new ClientInfoTag() { Type = 1, GUID = clientRow["id"].ToString() },
                    Guid = clientRow["id"].ToString()
                });
            }
            // The selection is a new object that carries only a Guid, not an instance taken from
            // Clients, so any matching must be done by Guid. When the application has no ClientId
            // (null or empty), the code of the connector's current client is used instead.
            SelectedClient = string.IsNullOrEmpty(Connector.Application.ClientId)
                ? new ViewModels.Client() { Guid = Connector.GetActiveClientData()?.GUID }
                : new ViewModels.Client() { Guid = Connector.Application.ClientId };
        }
        catch (Exception)
        {
            // LoadAllClients has no catch of its own, so a failure there propagates to whoever
            // awaited LoadData.
            await LoadAllClients();
        }
    }

    /// <summary>
    /// Differs from LoadClientsByGroup: it does not select code, sorts by name_0 only, and has no
    /// status filter. It still excludes clients already assigned to the application.
    /// </summary>
    private async Task LoadAllClients()
    {
        var clientGroup = string.Empty;
        Clients.Clear();
        var selectalltable = new ServerConnectorDataTable(Connector, "clients", new cFieldNames
        {
            "id", "address", "name_0", "name_1", "clientsapplications_id", "applications_name", "applications_version"
        });
        var orderByClients = new cOrderBy();
        orderByClients.OrderByFields.Add(new cOrderByField("name_0", true));
        var filter = new cFilter();
        if (clientGroup != string.Empty)
            filter.Comparisons.Add(new cFilterComparison("clientsgroups_name", eFieldComparison.Equal, clientGroup));
        var assignedTable = new ServerConnectorDataTable(Connector, "applicationsclientsstatus");
        var assignedFilter = new cFilter();
        assignedFilter.Comparisons.Add(new cFilterComparison("applications_id", eFieldComparison.Equal, Connector.Application.Id));
        await assignedTable.Open(assignedFilter, null);
        if (assignedTable.RowCount > 0)
        {
            var excludeFilter = new cFilter();
            var id = assignedTable.Rows.Select(row => row["clients_id"].ToString()).ToInOperator(Connector);
            excludeFilter.Comparisons.Add(new cFilterComparison("id", eFieldComparison.NotIn, id));
            filter.Comparisons.Add(new cFilterComparison(excludeFilter));
        }
        // When no exclusion was added, null is passed instead of an empty filter.
        if (filter.Comparisons.Count == 0)
        {
            filter = null;
        }
        await selectalltable.Open(filter, orderByClients, null);
        foreach (var row in (IEnumerable<IDataRow>)selectalltable.Rows)
        {
            Clients.Add(new ViewModels.Client()
            {
                Name = ChangeClientSettings.GetClientAdressText(row["name_0"].ToString(), row["name_1"].ToString(), string.Empty, string.Empty, string.Empty),
                ClientInfoTag = new ClientInfoTag() { Type = 1, GUID = row["id"].ToString() },
                Guid = row["id"].ToString()
            });
        }
        SelectedClient = string.IsNullOrEmpty(Connector.Application.ClientId)
            ? new ViewModels.Client() { Guid = Connector.GetActiveClientData()?.GUID }
            : new ViewModels.Client() { Guid = Connector.Application.ClientId };
    }

    /// <summary>
    /// Connector must be set before this runs, because both load paths read Connector.Application.
    /// </summary>
    public async Task LoadData()
    {
        await LoadClientsByGroup(string.Empty);
    }

    private void UpdateSelectedClient()
    {
        var setClient = this.SelectedClient as ViewModels.Client;
    }

    /// <summary>
    /// The first two parts are joined by a line break and trimmed, so "Acme" with an empty addition
    /// gives "Acme". Country and city are appended only when postalCode is not blank; with
    /// postalCode " 123 ", the lines country (untrimmed), "123" and the trimmed city follow.
    /// </summary>
    public static string GetClientAdressText(string companyName, string addition, string country, string postalCode, string city)
    {
        var address = $"{companyName}{Environment.NewLine}{addition}".Trim();
        if (postalCode.Trim().Length > 0)
        {
            address += $"{Environment.NewLine}{country}";
            address += $"{Environment.NewLine}{postalCode.Trim()}";
            address += $"{Environment.NewLine}{city.Trim()}";
        }

        return address;
    }

    /// <summary>
    /// Runs on every change of SelectedClient, including the ones the load methods make.
    /// </summary>
    private static void OnSelectedClient(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var c = d as ChangeClientSettings;
        if (c != null)
        {
            c.UpdateSelectedClient();
        }
    }

    /// <summary>
    /// Only the Guid is passed on. When the selection came from GetActiveClientData returning null,
    /// that Guid is null.
    /// </summary>
    private async Task Save()
    {
        var client = this.SelectedClient as ViewModels.Client;
        if (client != null)
        {
            await this.desktop.ChangeClient(client.Guid, Connector);
        }
    }

    /// <summary>
    /// The window is hidden only after Save completes; if Save throws, the hide call is not
    /// reached.
    /// </summary>
    private async void BtnSave_Click(object sender, RoutedEventArgs e)
    {
        await this.Save();
        this.desktop.HideCurrentWindow();
    }

    /// <summary>
    /// Clear in either load method collapses the grid until the first client is added again.
    /// </summary>
    private void ClientsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        if (this._clients.Any())
        {
            this.ClientsGrid.Visibility = Visibility.Visible;
        }
        else
        {
            this.ClientsGrid.Visibility = Visibility.Collapsed;
        }
    }
}
