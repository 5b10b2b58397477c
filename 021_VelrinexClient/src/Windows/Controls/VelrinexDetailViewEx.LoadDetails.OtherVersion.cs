/*
 * Refreshes row-based data across the detail view's child controls: each grid, property grid and
 * detail control except the one that started the load re-queries its row-data plugins, one after
 * another, and the view then refreshes its details. Two predicates check a field's key against the
 * hidden-field set or a given set of names.
 */
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private async Task LoadDetailsAsync(object sender)
        {
            foreach (var control in GetAllUserControls())
            {
                if (control is VelrinexGrid grid)
                {
                    // The control that started the load is skipped, so it does not query its own
                    // plugins.
                    if (Equals(control, sender))
                        continue;

                    // Grids whose table has no loaded data table are skipped, so there are no rows
                    // to query for.
                    if (grid.GenericTable?.DataTable != null)
                        await grid.QueryRowDataPlugins();
                }
                else if (control is VelrinexPropertyGrid propertyGrid)
                {
                    if (Equals(control, sender))
                        continue;

                    await propertyGrid.QueryRowDataPlugins(CurrentRow);
                }
                else if (control is IDetailViewDetailControl detailViewDetailControl)
                {
                    if (Equals(control, sender))
                        continue;

                    await detailViewDetailControl.QueryRowDataPlugins(CurrentRow);
                }
            }

            // This runs only after every awaited plugin query above has finished.
            await RefreshDetailsAsync(false, true);
        }

        private bool IsHiddenField(KeyValuePair<string, cField> field)
        {
            return !GenericTable.HiddenFields.Contains(field.Key);
        }

        private static bool IsNotInFieldNames(cFieldNames fieldNames, KeyValuePair<string, cField> field)
        {
            return !fieldNames.Contains(field.Key);
        }
    }
}
