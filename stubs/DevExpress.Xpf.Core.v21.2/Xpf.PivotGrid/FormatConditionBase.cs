// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): a rule of the
// pivot grid that formats the cells where its expression holds. The stand-in keeps the rule; it draws
// no cells.
using System.Windows;

namespace DevExpress.Xpf.PivotGrid
{
    public abstract class FormatConditionBase : DependencyObject
    {
        public string FieldName { get; set; }

        public string Expression { get; set; }
    }
}
