/*
 * Shows a VelrinexGrid inside a transparent WPF popup that opens below a placement target. The
 * constructor sets placement and hosts the grid. Show then opens the popup at least 250 high and
 * gives the grid focus, which KeyboardFocusForText reports.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Velrinex.Client.Windows.Controls
{
    public class PopupGrid : Popup
    {
        private VelrinexGrid _grid;

        public PopupGrid(VelrinexGrid grid)
        {
            this.AllowsTransparency = true;
            this.Placement = PlacementMode.Bottom;
            this.IsOpen = false;
            _grid = grid;
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.Child = _grid;

            // A view that is not a MyTableView makes the cast null, and its template setting is
            // left unchanged.
            var view = grid.gridDataControl1.View as MyTableView;
            if (view != null)
                view.UseLightweightTemplates = UseLightweightTemplates.None;
                
        }

        /// <summary>
        /// True while the grid in the popup holds keyboard focus (the user types there).
        /// </summary>
        public bool KeyboardFocusForText => this.Child != null && this.Child.IsKeyboardFocusWithin;

        public void Dispose()
        {
            _grid = null;
        }

        public void Show(UIElement placementTarget)
        {
            this.PlacementTarget = placementTarget;
            // ActualHeight is 0 before the grid's first layout, so a first Show sets 250. A grid
            // already 300 high keeps its size.
            if (_grid.gridDataControl1.ActualHeight < 250)
                _grid.gridDataControl1.Height = 250;

            this.IsOpen = true;
            this.Child.Focus();
        }
    }
}
