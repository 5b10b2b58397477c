/*
 * Chooses the settings-bar template for a new dashboard tile from the tile type of the bound view
 * model. The eight template properties are filled from outside, and SelectTemplate maps each tile
 * type to one of them. A template that was never assigned, or a type with no case, gives null.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard
{
    public class NewTileSettingsBarDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each field stays null until its property is set, so a matching case can still return
        /// null.
        /// </summary>
        private DataTemplate _pieChartDataTemplate;
        private DataTemplate _funnelChartDataTemplate;
        private DataTemplate _barChartDataTemplate;
        private DataTemplate _dashboardDataTemplate;
        private DataTemplate _KpiDataTemplate;
        private DataTemplate _ListDataTemplate;
        private DataTemplate _objectDataTemplate;
        private DataTemplate _actionButtonDataTemplate;

        public DataTemplate PieChartDataTemplate { get => _pieChartDataTemplate; set => _pieChartDataTemplate = value; }
        public DataTemplate FunnelChartDataTemplate { get => _funnelChartDataTemplate; set => _funnelChartDataTemplate = value; }
        public DataTemplate BarChartDataTemplate { get => _barChartDataTemplate; set => _barChartDataTemplate = value; }
        public DataTemplate DashboardDataTemplate { get => _dashboardDataTemplate; set => _dashboardDataTemplate = value; }
        public DataTemplate KpiDataTemplate { get => _KpiDataTemplate; set => _KpiDataTemplate = value; }
        public DataTemplate ListDataTemplate { get => _ListDataTemplate; set => _ListDataTemplate = value; }
        /// <summary>
        /// This one template serves both the ObjectInfo and the ObjectLinkList tile types.
        /// </summary>
        public DataTemplate ObjectInfoDataTemplate { get => _objectDataTemplate; set => _objectDataTemplate = value; }
        public DataTemplate ActionButtonDataTemplate { get => _actionButtonDataTemplate; set => _actionButtonDataTemplate = value; }

        /// <summary>
        /// A null result means this selector supplies no template for the item.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Using as gives null instead of throwing when the item is some other type.
            var newTileSettingsBarViewModel = item as NewTileSettingsBarViewModel;

            // The null-conditional makes a non-NewTileSettingsBarViewModel item or a null item
            // switch on null, which falls to default and returns null; the tile model is not
            // null-checked.
            switch (newTileSettingsBarViewModel?.TileModel.TileType.Type)
            {
                case Enumerables.TileType.BarChart:
                    return BarChartDataTemplate;

                case Enumerables.TileType.FunnelChart:
                    return FunnelChartDataTemplate;

                case Enumerables.TileType.PieChart:
                    return PieChartDataTemplate;

                case Enumerables.TileType.Dashboard:
                    return DashboardDataTemplate;

                case Enumerables.TileType.KPI:
                    return KpiDataTemplate;

                case Enumerables.TileType.List:
                    return ListDataTemplate;

                // Both object tile types fall through to the same template, so a change to it
                // affects both.
                case Enumerables.TileType.ObjectLinkList:
                case Enumerables.TileType.ObjectInfo:
                    return ObjectInfoDataTemplate;
                case Enumerables.TileType.ActionButton:
                    return ActionButtonDataTemplate;

                // Report and PivotGrid are named next to default, so they get null just like any
                // type with no case of its own.
                case Enumerables.TileType.Report:
                case Enumerables.TileType.PivotGrid:
                default:
                    return null;
            }
        }
    }
}
