/*
 * Reloads the grid for a given name, first from a cached lookup of expression field models and
 * otherwise from the server. A cache hit hands the model to GridSetAsync and ends the call. On a
 * miss, the method builds a nested filter, opens a server-backed table with it, and then binds the
 * resulting rows to gridDataControl1 on the UI thread.
 */
using Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels;
namespace Velrinex.Client.Windows.Controls;

using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using DevExpress.Xpf.Grid;

using Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

using Velrinex;
using Velrinex.Forms;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Extensions;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

/// <summary>
///     Interaktionslogik für VelrinexGrid.xaml.
/// </summary>
public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer,
                                IReportUIGrid
{
    private async Task ReloadDataByFilter(string name)
    {
        var c = Connector.Cache.GetDictionaryGroup<string, string, ExpressionFieldModel>(nameof(ExpressionFieldModel.Name), nameof(ExpressionFieldModel.DisplayType));
        if (c is not null)
        {
            // A null cache or a missing key both fall through to the server query below.
            if (c.ContainsKey(name))
            {
                var ef = c[name];
                this.GridSetAsync(ef);

                return;
            }
        }

        // UID is the only column listed for the rows of ObjectName.
        var dtGridData = new ServerConnectorDataTable(Connector, ObjectName, ["UID",]);

        cFilter cfFilter = new();
        // The first comparison matches the link key of UIGrid.DatabaseObject.
        cfFilter.Comparisons.Add(new cFilterComparison("OR", eFieldComparison.Equal, Connector.GetLinkKey(UIGrid.DatabaseObject)));
        // Two equality tests on LinkUID are joined with OR in one nested group, one against an
        // empty string and one against name.
        cFilter cfLinkFilter = new();
        cfLinkFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "LinkUID", eFieldComparison.Equal, string.Empty));
        cfLinkFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "LinkUID", eFieldComparison.Equal, name));
        // Adding the LinkUID group with AND means a row must pass both the link key test and one
        // of the two LinkUID tests.
        cfFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, cfLinkFilter));

        await dtGridData.Open(cfFilter, null);

        // Dispatcher.Invoke keeps the ItemsSource change and refresh on the UI thread, whichever
        // thread resumes after the await.
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
            this.gridDataControl1.ItemsSource = dtGridData.Table.Rows;
            this.gridDataControl1.RefreshData();
        }));
    }
}
