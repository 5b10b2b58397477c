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
}
