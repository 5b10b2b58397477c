// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the colours, font,
// text decorations and icon a format rule gives a cell.
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public class Format
    {
        public Brush Foreground { get; set; }

        public Brush Background { get; set; }

        public FontFamily FontFamily { get; set; }

        public double FontSize { get; set; }

        public FontWeight FontWeight { get; set; }

        public FontStyle FontStyle { get; set; }

        public FontStretch FontStretch { get; set; }

        public TextDecorationCollection TextDecorations { get; set; }

        public ImageSource Icon { get; set; }

        public VerticalAlignment IconVerticalAlignment { get; set; }
    }
}
