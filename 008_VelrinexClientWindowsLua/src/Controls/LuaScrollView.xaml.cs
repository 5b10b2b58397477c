/*
 * Hosts a scrolling area for interfaces built by Lua scripts. The constructor hands the script's
 * engine to the base element and builds the XAML. Background and Content are then copied onto the
 * named ScrollViewer whenever a change is reported under their name through OnPropertyChanged.
 */
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using System.Windows;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Lua.Controls;

/// <summary>
/// Interaktionslogik für LuaScrollView.xaml
/// </summary>
public partial class LuaScrollView : UserInterfaceElement, IScrollView
{
    /// <summary>
    /// The handler's CreateScrollView builds the control with the engine whose script asked for it;
    /// the named elements come from the XAML.
    /// </summary>
    public LuaScrollView(Velrinex.Client.Common.Lua.ILuaEngine engine) : base(engine)
    {
        InitializeComponent();
    }

    #region Background (DependencyProperty)
    public new Brush Background
    {
        get => (Brush)GetValue(BackgroundProperty);
        set => SetValue(BackgroundProperty, value);
    }
    #endregion Background (DependencyProperty)

    #region Content (DependencyProperty)
    /// <summary>
    /// Registered with a null default, so Content holds no element until a script assigns one.
    /// </summary>
    public static readonly DependencyProperty ContentProperty =
          DependencyProperty.Register(nameof(Content), typeof(IUserInterfaceElement), typeof(LuaScrollView),
          new PropertyMetadata(null));

    public IUserInterfaceElement Content
    {
        get => (IUserInterfaceElement)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }
    #endregion Content (DependencyProperty)

    #region OnPropertyChanged
    protected override void OnPropertyChanged(string propertyName = null)
    {
        // ScrollViewer is null until InitializeComponent has built the XAML, so changes reported
        // before then are not forwarded.
        if ((propertyName == nameof(Background)) && (ScrollViewer != null))
            ScrollViewer.Background = Background;

        if ((propertyName == nameof(Content)) && (ScrollViewer != null))
            ScrollViewer.Content = Content;

        // The base call runs after any forwarding, for every property name.
        base.OnPropertyChanged(propertyName);
    }
    #endregion OnPropertyChanged
}
