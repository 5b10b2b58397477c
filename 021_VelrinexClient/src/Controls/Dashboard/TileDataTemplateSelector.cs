/*
 * Chooses the WPF data template for each dashboard tile from the tile type held by its view model.
 * Each template is set on the selector through its own property and kept in a private field.
 * SelectTemplate maps the item's TileType.Type to one of those properties in a single switch.
 * Items that are not tile view models, tile types with no mapping, and templates that were never
 * assigned all come back as null.
 */
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

namespace Velrinex.Client.Controls.Dashboard
{
    /// <summary>
    /// Holds ten independently settable templates. None is required, and any template left unset
    /// makes its tile type select null.
    /// </summary>
    public class TileDataTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _barChartDataTemplate;
        /// <summary>
        /// Backing field for PieChartDataTemplate, whose property is declared further down beside
        /// the others.
        /// </summary>
        private DataTemplate _pieChartDataTemplate;

        /// <summary>
        /// Each template setter only stores the value and raises no change notification, so
        /// replacing a template has no effect on tiles already shown. The new value is read the
        /// next time SelectTemplate is called.
        /// </summary>
        public DataTemplate BarChartDataTemplate
        {
            get => _barChartDataTemplate;
            set
            {
                _barChartDataTemplate = value;
            }
        }
        
        private DataTemplate _funnelChartDataTemplate;

        public DataTemplate FunnelChartDataTemplate
        {
            get => _funnelChartDataTemplate;
            set
            {
                _funnelChartDataTemplate = value;
            }
        }
        
        private DataTemplate _kpiDataTemplate;

        public DataTemplate KpiDataTemplate
        {
            get => _kpiDataTemplate;
            set
            {
                _kpiDataTemplate = value;
            }
        }
        
        private DataTemplate _listDataTemplate;

        public DataTemplate ListDataTemplate
        {
            get => _listDataTemplate;
            set
            {
                _listDataTemplate = value;
            }
        }
        
        private DataTemplate _objectInfoDataTemplate;

        public DataTemplate ObjectInfoDataTemplate
        {
            get => _objectInfoDataTemplate;
            set
            {
                _objectInfoDataTemplate = value;
            }
        }
        
        public DataTemplate PieChartDataTemplate
        {
            get => _pieChartDataTemplate;
            set
            {
                _pieChartDataTemplate = value;
            }
        }
        
        private DataTemplate _actionButtonDataTemplate;

        public DataTemplate ActionButtonDataTemplate
        {
            get => _actionButtonDataTemplate;
            set
            {
                _actionButtonDataTemplate = value;
            }
        }
        
        private DataTemplate _reportDataTemplate;

        public DataTemplate ReportDataTemplate
        {
            get => _reportDataTemplate;
            set
            {
                _reportDataTemplate = value;
            }
        }
        
        private DataTemplate _dashboardDataTemplate;

        public DataTemplate DashboardDataTemplate
        {
            get => _dashboardDataTemplate;
            set
            {
                _dashboardDataTemplate = value;
            }
        }
        
        private DataTemplate _contactPersonDataTemplate;
        
        public DataTemplate ContactPersonDataTemplate
        {
            get => _contactPersonDataTemplate;
            set
            {
                _contactPersonDataTemplate = value;
            }
        }

        /// <summary>
        /// Returns whichever property the tile type maps to, read at call time. For example, a tile
        /// whose type is TileType.FunnelChart gets FunnelChartDataTemplate, or null if that
        /// property was never set. The container argument is not consulted.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything that is not a TileViewModelBase, including null, has no type and falls to
            // the default branch.
            switch ((item as TileViewModelBase)?.TileType?.Type)
            {
                case TileType.BarChart:
                    return BarChartDataTemplate;
                case TileType.List:
                    return ListDataTemplate;
                case TileType.ObjectInfo:
                    return ObjectInfoDataTemplate;
                case TileType.PieChart:
                    return PieChartDataTemplate;
                case TileType.ActionButton:
                    return ActionButtonDataTemplate;
                case TileType.KPI:
                    return KpiDataTemplate;
                // These two types are named on purpose so it is clear they get no template. A
                // new TileType value also returns null until a case is added here.
                case TileType.ObjectLinkList:
                case TileType.PivotGrid:
                    return null;
                case TileType.Report:
                    return ReportDataTemplate;
                case TileType.Dashboard:
                    return DashboardDataTemplate;
                case TileType.FunnelChart:
                    return FunnelChartDataTemplate;
                case TileType.ContactPerson:
                    return ContactPersonDataTemplate;
                default:
                    // Also reached when the item's TileType is null, and for any TileType value
                    // not listed above.
                    return null;
            }
        }
    }
}
