// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the colours a format
// rule gives a cell.
using System.Windows.Media;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public class Format
    {
        public Brush Foreground { get; set; }

        public Brush Background { get; set; }
    }
}
