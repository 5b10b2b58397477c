/*
 * Builds the filter for the grid's connector table from a new filter and, when a grid attribute
 * allows it, comparisons carried over from the table's current filter, then refreshes the grid.
 * GlobalFilter keeps the carried-over comparisons between calls. A comparison in the new filter
 * replaces any carried-over one on the same field. A busy indicator stays on until the finally
 * block clears it.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid, IComponentConnector
    {
        /// <summary>
        /// Can set the new filter!
        /// </summary>
        public async Task FilterDataRowsTakeViews(cFilter newFilter)
        {
            try
            {
                // GlobalFilter is rebuilt from the table's filter only for these parent kinds or
                // no parent; otherwise the GlobalFilter from earlier calls is kept.
                if (DesktopHost.ParentControl is VelrinexDetailViewEx
                    || DesktopHost.ParentControl is VelrinexGrid
                    || DesktopHost.ParentControl is IDesktopUserControlV2
                    || DesktopHost.ParentControl == null)
                {
                    // A missing or empty table filter leaves GlobalFilter unchanged rather than
                    // clearing it.
                    if (ConnectorDataTable?.Filter != null && ConnectorDataTable.Filter.Comparisons.Count > 0)
                    {
                        GlobalFilter = new cFilter();

                        foreach (var comparison in ConnectorDataTable.Filter.Comparisons)
                        {
                            // Variable comparisons and comparisons without a field name are not
                            // carried over.
                            if (comparison is VariableCFilterComparison)
                            {
                                continue;
                            }

                            if (string.IsNullOrEmpty(comparison.FieldName))
                            {
                                continue;
                            }

                            GlobalFilter.Comparisons.Add(comparison);
                        }
                    }
                }

                if (GlobalFilter?.Comparisons != null && GlobalFilter.Comparisons.Count > 0
                    && newFilter?.Comparisons != null && newFilter.Comparisons.Count > 0)
                {
                    // Removes carried-over comparisons on any field the new filter also sets:
                    // GlobalFilter on fields A and B plus a new filter on B leaves A, and the
                    // result is A plus the new B.
                    foreach (var comparison in newFilter.Comparisons)
                    {
                        GlobalFilter.Comparisons.RemoveAll(o => o.FieldName == comparison.FieldName);
                    }
                }

                BusyIndicator.SetBusy(true);

                var myCleanFilter = new cFilter();

                // Carried-over comparisons are applied only when the attribute under this key
                // equals one of three looked-up values; otherwise only the new filter is used.
                if (_Attributes.ContainsKey(NameLookup.GetString(150654))
                    && (object.Equals(_Attributes[NameLookup.GetString(150654)], NameLookup.GetString(55904))
                        || object.Equals(_Attributes[NameLookup.GetString(150654)], NameLookup.GetString(187642))
                        || object.Equals(_Attributes[NameLookup.GetString(150654)], NameLookup.GetString(187674))))
                {
                    if (GlobalFilter != null)
                    {
                        myCleanFilter.Comparisons.AddRange(GlobalFilter.Comparisons);
                    }
                }

                if (newFilter != null)
                {
                    myCleanFilter.Comparisons.AddRange(newFilter.Comparisons);
                }

                if (ConnectorDataTable != null)
                {
                    ConnectorDataTable.Filter = myCleanFilter;

                    if (!dontDeleteFilterText)
                    {
                        ConnectorDataTable.FilterText = null;
                    }
                }

                // dontDeleteFilterText protects the filter text for one call only.
                dontDeleteFilterText = false;

                // When refresh is suppressed, the filter is still set on the table, but no data is
                // reloaded.
                if (!isRefreshSuppressed)
                {
                    await RefreshAsync(true, false);
                }
            }
            finally
            {
                BusyIndicator.SetBusy(false);
            }
        }
    }
}
