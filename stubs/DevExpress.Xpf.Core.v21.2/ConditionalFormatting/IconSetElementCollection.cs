// Stand-in for the WPF control suite's list of icon-set elements (see
// DevExpress.Xpf.Core.v21.2.csproj).
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public class IconSetElementCollection : Collection<IconSetElement>
    {
    }
}
