// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): an item of a menu or
// tool bar. It keeps its content; it draws nothing.
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement, IBarManagerControllerAction
    {
        /// <summary>Size of the item's glyph.</summary>
        public GlyphSize GlyphSize { get; set; }

        /// <summary>Raised when the item is clicked (PerformClick).</summary>
        public event ItemClickEventHandler ItemClick;

        /// <summary>Raises ItemClick and runs the item's command.</summary>
        public void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }

        public object Content { get; set; }

        /// <summary>Whether the item is shown in its menus and bars.</summary>
        public bool IsVisible { get; set; } = true;

        public object Hint { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public BarItemDisplayMode BarItemDisplayMode { get; set; }

        public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register(
            nameof(Glyph), typeof(ImageSource), typeof(BarItem), new PropertyMetadata(null));

        public static readonly DependencyProperty LargeGlyphProperty = DependencyProperty.Register(
            nameof(LargeGlyph), typeof(ImageSource), typeof(BarItem), new PropertyMetadata(null));

        /// <summary>The item's small picture.</summary>
        public ImageSource Glyph
        {
            get { return (ImageSource)GetValue(GlyphProperty); }
            set { SetValue(GlyphProperty, value); }
        }

        /// <summary>The item's large picture (ribbon).</summary>
        public ImageSource LargeGlyph
        {
            get { return (ImageSource)GetValue(LargeGlyphProperty); }
            set { SetValue(LargeGlyphProperty, value); }
        }

        /// <summary>Whether the content turns with a bar placed on the left/right or at the right.</summary>
        public bool RotateContentOnVerticalPlacement { get; set; }

        public bool RotateContentOnRightPlacement { get; set; }
    }
}
