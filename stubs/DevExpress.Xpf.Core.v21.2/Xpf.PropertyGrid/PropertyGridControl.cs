// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the property grid. A plain
// stand-in: it keeps the object whose properties it shows, the source of its property definitions and
// the selector of the value editors the callers set, and shows nothing.
using System.Windows.Controls;

namespace DevExpress.Xpf.PropertyGrid
{
    public class PropertyGridControl : Control
    {
        public object SelectedObject { get; set; }

        public object PropertyDefinitionsSource { get; set; }

        public DataTemplateSelector PropertyValueEditorTemplateSelector { get; set; }
    }
}
