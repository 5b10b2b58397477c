/*
 * Chooses between two paths for the grid's rows using delegate lookups. One path awaits a reload
 * through BindingFactory2 with the flags true and false. The other path reads a row collection and
 * awaits a further call when it is empty. Both paths end with ChildrenClearer unless the early
 * return is taken.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings,
            ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task RefreshRowsAsync()
        {
            // GridStateChecker.GridCheck picks the path, and the StaticSelfHolder72 call is
            // started before the reload is awaited.
            if (GridStateChecker.Invoke(this, GridStateChecker.GridCheck))
            {
                StaticSelfHolder72.Invoke(this, StaticSelfHolder72.Instance12);
                await BindingFactory2.Invoke(this, true, false, BindingFactory2.Reload);
            }
            else
            {
                // A null SharedInstance1 does not return. Only an instance that exists and fails
                // ValueCheck leaves early, which skips the final ChildrenClearer call.
                if (SingletonHolder065.Invoke(this, SingletonHolder065.SharedInstance1) != null
                    && !GridStateChecker.Invoke(SingletonHolder065.Invoke(this, SingletonHolder065.SharedInstance1), GridStateChecker.ValueCheck))
                {
                    return;
                }

                // The cast throws InvalidCastException if the Waypoint result is not an
                // ICollection<IDataRow>.
                ICollection<IDataRow> rows = (ICollection<IDataRow>)Waypoint.Invoke(
                    StateHolder17.Invoke(StaticSelfHolder13.Invoke(this, StaticSelfHolder13.Instance07), StateHolder17.Holder17Slot02),
                    Waypoint.Fallback);
                if (rows.Count == 0)
                {
                    // Awaited only when the collection has zero rows. With one or more rows, this
                    // branch does nothing further.
                    await InstanceHolder032.Invoke(this, InstanceHolder032.Instance19);
                }
            }

            // Runs after either branch, including after the reload.
            ChildrenClearer.Invoke(this, ChildrenClearer.Main);
        }
    }
}
