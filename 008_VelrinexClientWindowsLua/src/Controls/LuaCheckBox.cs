/*
 * A WPF user control that Lua scripts use as a check box. Text, Value and FontSize are dependency
 * properties, and their change callbacks all lead to OnPropertyChanged. That method copies Text
 * and Value into the inner CheckBox from the XAML, then passes the notification to the base class.
 * Scripts attach handlers through AddEvent, which links "on:toggled" to a named Lua function that
 * the engine calls.
 */
using Velrinex.Client.Common.Lua.UserInterface;
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// Interaction logic for LuaCheckBox.xaml
    /// </summary>
    public partial class LuaCheckBox : UserInterfaceElement, ICheckBox, IUserInterfaceElement
    {
        /// <summary>
        /// The handler's CreateCheckBox builds the control with the engine whose script asked for
        /// it; the inner CheckBox comes from the XAML.
        /// </summary>
        public LuaCheckBox(Velrinex.Client.Common.Lua.ILuaEngine engine) : base(engine)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Changing Text replaces the inner CheckBox's content with a new TextBlock holding the
        /// string.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(LuaCheckBox), new PropertyMetadata(new PropertyChangedCallback((d, e) =>
        {
            LuaCheckBox laucheckbox = d as LuaCheckBox;
            // The as-cast yields null exactly when this check fails, so returning here keeps the
            // next call from dereferencing null.
            if (d is not LuaCheckBox)
            {
                return;
            }
            laucheckbox.OnPropertyChanged(nameof(Text));
        })));
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        /// <summary>
        /// Value flows one way only: setting it sets the inner IsChecked.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(bool), typeof(LuaCheckBox), new PropertyMetadata(new PropertyChangedCallback((d, e) =>
        {
            LuaCheckBox laucheckbox = d as LuaCheckBox;
            if (d is not LuaCheckBox)
            {
                return;
            }
            laucheckbox.OnPropertyChanged(nameof(Value));
        })));
        public bool Value
        {
            get => (bool)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
        /// <summary>
        /// OnPropertyChanged has no case for FontSize, so this change only reaches the base
        /// notification.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(nameof(FontSize), typeof(double), typeof(LuaCheckBox), new PropertyMetadata(new PropertyChangedCallback((d, e) =>
        {
            LuaCheckBox laucheckbox = d as LuaCheckBox;
            if (d is not LuaCheckBox)
            {
                return;
            }
            laucheckbox.OnPropertyChanged(nameof(FontSize));
        })));
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }
        public event RoutedEventHandler Toggled;
        /// <summary>
        /// With no handler attached, nothing is raised.
        /// </summary>
        protected virtual void OnToggled(RoutedEventArgs e)
        {
            if (Toggled != null)
            {
                Toggled(this, e);
            }
        }
        private void CheckBox_Toggled()
        {
            OnToggled(new RoutedEventArgs());
        }
        public override void AddEvent(string eventName, string luaFunctionName)
        {
            // Lowercasing makes the match case-insensitive, so "On:Toggled" also matches; any
            // other name is silently ignored.
            string convertedEventName = eventName.ToLower();
            switch (convertedEventName)
            {
                case "on:toggled":
                    {
                        // Each call adds another handler, so registering twice runs the Lua
                        // function twice per toggle; the function receives the sender as its only
                        // argument.
                        Toggled += (sender, args) => Engine.Call(luaFunctionName, new object[] { sender });
                        break;
                    }
                default:
                    return;
            }
        }
        public override void Focus()
        {
            // Invoke blocks until the focus request runs at ContextIdle, after higher-priority
            // dispatcher work such as layout and rendering.
            Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() => CheckBox.Focus()));
        }
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            switch (propertyName)
            {
                case "Text":
                    // The null checks skip changes that arrive before the XAML has assigned
                    // CheckBox.
                    if (CheckBox != null)
                        CheckBox.Content = new TextBlock { Text = Text };
                    break;
                case "Value":
                    if (CheckBox != null)
                        CheckBox.IsChecked = Value;
                    break;
            }
            // Runs for every property name, after the inner control is updated.
            base.OnPropertyChanged(propertyName);
        }
        /// <summary>
        /// The interface's Tag is stored in the element's own Tag.
        /// </summary>
        object IUserInterfaceElement.Tag
        {
            get => Tag;
            set => Tag = value;
        }
    }
}
