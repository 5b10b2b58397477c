/*
 * Reloads the detail view by running a full object refresh.
 */
using Velrinex.Client.Common.ServerConnector;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using DevExpress.Xpf.Grid;
using System.Collections;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.Utils;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Markup;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core.ConditionalFormatting;
using Velrinex.Types;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Bars;
using Velrinex.Client.Common.Json;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
  /// <summary>
  /// Awaiting this waits for RefreshObject to finish, and any exception it throws surfaces at the
  /// caller's await.
  /// </summary>
  private async Task LoadDetailViewAsync()
  {
    // Both flags are passed as true on every reload from here.
    await RefreshObject(true, true);
  }
}
