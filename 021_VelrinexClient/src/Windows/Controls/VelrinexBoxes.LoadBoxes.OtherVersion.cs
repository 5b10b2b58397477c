/*
 * Fills one grid row with clickable box tiles for a given parent, using data loaded from the
 * server. LoadBoxes reuses or creates the BoxesPanel in the row equal to level, empties it, builds
 * a filter, opens "BoxesNew" through Connector and turns each returned row into a Box. The busy
 * state is cleared on every exit.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexBoxes.xaml
    /// </summary>
    public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer
    {
        public async Task LoadBoxes(int level, string parentGuid)
        {
            try
            {
                bool panelFound = false;
                BoxesPanel boxesPanel = null;
                // Grid row equals level; panels in deeper rows are collapsed only when met after
                // this level's panel in the loop.
                foreach (var panel in GridBoxes.Children.OfType<BoxesPanel>())
                {
                    if (Grid.GetRow(panel) == level)
                    {
                        boxesPanel = panel;
                        panelFound = true;
                    }
                    else
                    if (Grid.GetRow(panel) > level && boxesPanel != null)
                        panel.Visibility = Visibility.Collapsed;
                }

                // A missing panel is created, placed in row level and wired to the key handler.
                if (!panelFound)
                {
                    boxesPanel = new BoxesPanel(level);
                    GridBoxes.Children.Add(boxesPanel);
                    Grid.SetRow(boxesPanel, level);
                    boxesPanel.KeyDown += OnPreviewKeyDown;
                }

                boxesPanel.Children.Clear();

                // Control sichtbar schalten
                boxesPanel.Visibility = level == 1 ? Visibility.Visible : Visibility.Collapsed;

                ServerConnectorDataTable DT = null;

                cFilter filter = new cFilter();
                // An empty parentGuid matches rows whose DATASET.BOXES field is empty; any other
                // value must match exactly.
                filter.Comparisons.Add(parentGuid == string.Empty ? new cFilterComparison(DATASET.BOXES, eFieldComparison.IsEmpty, null) : new cFilterComparison(DATASET.BOXES, eFieldComparison.Equal, parentGuid));

                // A non-blank StoreFilterText adds a Contains comparison, passed untrimmed.
                if (StoreFilterText.Trim().Length > 0)
                    filter.Comparisons.Add(new cFilterComparison(string.Empty, eFieldComparison.Contains, StoreFilterText));

                DT = new ServerConnectorDataTable(Connector, "BoxesNew");
                await DT.Open(filter, null);

                // Panels above level 1 stay collapsed unless at least one row comes back.
                foreach (var box in DT.DataRows.Select(el => new Box(this, el, boxesPanel)))
                {
                    box.Click += OnClick;
                    boxesPanel.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported, not rethrown, so awaiting callers complete normally.
                ErrorLog.Write(this, ex, "Error while loading the Boxes");
                BusyState.SetBusy(false);
                FormsTools.ShowMessage(string.Concat(FormsTools.ErrorCaption, ex.Message), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
            finally
            {
                BusyState.SetBusy(false);
            }
        }
    }
}
