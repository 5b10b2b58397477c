/*
 * Hosts a text box inside a control that Lua scripts can drive. Scripts bind callbacks by event
 * name through AddEvent, which subscribes to the control's own events. Those events are raised by
 * private handlers that forward the inner TextBox's events through protected On… methods. The
 * value returned by the completed callback decides whether a later Return key press is swallowed
 * in OnKeyDown. The Text and FontSize property changes are copied onto the inner TextBox whenever
 * it exists.
 */
using DevExpress.Xpf.Editors;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.ControlsV2.TextBox;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// Interaction logic for LuaTextField.xaml
    /// </summary>
    public partial class LuaTextField : UserInterfaceElement, ITextField, IUserInterfaceElement, ISelectAll
    {
        #region Dependency Properties

        /// <summary>
        /// Registered without metadata, so Text starts as null until something sets it.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(LuaTextField));

        #endregion

        #region Properties

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #endregion

        #region Methods

        public void SelectAll(bool select = true)
        {
            // The inner TextBox is null before InitializeComponent has run; in that case the call
            // does nothing.
            var textField = this.TextBox;
            if (textField != null)
                textField.SelectAll(select);
        }

        public override void AddEvent(string eventName, string luaFunctionName)
        {
            // Lowercasing makes the match case-insensitive, so "OnEnterPress" and "onenterpress"
            // bind the same event. Unknown names are ignored. Each call adds another handler, so
            // registering one name twice runs the Lua function twice.
            string convertedEventName = eventName.ToLower();
            if (convertedEventName == "onenterpress")
                this.EnterPress += (sender, args) => this.Engine.Call(luaFunctionName, new object[] { sender });
            else if (convertedEventName == "oncompleted")
                this.Completed += (sender, args) => Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // The Lua function gets this wrapper so it can set Handled; that value is
                    // copied back onto the routed args after the call returns.
                    EventArgsWrapper eventArgsWrapper = new EventArgsWrapper();
                    object[] result = this.Engine.Call(luaFunctionName, new object[] { sender, eventArgsWrapper });
                    this.HandleCallbackResult(result);
                    // This runs inside Dispatcher.Invoke, which is synchronous, so Handled is set
                    // before the raiser of Completed continues.
                    args.Handled = eventArgsWrapper.Handled;
                }));
            else if (convertedEventName == "onvaluechanged")
                this.EditValueChanged += (sender, args) => this.Engine.Call(luaFunctionName, new object[] { sender, args.NewValue, args.OldValue });
            else if (convertedEventName == "ongotfocus")
                this.TextFieldGotFocus += (sender, args) => this.Engine.Call(luaFunctionName, new object[] { sender });
            else if (convertedEventName == "onlostfocus")
                this.TextFieldLostFocus += (sender, args) => this.Engine.Call(luaFunctionName, new object[] { sender });
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The handler's CreateTextField builds the field with the engine whose script asked for
        /// it; the inner TextBox and its event wiring come from the XAML.
        /// </summary>
        public LuaTextField(Velrinex.Client.Common.Lua.ILuaEngine engine) : base(engine)
        {
            // Until this returns, TextBox is null, which is why every use of it below is
            // null-checked.
            InitializeComponent();
        }

        #endregion


        public event EditValueChangedEventHandler EditValueChanged;

        public event RoutedEventHandler Completed;

        public event RoutedEventHandler TextFieldGotFocus;

        public event RoutedEventHandler TextFieldLostFocus;

        public event RoutedEventHandler EnterPress;

        protected virtual void OnTextFieldLostFocus(RoutedEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the check and
            // the call cannot cause a null invocation.
            var textFieldLostFocus = TextFieldLostFocus;
            textFieldLostFocus?.Invoke(this, e);
        }

        protected virtual void OnTextFieldGotFocus(RoutedEventArgs e)
        {
            var textFieldGotFocus = TextFieldGotFocus;
            textFieldGotFocus?.Invoke(this, e);
        }

        protected virtual void OnCompleted(RoutedEventArgs e)
        {
            var completed = Completed;
            completed?.Invoke(this, e);
        }

        protected virtual void OnEditValueChanged(EditValueChangedEventArgs e)
        {
            var editValueChanged = EditValueChanged;
            editValueChanged?.Invoke(this, e);
        }

        protected virtual void OnEnterPress(RoutedEventArgs e)
        {
            var enterPress = EnterPress;
            enterPress?.Invoke(this, e);
        }

        /// <summary>
        /// This and the four private handlers after it only forward the inner box's events to the
        /// matching protected raisers, with this control as the sender.
        /// </summary>
        private void EnterKeyDown(object sender, RoutedEventArgs args)
        {
            this.OnEnterPress(args);
        }

        private void OnEditValueChanged(object sender, EditValueChangedEventArgs args)
        {
            this.OnEditValueChanged(args);
        }

        private void UpdateSource(object sender, RoutedEventArgs args)
        {
            this.OnCompleted(args);
        }

        private void TextBoxGotFocus(object sender, RoutedEventArgs args)
        {
            this.OnTextFieldGotFocus(args);
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs args)
        {
            // When focus leaves the field, the background is reset to an opaque light grey (240,
            // 240, 240) before listeners are told.
            this.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, (byte)240, (byte)240, (byte)240));
            this.OnTextFieldLostFocus(args);
        }

        public override void Focus()
        {
            // The focus call is queued at ContextIdle, so it runs after higher-priority dispatcher
            // work such as layout, and the caller blocks until it is done.
            this.Dispatcher.Invoke(DispatcherPriority.ContextIdle, (Action)(() => TextBox.Focus()));
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Keeps the inner box in step: a new Text becomes its EditValue, and a new FontSize
            // becomes its FontSize. Both are skipped while TextBox is still null.
            if (propertyName == "Text")
            {
                if (TextBox != null)
                    TextBox.EditValue = this.Text;
            }
            else if (propertyName == "FontSize")
            {
                if (this.TextBox != null)
                    this.TextBox.FontSize = this.FontSize;
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// This value is written only by the completed callback's result and read only by
        /// OnKeyDown, so a suppression stays in force until the next completed callback replaces
        /// it.
        /// </summary>
        bool suppressEnterKey;

        /// <summary>
        /// What the field does with the values its completed callback returns: a callback that
        /// returns true keeps the Return key in the field (OnKeyDown marks it handled); any other
        /// result, or none, lets it pass again.
        /// </summary>
        private void HandleCallbackResult(object[] result)
        {
            suppressEnterKey = result != null && result.Length > 0 && result[0] is bool suppress && suppress;
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // When suppression is off, no key is touched. When it is on, only Return is marked
            // handled, and every other key returns unchanged.
            if (suppressEnterKey)
            {
                if (e.Key != System.Windows.Input.Key.Return)
                    return;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Explicit implementations for scripts: both map straight onto the control's inherited
        /// FontSize and Tag.
        /// </summary>
        double ITextField.FontSize
        {
            get { return this.FontSize; }
            set
            {
                this.FontSize = value;
            }
        }

        object IUserInterfaceElement.Tag
        {
            get{  return Tag;  }
            set{  Tag = value;  }
        }
    }
}
