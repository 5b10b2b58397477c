// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the tool tip
// a grid shows over its cells; it is kept as given, the stand-in shows no tool tips.
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.PivotGrid
{
    [ContentProperty(nameof(ToolTip))]
    public class CellToolTipController : DependencyObject
    {
        public bool ShowHeaderToolTips { get; set; }

        public bool ShowDataToolTips { get; set; }

        public PivotGridToolTipSettings ToolTipSettings { get; set; }

        /// <summary>The tool tip shown over a cell.</summary>
        public object ToolTip { get; set; }
    }
}
