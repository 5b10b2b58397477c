/*
 * Binds a DataTable to the grid and then fits the grid's columns, height and key columns to it.
 * The method resets the items source and, for master-detail grids, loads a matching child object.
 * It refreshes the data and rebuilds the columns when there is no saved layout and the grid's
 * state allows it. It then sizes drop-down grids from a measured row height, wires notifiers to
 * untracked columns, and makes sure both key field columns exist but stay hidden. One
 * ChildObjectFilter carries the grid, and later the key field names, into every lookup predicate.
 */
#nullable enable

using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task LoadDataTable(DataTable dt, bool bSetColumns)
        {
            var filter = new ChildObjectFilter();
            filter.Grid21 = this;

            // The layout is read before the items source is rebound, so the column decision
            // further down uses the value from entry.
            var savedLayout = SavedLayout;

            if (gridDataControl1 == null)
            {
                return;
            }

            // Clearing the source first means that passing the same DataTable instance again still
            // counts as a change to the bound source.
            gridDataControl1.ItemsSource = null;
            gridDataControl1.ItemsSource = dt;

            if (hierarchyType == GridHierarchyType.MasterDetail)
            {
                var childObjects = await Connector.GetChildDatabaseObjects(ConnectorDataTable.ObjectGuid);

                if (!string.IsNullOrEmpty(ChildObjectName))
                {
                    var child = childObjects.FirstOrDefault(filter.IsChildMatchingGrid);

                    // The child is the first one the filter accepts for this grid, and it is
                    // loaded with the second argument set to true.
                    await LoadChildObject(child.Value, true);
                }
                else if (!string.IsNullOrEmpty(recordKey))
                {
                    var child = childObjects.FirstOrDefault(filter.IsChildMatchingGridName);

                    await LoadChildObject(child.Value, true);

                    // recordKey is cleared so that this name-based lookup runs once for each key
                    // that is set.
                    recordKey = string.Empty;
                }
            }

            try
            {
                // When columns are not being set and record search is active, only the data source
                // is refreshed; otherwise the whole grid is refreshed.
                if (!bSetColumns && isSearchEnabled && isRecordSearch)
                {
                    await RefreshDataSourceAsync();
                }
                else
                {
                    await RefreshAsync();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so column setup and sizing still run after
                // a failed refresh.
                this.LogError(ex, NameLookup.anLZAN2gR(194270, NameLookup.ResourceSet));
            }

            if (savedLayout == string.Empty)
            {
                if (GridType == GridType.Selection || GridType == GridType.MultiSelection)
                {
                    CreateColumns(dt);
                }
                else if (columnDefinitions.Count > 0 && GridType != GridType.Detail)
                {
                    // When the control has a Tag, columns are rebuilt only if the first settings
                    // entry is missing or empty and the second entry exists and is empty.
                    if (gridDataControl1.Tag != null)
                    {
                        var settings = GridSettings;

                        if (!settings.Properties.ContainsKey(NameLookup.anLZAN2gR(44872, NameLookup.ResourceSet))
                            || settings.Properties[NameLookup.anLZAN2gR(44872, NameLookup.ResourceSet)].Items.Count == 0)
                        {
                            if (settings.Properties.ContainsKey(NameLookup.anLZAN2gR(44960, NameLookup.ResourceSet))
                                && settings.Properties[NameLookup.anLZAN2gR(44960, NameLookup.ResourceSet)].Items.Count == 0)
                            {
                                CreateColumns(dt);
                            }
                        }
                    }
                    else if (gridDataControl1.SortInfo.Count == 0 && gridDataControl1.GroupCount == 0)
                    {
                        CreateColumns(dt);
                    }
                }
            }

            if (GridType == GridType.DropDown)
            {
                gridDataControl1.Visibility = Visibility.Visible;

                var typeface = new Typeface(FontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

                // The row height is the measured height of a sample text in the control's own font
                // and size, plus 8 units of padding.
                double rowHeight = new FormattedText(NameLookup.anLZAN2gR(194300, NameLookup.ResourceSet), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, Brushes.Black).Height;

                rowHeight += 8d;

                // With more than ten rows, the height shows ten rows: for a row height of 24 that
                // gives 10 × 24 + 10 = 250.
                if (dt.Rows.Count > 10)
                {
                    double height = 0d;

                    for (int i = 0; i < 10; i++)
                    {
                        height += rowHeight;
                    }

                    gridDataControl1.Height = height + 10d;
                }
                else if (ConnectorDataTable.Table.Rows.Count == 0)
                {
                    gridDataControl1.Visibility = Visibility.Collapsed;
                    gridDataControl1.Height = 0d;
                }
                else
                {
                    double height = 0d;

                    // The loop runs Count + 1 times, so 3 rows at a row height of 24 give 4 × 24 +
                    // 40 = 136.
                    for (int i = 0; i <= ConnectorDataTable.Table.Rows.Count; i++)
                    {
                        height += rowHeight;
                    }

                    gridDataControl1.Height = height + 40d;
                }
            }

            gridDataControl1.TotalSummary.Clear();

            // Only columns that IsColumnUntracked accepts get a notifier; each one is hooked to
            // OnColumnRemoved and kept in propertyNotifiers.
            foreach (PropertyChangeNotifier propertyChangeNotifier in gridDataControl1.Columns
                         .Where(DelegateCache.SingletonInstance.IsColumnUntracked)
                         .Select(DelegateCache.SingletonInstance.CreateColumnNotifier))
            {
                propertyChangeNotifier.ValueChanged += OnColumnRemoved;

                propertyNotifiers.Add(propertyChangeNotifier);
            }

            // Grids that don't use key columns end here, so the key lookup below never runs for
            // them.
            if (!UsesKeyColumns)
            {
                return;
            }

            var keyFieldNames = await GetKeyFieldNamesAsync();

            // The key names are stored on the filter so that IsColumnMatchingFirst and
            // IsColumnMatchingSecond can compare columns against them.
            filter.FirstName = keyFieldNames.Item1;
            filter.SecondName = keyFieldNames.Item2;

            var firstColumn = gridDataControl1.Columns.FirstOrDefault(filter.IsColumnMatchingFirst);
            var secondColumn = gridDataControl1.Columns.FirstOrDefault(filter.IsColumnMatchingSecond);

            if (firstColumn == null)
            {
                // A missing key column is added hidden, using the field name as header and tag, so
                // the key field is bound without being shown.
                var column = new GridColumn();
                column.FieldName = filter.FirstName;
                column.Header = filter.FirstName;
                column.Tag = filter.FirstName;
                column.Visible = false;
                gridDataControl1.Columns.Add(column);
            }
            else
            {
                // An existing key column is hidden as well, so both key fields end up present but
                // invisible.
                firstColumn.Visible = false;
            }

            if (secondColumn == null)
            {
                var column = new GridColumn();
                column.FieldName = filter.SecondName;
                column.Header = filter.SecondName;
                column.Tag = filter.SecondName;
                column.Visible = false;
                gridDataControl1.Columns.Add(column);
            }
            else
            {
                secondColumn.Visible = false;
            }
        }
    }
}
