/*
 * Wraps an inner multi-line text box (MultiLineBox) inside a border (MultiLineBorder) as a
 * Lua-facing user interface element. Any change to the Text dependency property is turned into a
 * TextChanged event by a static callback. The inner box's focus handlers restyle the cursor and
 * border and raise Focused or Unfocused. AddEvent maps Lua event names onto control events, so
 * each firing calls a named Lua function through Engine.Call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using DevExpress.Xpf.Editors;

using Velrinex.Client.Common.Lua.UserInterface;

namespace Velrinex.Client.Windows.Lua.Controls;

/// <summary>
/// Interaktionslogik für LuaMultiLine.xaml
/// </summary>
public partial class LuaMultiLine : UserInterfaceElement, IMultiLine
{
    #region Statics

    /// <summary>
    /// The callback runs for every change to Text, whether it comes from a binding or from code,
    /// and passes the old and new values on as EditValueChangedEventArgs.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(LuaMultiLine), new PropertyMetadata(new PropertyChangedCallback((d, e) =>
    {
        if (d is not LuaMultiLine obj)
            return;

        obj.MultiLineBox_TextChanged(e);
    })));

    public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(nameof(FontSize), typeof(double), typeof(LuaMultiLine));

    public static readonly DependencyProperty BackgroundProperty;

    #endregion

    #region Properties

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    public string? Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// The explicit interface member forwards to the element's own Tag, so Lua and WPF share one
    /// value.
    /// </summary>
    object IUserInterfaceElement.Tag
    {
        get => Tag;
        set => Tag = value;
    }

    #endregion

    #region Events

    public event EditValueChangedEventHandler? TextChanged;
    public event RoutedEventHandler? Focused;
    public event RoutedEventHandler? Unfocused;

    public event RoutedEventHandler? Completed;

    #endregion

    #region CTOR

    public LuaMultiLine(Velrinex.Client.Common.Lua.ILuaEngine engine) : base(engine)
    {
        InitializeComponent();
    }

    #endregion

    #region Private methods

    private void MultiLineBox_TextChanged(DependencyPropertyChangedEventArgs e)
    {
        OnTextChanged(new EditValueChangedEventArgs(e.OldValue, e.NewValue));
    }

    private void MultiLineBox_LostFocus(object sender, RoutedEventArgs e)
    {
        MultiLineBox.Cursor = Cursors.Arrow;
        MultiLineBorder.BorderBrush = SystemColors.ActiveBorderBrush;
        OnUnfocused(e);
    }

    private void MultiLineBox_GotFocus(object sender, RoutedEventArgs e)
    {
        // The focus request is queued rather than run inline, so it takes effect after this
        // handler returns; the cursor and border changes happen at once.
        Dispatcher.BeginInvoke((Action) (() => MultiLineBox.Focus()));
        MultiLineBox.Cursor = Cursors.IBeam;
        MultiLineBorder.BorderBrush = SystemColors.HighlightBrush;
        OnFocused(e);
    }

    private void MultiLineBox_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
    {
        OnCompleted(e);
    }

    #endregion

    #region Lua Events

    /// <summary>
    /// The names are compared ordinally and are case-sensitive, and unknown names are ignored. Each
    /// call adds another handler, so registering the same name twice calls the Lua function twice
    /// per event.
    /// </summary>
    public override void AddEvent(string eventName, string luaFunctionName)
    {
        if (string.Equals(eventName, "OnFocus"))
        {
            // OnFocus hooks the control's own GotFocus routed event, not the Focused event
            // declared above.
            GotFocus += (sender, args) =>
            {
                Engine.Call(luaFunctionName, sender);
            };
        }
        else if (string.Equals(eventName, "OnValueChanged"))
        {
            TextChanged += (sender, args) =>
            {
                // For value changes, Lua receives the sender followed by the old text and the new
                // text.
                Engine.Call(luaFunctionName, sender, args.OldValue, args.NewValue);
            };
        }
        else if (string.Equals(eventName, "OnBlur"))
        {
            LostFocus += (sender, args) =>
            {
                Engine.Call(luaFunctionName, sender);
            };
        }
        else if (string.Equals(eventName, "OnComplete"))
        {
            Completed += (sender, args) =>
            {
                Engine.Call(luaFunctionName, sender);
            };
        }
    }

    #endregion

    #region IMultiLine

    public override void Focus()
    {
        // Invoke blocks the caller until the dispatcher reaches ContextIdle priority and has run
        // the focus call.
        Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() => MultiLineBox.Focus()));
    }

    #endregion

    #region Events

    protected virtual void OnCompleted(RoutedEventArgs e)
    {
        Completed?.Invoke(this, e);
    }

    protected virtual void OnUnfocused(RoutedEventArgs e)
    {
        Unfocused?.Invoke(this, e);
    }

    protected virtual void OnFocused(RoutedEventArgs e)
    {
        Focused?.Invoke(this, e);
    }

    protected virtual void OnTextChanged(EditValueChangedEventArgs e)
    {
        TextChanged?.Invoke(this, e);
    }

    #endregion

    public void SelectAll(bool select = true)
    {
        // If the inner box does not exist yet, the call does nothing.
        if (MultiLineBox is null)
            return;

        MultiLineBox.SelectAll(select);
    }

    /// <summary>
    /// Foreground and Background are copied to the inner box only when a change is reported here
    /// under those exact names.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        if(string.Equals(propertyName, nameof(Foreground)))
            if (MultiLineBox is not null)
                MultiLineBox.Foreground = Foreground;

        if(string.Equals(propertyName, nameof(Background)))
            if (MultiLineBox is not null)
                MultiLineBox.Background = Background;

        // The base notification runs for every property, after any copying above.
        base.OnPropertyChanged(propertyName);
    }
}
