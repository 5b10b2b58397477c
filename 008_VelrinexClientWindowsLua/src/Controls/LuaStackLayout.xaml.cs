/*
 * Hosts a list of Lua-created interface elements in a stack whose orientation and alignment Lua
 * code can set. Lua callers mutate the list through Add, Remove and Clear, which post the change
 * to the interface thread. The markup's root grid binds against this control, so the bound item
 * collection updates the view. Lua alignment values are kept in their own dependency properties,
 * whose change callbacks translate them into the framework's alignment. The four single-side
 * padding properties each rebuild the whole padding value.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Velrinex.Client.Common.App;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Common.Utility;
using UserControl = System.Windows.Controls.UserControl;

namespace Velrinex.Client.Windows.Lua.Controls;

public partial class LuaStackLayout : UserInterfaceElement, IStackLayout
{
    /// <summary>
    /// Registered with its default value, so the change callback runs only once a different value
    /// is set; the constructor sets the starting framework alignment itself for that reason.
    /// </summary>
    private static readonly DependencyProperty LuaHorizontalAlignmentProperty = DependencyProperty.Register(nameof(LuaHorizontalAlignment), typeof(LuaHorizontalAlignment), typeof(LuaStackLayout), new PropertyMetadata(default(LuaHorizontalAlignment), OnHorizontalAlignment));

    private static readonly DependencyProperty LuaVerticalAlignmentProperty = DependencyProperty.Register(nameof(LuaVerticalAlignment), typeof(LuaVerticalAlignment), typeof(LuaStackLayout), new PropertyMetadata(default(LuaVerticalAlignment), OnVerticalAlignment));

    public new LuaHorizontalAlignment LuaHorizontalAlignment
    {
        get { return (LuaHorizontalAlignment)GetValue(LuaHorizontalAlignmentProperty); }
        set { SetValue(LuaHorizontalAlignmentProperty, value); }
    }

    public new LuaVerticalAlignment LuaVerticalAlignment
    {
        get { return (LuaVerticalAlignment)GetValue(LuaVerticalAlignmentProperty); }
        set { SetValue(LuaVerticalAlignmentProperty, value); }
    }

    /// <summary>
    /// Forwards to the framework alignment; the alignment callbacks write through this to apply a
    /// translated Lua value.
    /// </summary>
    private new HorizontalAlignment HorizontalAlignment
    {
        get { return base.HorizontalAlignment; }
        set { base.HorizontalAlignment = value; }
    }

    private new VerticalAlignment VerticalAlignment
    {
        get { return base.VerticalAlignment; }
        set { base.VerticalAlignment = value; }
    }

    /// <summary>
    /// Returns a snapshot array, so a caller iterating it is unaffected by later Add, Remove or
    /// Clear calls.
    /// </summary>
    public IUserInterfaceElement[] Items => ItemsInner.ToArray();

    private ObservableCollection<IUserInterfaceElement> ItemsInner
    {
        get { return (ObservableCollection<IUserInterfaceElement>)GetValue(ItemsInnerProperty); }
        set { SetValue(ItemsInnerProperty, value); }
    }

    public static readonly DependencyProperty ItemsInnerProperty = DependencyProperty.Register(nameof(ItemsInner), typeof(ObservableCollection<IUserInterfaceElement>), typeof(LuaStackLayout), new PropertyMetadata(default(ObservableCollection<IUserInterfaceElement>)));

    public static readonly DependencyProperty StackOrientationProperty = DependencyProperty.Register(nameof(StackOrientation), typeof(LuaStackOrientation), typeof(LuaStackLayout), new PropertyMetadata(default(LuaStackOrientation)));

    public LuaStackLayout(ILuaEngine engine)
        : base(engine)
    {
        // The collection and orientation are set before InitializeComponent so the markup's
        // bindings find a non-null collection when they are created.
        ItemsInner = new ObservableCollection<IUserInterfaceElement>();

        StackOrientation = LuaStackOrientation.Vertical;

        InitializeComponent();

        // Set after InitializeComponent, so these values replace any alignment the markup assigns.
        HorizontalAlignment = HorizontalAlignment.Left;

        VerticalAlignment = VerticalAlignment.Top;

        // Markup bindings under the grid resolve against this control's properties, including the
        // item collection.
        GridRoot.DataContext = this;
    }

    public void Add(IUserInterfaceElement uiElement)
    {
        // ObservableCollection raises its change notification on the calling thread, and the view
        // bound to it must be updated on the interface thread, so the change is posted there.
        UIThread.Invoke(() => ItemsInner.Add(uiElement), false);
    }

    public double PaddingBottom
    {
        get { return Padding.Bottom; }
        set
        {
            // Thickness is a struct, so one side cannot be changed in place; the whole value is
            // rebuilt. With padding (1, 2, 3, 4), setting PaddingBottom to 10 gives (1, 2, 3, 10).
            var oldPadding = Padding;
            Padding = new Thickness(oldPadding.Left, oldPadding.Top, oldPadding.Right, value);
        }
    }

    public double PaddingLeft
    {
        get { return Padding.Left; }
        set
        {
            var oldPadding = Padding;
            Padding = new Thickness(value, oldPadding.Top, oldPadding.Right, oldPadding.Bottom);
        }
    }

    public double PaddingRight
    {
        get { return Padding.Right; }
        set
        {
            var oldPadding = Padding;
            Padding = new Thickness(oldPadding.Left, oldPadding.Top, value, oldPadding.Bottom);
        }
    }

    public double PaddingTop
    {
        get { return Padding.Top; }
        set
        {
            var oldPadding = Padding;
            Padding = new Thickness(oldPadding.Left, value, oldPadding.Right, oldPadding.Bottom);
        }
    }

    /// <summary>
    /// Like Add, this is marshalled onto the interface thread. An element
    /// not in the list is ignored.
    /// </summary>
    public void Remove(IUserInterfaceElement uiElement)
    {
        UIThread.Invoke(() => ItemsInner.Remove(uiElement), false);
    }

    public LuaStackOrientation StackOrientation
    {
        get { return (LuaStackOrientation)GetValue(StackOrientationProperty); }
        set { SetValue(StackOrientationProperty, value); }
    }

    /// <summary>
    /// Clear is also marshalled onto the interface thread.
    /// </summary>
    public void Clear()
    {
        UIThread.Invoke(() => ItemsInner.Clear(), false);
    }

    /// <summary>
    /// The interface's Tag reads and writes the framework element's own Tag.
    /// </summary>
    object IUserInterfaceElement.Tag
    {
        get { return Tag; }
        set { Tag = value; }
    }

    #region DependencyProperties

    /// <summary>
    /// Translates a Lua vertical alignment into the framework alignment on the changed control;
    /// other senders and value types are ignored.
    /// </summary>
    private static void OnVerticalAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not LuaStackLayout uiel) { return; }

        if (e.NewValue is not LuaVerticalAlignment luaVerticalAlignment) return;

        switch (luaVerticalAlignment)
        {
            case LuaVerticalAlignment.Top :
            {
                uiel.VerticalAlignment = VerticalAlignment.Top;
                break;
            }
            case LuaVerticalAlignment.Center :
            {
                uiel.VerticalAlignment = VerticalAlignment.Center;
                break;
            }
            case LuaVerticalAlignment.Bottom :
            {
                uiel.VerticalAlignment = VerticalAlignment.Bottom;
                break;
            }
            default :
            {
                // Reached by a value outside the three named members, such as a number cast to the
                // enum type.
                throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Horizontal counterpart of the vertical callback: Left, Center and Right map to the framework
    /// values of the same name, and any other value throws.
    /// </summary>
    private static void OnHorizontalAlignment(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not LuaStackLayout uiel) { return; }

        if (e.NewValue is not LuaHorizontalAlignment luaHorizontalAlignment) return;

        switch (luaHorizontalAlignment)
        {
            case LuaHorizontalAlignment.Left :
            {
                uiel.HorizontalAlignment = HorizontalAlignment.Left;
                break;
            }
            case LuaHorizontalAlignment.Center :
            {
                uiel.HorizontalAlignment = HorizontalAlignment.Center;
                break;
            }
            case LuaHorizontalAlignment.Right :
            {
                uiel.HorizontalAlignment = HorizontalAlignment.Right;
                break;
            }
            default :
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }

    #endregion
}
