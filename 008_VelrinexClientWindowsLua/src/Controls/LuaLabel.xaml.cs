/*
 * Exposes a XAML-defined label to Lua scripts: text goes straight to the inner TextBlock, while
 * two alignment properties hold Lua enum values that OnPropertyChanged converts and applies to the
 * inner elements.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.Lua.Controls.Extensions;

namespace Velrinex.Client.Windows.Lua.Controls;

public partial class LuaLabel : UserInterfaceElement, ILabel {
    /// <summary>
    /// The handler's CreateLabel builds the control with the engine whose script asked for it;
    /// the named elements come from the XAML.
    /// </summary>
    public LuaLabel(Velrinex.Client.Common.Lua.ILuaEngine engine) : base(engine)
    {
        InitializeComponent();
    }

    /// <summary>
    /// Registered with only name, type and owner, so no default value or change callback is
    /// attached; the stored values are Lua enums, not WPF ones.
    /// </summary>
    public static readonly DependencyProperty VerticalAlignmentProperty;
    public static readonly DependencyProperty HorizontalAlignmentProperty;

    public LuaVerticalAlignment VerticalAlignment {
        get => (LuaVerticalAlignment)GetValue(VerticalAlignmentProperty);
        set => SetValue(VerticalAlignmentProperty, value);
    }

    public LuaHorizontalAlignment HorizontalAlignment {
        get => (LuaHorizontalAlignment)GetValue(HorizontalAlignmentProperty);
        set => SetValue(HorizontalAlignmentProperty, value);
    }

    static LuaLabel() {
        VerticalAlignmentProperty = DependencyProperty.Register(nameof(VerticalAlignment),
            typeof(LuaVerticalAlignment),
            typeof(LuaLabel));
        HorizontalAlignmentProperty = DependencyProperty.Register(nameof(HorizontalAlignment),
            typeof(LuaHorizontalAlignment),
            typeof(LuaLabel));
    }

    public string Text {
        // Plain forwarding to the TextBlock, so setting Text does not pass through
        // OnPropertyChanged here.
        get => TextBlock.Text;
        set => TextBlock.Text = value;
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null) {
        switch (propertyName) {
            // @formatter:off
            case nameof(VerticalAlignment):
                // The null check skips mapping while the XAML-named elements are unset, such as
                // before InitializeComponent. Vertical alignment positions the whole grid, whereas
                // horizontal alignment positions only the text.
                if (TextBlock != null) GridRoot.VerticalAlignment = VerticalAlignment.ToVerticalAlignment();
                break;
            case nameof(HorizontalAlignment):
                if (TextBlock != null) TextBlock.HorizontalAlignment = HorizontalAlignment.ToHorizontalAlignment();
                break;
            // @formatter:on
        }

        base.OnPropertyChanged(propertyName);
    }

    /// <summary>
    /// Explicit implementation routes interface calls to the inherited WPF FontSize.
    /// </summary>
    double ILabel.FontSize {
        get => FontSize;
        set => FontSize = value;
    }

    object? IUserInterfaceElement.Tag {
        get => Tag;
        set => Tag = value;
    }
}
