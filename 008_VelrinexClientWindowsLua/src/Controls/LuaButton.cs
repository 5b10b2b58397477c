/*
 * Wraps an inner WPF Button as a Lua-scriptable user interface element, exposing content, font
 * size, cancel/default flags and a Click event through dependency properties. The constructor sets
 * default colors and size, then builds the XAML tree and makes this control the data context of
 * its root grid. Background and foreground changes are copied onto the inner Button, and Lua
 * scripts attach handlers by event name through AddEvent. Focus requests are deferred to the
 * dispatcher, and focus changes switch the foreground and the border thickness.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.ControlsV2.Annotations;

namespace Velrinex.Client.Windows.Lua.Controls
{
    public partial class LuaButton : UserInterfaceElement, IButton
    {
        #region Felder

        /// <summary>
        /// RGB defaults used by the constructor and by the focus handler below.
        /// </summary>
        private LuaColor _lua_ButtonColor = new(211, 211, 211);
        private LuaColor _lua_ButtonForeground = new(0, 0, 0);
        /// <summary>
        /// Despite its name, this gray is used as the foreground whenever the control is not
        /// focused.
        /// </summary>
        private LuaColor _lua_ButtonHoverColor = new(141, 141, 141);

        #endregion

        #region Dependency Properties

        private static readonly Type _myType = typeof(LuaButton);

        #region ContentProperty

        /// <summary>
        /// Registered without metadata, so the default is null; Text reads and writes this same
        /// value.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            nameof(Content), typeof(object), typeof(LuaButton));

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        #endregion

        #region IsCancenProperty

        /// <summary>
        /// With no metadata, IsCancel and IsDefault start as false.
        /// </summary>
        public static readonly DependencyProperty IsCancelProperty = DependencyProperty.Register(
            nameof(IsCancel), typeof(bool), typeof(LuaButton));

        public bool IsCancel
        {
            get { return (bool) GetValue(IsCancelProperty); }
            set { SetValue(IsCancelProperty, value); }
        }

        #endregion

        #region IsDefaultProperty

        public static readonly DependencyProperty IsDefaultProperty = DependencyProperty.Register(
            nameof(IsDefault), typeof(bool), typeof(LuaButton));

        public bool IsDefault
        {
            get { return (bool) GetValue(IsDefaultProperty); }
            set { SetValue(IsDefaultProperty, value); }
        }

        #endregion

        #region TextProperty

        public string Text
        {
            // Non-string content goes through its string form, e.g. a Content of 42 reads back as
            // "42".
            get => Convert.ToString(Content);
            set => Content = value;
        }

        #endregion

        #region FontSizeProperty

        /// <summary>
        /// With no metadata, the default FontSize is 0.0, not the usual WPF font size.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(
            nameof(FontSize), typeof(double), typeof(LuaButton));

        public double FontSize
        {
            get { return (double) GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        #endregion

        #endregion

        #region IUserInterfaceElement

        /// <summary>
        /// Forwards the interface's Tag to the FrameworkElement Tag, so both names share one value.
        /// </summary>
        object IUserInterfaceElement.Tag
        {
            get => Tag;
            set => Tag = value;
        }

        #endregion

        #region Events

        public event RoutedEventHandler Click;

        protected virtual void OnClick(RoutedEventArgs e)
        {
            // Copying to a local keeps an unsubscribe between the null check and the call from
            // leaving a null delegate.
            var handler = Click;
            handler?.Invoke(this, e);
        }

        #endregion

        #region Eventhandler

        /// <summary>
        /// Routes a click from its source into the protected raise method, which passes this
        /// control as the sender.
        /// </summary>
        private void OnClick(object sender, RoutedEventArgs e)
        {
            OnClick(e);
        }

        public override void AddEvent(string eventName, string luaFunctionName)
        {
            // Only "Click", in any letter case, is handled; other names are ignored. Each call
            // adds one more subscriber, so registering a function twice runs it twice per click.
            if (string.Equals(eventName, "Click", StringComparison.OrdinalIgnoreCase))
            {
                Click += delegate(object sender, RoutedEventArgs args) { Engine.Call(luaFunctionName, sender); };
            }
        }

        #endregion

        #region Methoden

        public override void Focus()
        {
            // ContextIdle lets higher-priority queued work, such as layout, finish before the
            // inner Button takes focus.
            Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() => { Button.Focus(); }));
        }

        [NotifyPropertyChangedInvocator]
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName == "Background")
            {
                // Button is null until InitializeComponent runs, and the constructor sets both
                // colors before that, hence the null checks.
                if (Button != null)
                {
                    Button.Background = Background;
                }
            }
            else if (propertyName == "Foreground")
            {
                if (Button != null)
                {
                    Button.Foreground = Foreground;
                }
            }

            // The base still gets every property name, including the two mirrored here.
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region Konstruktor

        public LuaButton(ILuaEngine engine) : base(engine as LuaEngine)
        {
            Background = LuaColor.ToColor(_lua_ButtonColor);
            Foreground = LuaColor.ToColor(_lua_ButtonForeground);
            // Height is checked after InitializeComponent, so a height set in XAML is kept and
            // only an unset (NaN) one becomes 40.
            Width = 14;
            InitializeComponent();
            if (double.IsNaN(Height))
            {
                Height = 40;
            }

            // Makes bindings in the XAML resolve against this control's properties such as Content
            // and FontSize.
            GridRoot.DataContext = this;
        }

        // Wenn der Fokus verloren geht wird die Borderthickness auf 0 gesetzt
        private void Button_OnIsKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            Button.BorderThickness = new Thickness(0);
        }

        // Wenn der Fokus da ist, dann die Borderthickness auf 1 setzen
        private void Button_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Button.BorderThickness = new Thickness(1);
        }

        #endregion

        #region Button override

        private void OnButton_IsFocusChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focused shows black text; unfocused shows the 141 gray.
            Foreground = LuaColor.ToColor(IsFocused ? _lua_ButtonForeground : _lua_ButtonHoverColor);
        }

        #endregion
    }
}
