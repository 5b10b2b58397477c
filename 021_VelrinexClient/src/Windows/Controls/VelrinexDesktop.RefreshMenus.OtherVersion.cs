/*
 * Refreshes the context menus of selection boxes on the desktop's detail views whose grid data
 * belongs to a given database object, passing the caller's current setting to each.
 */
#pragma warning disable CA1416, 1591, 1573

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, ISpinningWheelContainer
    {
        public async Task RefreshMenusAsync(string dbObjectName, string currentSetting)
        {
            // A null or empty name exits early, and it also keeps a box without a grid view from
            // matching, since its null name never equals a non-empty one.
            if (string.IsNullOrEmpty(dbObjectName))
            {
                return;
            }

            foreach (VelrinexSelectionbox box in elementMap.Keys
                .OfType<VelrinexDetailViewEx>()
                .SelectMany(detail => detail.ControlFields.GetFieldsFromChildControls(true))
                .Where(field => field is VelrinexSelectionbox)
                .Select(field => field as VelrinexSelectionbox)
                .Where(box => box.MainGridView?.GridData.DbObjectName == dbObjectName))
            {
                // Each refresh is awaited before the next begins, in enumeration order.
                await box.RefreshContextMenuAsync(currentSetting);
            }
        }
    }
}
