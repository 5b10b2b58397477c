// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a rule of a grid view
// that formats the cells (or rows) where its expression holds. The stand-in keeps the rule; it
// draws no grid.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public abstract class FormatConditionBase : DependencyObject
    {
        public string FieldName { get; set; }

        public string Expression { get; set; }

        public bool ApplyToRow { get; set; }
    }
}
