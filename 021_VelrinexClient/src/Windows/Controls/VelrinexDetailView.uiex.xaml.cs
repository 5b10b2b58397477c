/*
 * Loads a layout group's contents into the detail view: a tabbed group loads only its currently
 * selected tab, and any other group loads each of its child elements in turn.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : System.Windows.Controls.UserControl,
                                              Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer,
                                              IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private async Task LoadTable(DevExpress.Xpf.LayoutControl.LayoutGroup newValue)
        {
            // Set before the null check, so a null group still records that a load was requested.
            this.tableLoadRequested = true;

            if (newValue is null)
                return;

            if (newValue.View == LayoutGroupView.Tabs)
            {
                // The tab index is applied to the filtered list of displayed child groups, and
                // ElementAt throws when that index is past the end, for example index 2 with only
                // two displayed groups.
                DevExpress.Xpf.LayoutControl.LayoutGroup group =
                    newValue.Children.OfType<DevExpress.Xpf.LayoutControl.LayoutGroup>()
                            .Where(IsLayoutGroupDisplayed)
                            .ElementAt(newValue.SelectedTabIndex);

                await this.LoadWhole(group);
                return;
            }

            // Each child is awaited before the next starts, so loads run one after another in
            // child order.
            foreach (UIElement item in newValue.Children)
            {
                await this.LoadWhole(item);
            }
        }
    }
}
