#nullable enable
namespace Velrinex.Client.Windows.Controls {
  using System;
  using System.Threading.Tasks;
  using System.Windows;
  using Common.DataLayer;
  using DevExpress.Data;
  using DevExpress.Xpf.Grid;
  using Velrinex.Client.Windows.Basics;
  using Velrinex.Client.Windows.ControlsV2;
  using Velrinex.Client.Common.Json;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Linq;
  using Common;
  using Common.ServerConnector;
  using Common.Utils;
  using Classes;
  using Forms;

  /// <summary>
  ///   Interaction logic for VelrinexGrid.xaml
  /// </summary>
  public partial class VelrinexGrid : System.Windows.Controls.UserControl, IDatabaseObjectContainer, IDesktop {
    /// <summary>
    /// Releases the previous table before replacing it. The handler fires only after the table is
    /// bound, so listeners see the grid already showing the new table. If binding throws, the new
    /// wrapper is still stored and the event is skipped.
    /// </summary>
    private async Task SetConnectorDataTable(ServerConnectorDataTable dt, bool setFieldNames = true) {
      this.connectorDataTable?.Table?.Dispose();
      this.connectorDataTable = dt;
      // The rows are bound through DetailItemSource; the columns come from the table when asked.
      this.gridDataControl1.AutoPopulateColumns = setFieldNames;
      this.DetailItemSource = this.connectorDataTable.Table?.DefaultView;
      this.setConnectorDataTableHandler?.Invoke(this, new GridSetConnectorDataTableEventArgs(dt));
    }
    /// <summary>
    /// async void, so callers cannot await this; exceptions from the task or the load are logged
    /// here instead of being lost.
    /// </summary>
    private async void SetConnectorDataTableInternal(Task<ServerConnectorDataTable> dt) {
      try {
        await this.SetConnectorDataTable(await dt);
      } catch (Exception e) {
        this.LogError("The data table could not be loaded.", e);
      }
    }

  }
}
