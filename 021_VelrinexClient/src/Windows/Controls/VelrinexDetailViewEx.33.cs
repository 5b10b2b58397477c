using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataSets;
using System.Windows.Controls;
using Velrinex.Client.Common.ViewModels;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Grid;
using System.Collections;
using Velrinex.Client.Common.Values;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Helpers.WindowHelpers;
using DevExpress.Xpf.DataAccess;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.ViewModels.GridData;
using Velrinex.Client.Windows.Common;
using Velrinex.Client.Common.Controls.Windows;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Markup;
using Velrinex.Client.Common.PluginAttribute;
using DevExpress.Mvvm.UI.Native.Localization;
using Velrinex.Client.Common.CommandArguments;
using Velrinex.Database;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core.ConditionalFormatting;
using Velrinex.Types;
using System.Threading.Tasks;
using DevExpress.Xpf.Grid.LookUp;
using Velrinex.Client.Common.CommandArguments.Menuitems;
using ActiproSoftware.Text.Scanning;
using DevExpress.Mvvm.POCO;
using System.Windows;
using Velrinex.Client.Common.RecordView;
using DevExpress.Xpf.Bars;
using Velrinex.Client.Common.Json;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
  /// <summary>
  /// Loads the layout-plugin rows matching guid and returns the table only when at least one row
  /// came back; an empty result yields null, so callers cannot tell "no match" from an unloaded
  /// table.
  /// </summary>
  private async Task<ServerConnectorDataTable?> FetchObjectDataTableAsync(IServerConnector connector, string guid, string? objectName, string? typeName)
  {
    ServerConnectorDataTable? resultTable = null;
    // Only the three key columns are requested; rows in the returned table carry no other fields.
    var guidTable = new ServerConnectorDataTable(connector, nameof(DesktopViewLayoutPlugin), new cFieldNames { nameof(DesktopViewLayoutPlugin.Guid), nameof(DesktopViewLayoutPlugin.ObjectName), nameof(DesktopViewLayoutPlugin.TypeName) });
    var filter = new cFilter();
    // The guid condition is always present, so at most the rows for this one id are loaded,
    // further narrowed by the optional And conditions.
    filter.Comparisons.Add(new cFilterComparison(nameof(DesktopViewLayoutPlugin.Guid), eFieldComparison.EqualTo, guid));
    if (objectName != null)
    {
      // Only the object name goes through connector.GetObjectName before comparing; the type name
      // is compared exactly as passed. Null for either argument drops that condition rather than
      // matching null values.
      filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.And, nameof(DesktopViewLayoutPlugin.ObjectName), eFieldComparison.EqualTo, connector.GetObjectName(objectName)));
    }
    if (typeName != null)
    {
      filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.And, nameof(DesktopViewLayoutPlugin.TypeName), eFieldComparison.EqualTo, typeName));
    }
    await guidTable.LoadAsync(filter, null);
    if (((ICollection<IDataRow>)guidTable.DataTable.Rows).Count > 0)
    {
      resultTable = guidTable;
    }
    return resultTable;
  }

  private async Task LoadDetailViewAsync()
  {
    // Both flags are passed as true on every reload from here.
    await LoadAsync(true, true);
  }
}
