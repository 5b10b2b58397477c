using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexGrid : IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IReportUIGrid
{
    #region Events

    /// <summary>
    /// Each event forwards to a backing delegate, so subscribers are stored and removed there;
    /// raising happens through those fields.
    /// </summary>
    public event RoutedEventHandler? GridGotFocus
    {
        add { gotFocusHandler += value; }
        remove { gotFocusHandler -= value; }
    }

    public event RoutedEventHandler? GridLostFocus
    {
        add { lostFocusHandler += value; }
        remove { lostFocusHandler -= value; }
    }

    public event GridDoubleClickEventHandler? GridDoubleClick
    {
        add { doubleClickHandler += value; }
        remove { doubleClickHandler -= value; }
    }

    public event GridClickEventHandler? GridClick
    {
        add { clickHandler += value; }
        remove { clickHandler -= value; }
    }

    public event AfterRefreshGrid? AfterRefreshGrid
    {
        add { afterRefreshHandler += value; }
        remove { afterRefreshHandler -= value; }
    }

    public event GridSetConnectorDataTableHandler? GridSetConnectorDataTable
    {
        add { setConnectorDataTableHandler += value; }
        remove { setConnectorDataTableHandler -= value; }
    }

    public event ShowDetailRecordEventHandler? ShowDetailRecord
    {
        add { showDetailRecordHandler += value; }
        remove { showDetailRecordHandler -= value; }
    }

    public event NewDetailRecordEventHandler? NewDetailRecord
    {
        add { newDetailRecordHandler += value; }
        remove { newDetailRecordHandler -= value; }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Disposes every disposable child before clearing, since Clear only detaches them; the
    /// caller's variable is then set to null through the ref parameter.
    /// </summary>
    private void ReleaseItems(ref System.Windows.Controls.Grid grid)
    {
        foreach (var child in grid.Children)
        {
            if (child is IDisposable disposable)
                disposable.Dispose();
        }
        grid.Children.Clear();
        grid = null;
    }

    public IServerConnector Connector => ConnectorDataTable.Connector;

    IServerConnectorDataTable ILuaExtensionContainer.ConnectorDataTable => ConnectorDataTable;

    IParent ILuaExtensionContainerCore.Desktop => Desktop;

    public ILuaFactory LuaFactory => Desktop.LuaFactory;

    /// <summary>
    /// Gives null rather than throwing while no connector table is bound.
    /// </summary>
    public string ObjectName => ConnectorDataTable is null ? null : ConnectorDataTable.ObjectName;

    #endregion

    #region Methods

    #region Clonables

    /// <summary>
    /// Eine Grid mit allen Einstellungen fehlern ist meist nicht vorhanden und wird eigenständig nachgezogen
    /// </summary>
    /// <param name="forceRefresh">wenn die Daten auch refreshed werden sollen</param>
    public async Task Refresh(bool forceRefresh)
    {
        // Without a bound connector table there is nothing to load, so the refresh returns at once and
        // raises no events.
        if (ConnectorDataTable is null)
            return;
        DateTime time;
        // With no connector the time falls back to tick zero; the value is read but not used by
        // the steps below.
        if (Connector == null)
            time = new DateTime(0L);
        else
            time = await Connector.GetLastUsageOfControlAsync(ConnectorDataTable.ObjectGuid);

        // A reload is forced, or happens when metadata or form data is still missing, so a grid
        // first shown without its settings is loaded on first use.
        if (forceRefresh || ConnectorDataTable.MetaData is null || ConnectorDataTable.Form.Data is null)
        {
            // Even when a reload is needed, nothing is fetched without a connector, leaving
            // the connector table as it was.
            if (Connector != null)
                await Connector.GetControlAsync(ConnectorDataTable);
        }
    }

    #endregion

    /// <summary>
    /// Built anew by the helper on each read, so keep the list if it is needed more than once.
    /// </summary>
    public List<string> SelectedGuids => this.GetSelectedGUIDS();

    #endregion

    /// <summary>
    /// Starts reading the grid's rows again (all of them when forceRefresh is set) without waiting
    /// for the read.
    /// </summary>
    public void Parameter(bool forceRefresh)
    {
        _ = Refresh(forceRefresh);
    }

    #region Dashboard variables, saved selection filter, designs, extension

    /// <summary>
    /// The grid's dashboard variables as one JSON object: each variable's name with its value
    /// (empty when the grid has none).
    /// </summary>
    private Velrinex.Client.Common.Json.JsonElement GetDashboardVariables()
    {
        var variables = new Newtonsoft.Json.Linq.JObject();
        if (dashboardVariables != null)
        {
            foreach (var variable in dashboardVariables)
            {
                variables[variable.Name] = variable.Value == null ? null : Newtonsoft.Json.Linq.JToken.FromObject(variable.Value);
            }
        }

        return new Velrinex.Client.Common.Json.JsonElement(variables.ToString());
    }

    /// <summary>
    /// The filter saved for the object's selection lists (its design setting of the type
    /// "SelectionFilter"); null when none is saved or a search text was typed (it wins).
    /// </summary>
    private async Task<cFilter> LoadSelectionFilterAsync(IServerConnector connector, string objectName, string originalFilterText)
    {
        if (!string.IsNullOrEmpty(originalFilterText))
            return null;

        IObjectDesignSetting setting = await connector.GetDatabaseObjectDesignSetting(objectName, true, true, "SelectionFilter");
        if (string.IsNullOrEmpty(setting?.Value))
            return null;

        return new Velrinex.Client.Common.Json.Json().GetFilterFromJSonDefinition(setting.Value);
    }

    /// <summary>
    /// The stored designs of the grid's object (rows naming connector, object and design); null
    /// when the object names no design object.
    /// </summary>
    private async Task<ServerConnectorDataTable> LoadDesignTableAsync(string designObjectName)
    {
        if (string.IsNullOrEmpty(designObjectName))
            return null;

        var designTable = new ServerConnectorDataTable(Connector, designObjectName);
        await designTable.Open((cFilter)null);
        return designTable;
    }

    /// <summary>
    /// Shows the data of a design: the design's object, read with the filter, becomes the
    /// grid's table and the design's name the selected design. The connector a design names is the one
    /// the grid works with already (the client holds one).
    /// </summary>
    private async Task LoadDesignDataAsync(string designConnector, string objectName, string designName, bool setColumns, cFilter filter, Dictionary<string, object> variables)
    {
        if (!string.IsNullOrEmpty(designName))
            SelectedDesignName = designName;

        if (!string.IsNullOrEmpty(objectName) && objectName != ObjectName)
            ConnectorDataTable = new ServerConnectorDataTable(Connector, objectName, ConnectorDataTable?.FieldNames);

        await ApplyFilterAsync(filter, null, setColumns, false);
    }

    /// <summary>
    /// Runs the grid's extension around a load: the extensions hear the grid's plugin events
    /// before and at the load; Running is set while a load runs.
    /// </summary>
    private GridExtensionHandler ExtensionHandler => extensionHandler ??= new GridExtensionHandler(this);

    private GridExtensionHandler extensionHandler;

    private class GridExtensionHandler
    {
        private readonly VelrinexGrid grid;

        public GridExtensionHandler(VelrinexGrid grid)
        {
            this.grid = grid;
        }

        public bool Running { get; private set; }

        public void SetRunning(bool running)
        {
            Running = running;
        }

        public Task BeforeLoadAsync(VelrinexGrid sender, object args)
        {
            SetRunning(true);
            return Raise(sender, args, "BeforeLoad");
        }

        public Task LoadAsync(object args, bool forceRefresh)
        {
            return Raise(grid, args ?? forceRefresh, "Load");
        }

        private static Task Raise(VelrinexGrid sender, object args, string name)
        {
            var connector = sender.ConnectorDataTable?.Connector;
            return connector == null || !sender.HasExtension ? Task.CompletedTask : connector.DoPluginEvent(sender, args, name);
        }
    }

    #endregion
}
