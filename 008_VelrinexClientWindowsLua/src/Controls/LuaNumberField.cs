using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.ControlsV2.TextBox;
using Velrinex.Client.Windows.ControlsV2.TextBox.Enumerables;
using Velrinex.Client.Windows.Lua.Controls.Extensions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// Interaktionslogik für LuaNumberField.xaml
    /// </summary>
    public partial class LuaNumberField : UserInterfaceElement, INumberField, IUserInterfaceElement, ISelectAll
    {
        #region Events

        /// <summary>
        /// Occures when enter key pressed
        /// </summary>
        public event RoutedEventHandler EnterPress;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Initialises a instance of <see cref="LuaNumberField"/>
        /// </summary>
        public LuaNumberField(ILuaEngine engine) : base(engine)
        {
            //set height, must be, default behaviour is NaN which leads to 0 height !
            Height = 14;
            Width = 200;

            // Opaque light grey, with all three channels at 240.
            Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 240, 240, 240));

            InitializeComponent();

            // The XAML bindings on tbEditor resolve against this control's dependency properties.
            // This must follow InitializeComponent, because GridRoot does not exist before it.
            GridRoot.DataContext = this;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the decimal places
        /// </summary>
        public int DecimalPlaces
        {
            get { return (int)GetValue(DecimalPlacesProperty); }
            set { SetValue(DecimalPlacesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the number
        /// </summary>
        public LuaNumberType LuaNumberType
        {
            // There is no separate storage here: this maps to and from the NumberType dependency
            // property, so both views always agree.
            get { return NumberType.ToLuaNumberType(); }
            set { NumberType = value.ToNumberType(); }
        }

        /// <summary>
        /// Gets or sets the Max Length
        /// </summary>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// Gets or sets if Thousands Separator enabled
        /// </summary>
        public bool ThousandSeparatorEnabled
        {
            get { return (bool)GetValue(ThousandSeparatorEnabledProperty); }
            set { SetValue(ThousandSeparatorEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set
            {
                // Returns early when the same object is assigned again, so no Value setter or
                // property-changed notification fires for it.
                if (Value == value)
                    return;

                object val;
                if (LuaNumberType == LuaNumberType.FixedPoint)
                    val = Convert.ToDouble(value);
                else
                    val = value;

                SetValue(ValueProperty, val);

                OnPropertyChanged(nameof(Value));
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds an event
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="luaFunctionName"></param>
        public override void AddEvent(string eventName, string luaFunctionName)
        {
            // Event names match case-insensitively, so "EnterPress" and "enterpress" are the same.
            // Unknown names are silently ignored, and a null name throws. Each call adds another
            // handler, so registering the same name twice runs the script twice.
            switch (eventName.ToLower())
            {
                case "enterpress":
                    // sender is this control rather than the inner NumberBox, because
                    // TbEditor_EnterPress re-raises the event with this as the sender.
                    EnterPress += (sender, args) => Engine.Call(luaFunctionName, sender);
                    break;

                case "fieldexit":
                    Completed += (sender, args) =>
                    {
                        // The script runs on the UI dispatcher before the Completed handler
                        // returns, so the handler waits while the script runs;
                        // Handled is copied from the wrapper once the script finishes.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var wrapper = new EventArgsWrapper();
                            Engine.Call(luaFunctionName, sender, wrapper);
                            args.Handled = wrapper.Handled;
                        }));
                    };
                    break;

                case "fieldchanged":
                    // The script receives the old and new edit values in that order, after the
                    // sender.
                    EditValueChanged += (sender, args) => Engine.Call(luaFunctionName, sender, args.OldValue, args.NewValue);
                    break;

                case "gotfocus":
                    TextFieldGotFocus += (sender, args) => Engine.Call(luaFunctionName, sender);
                    break;

                case "lostfocus":
                    TextFieldLostFocus += (sender, args) => Engine.Call(luaFunctionName, sender);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Is Called when test field focus lost
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTextFieldLostFocus(RoutedEventArgs e)
        {
            TextFieldLostFocus?.Invoke(this, e);
        }

        /// <summary>
        /// Is Called when test field focus
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTextFieldGotFocus(RoutedEventArgs e)
        {
            TextFieldGotFocus?.Invoke(this, e);
        }

        /// <summary>
        /// Is Called when edit completed
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCompleted(RoutedEventArgs e)
        {
            Completed?.Invoke(this, e);
        }

        /// <summary>
        /// When edit value changed
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnEditValueChanged(DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            EditValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when [edit value changed]
        /// </summary>
        public event DevExpress.Xpf.Editors.EditValueChangedEventHandler EditValueChanged;

        /// <summary>
        /// Occurs when exited by key
        /// </summary>
        public event RoutedEventHandler Completed;

        /// <summary>
        /// Occure when text field got focus
        /// </summary>
        public event RoutedEventHandler TextFieldGotFocus;

        /// <summary>
        /// Occurs when text field lost focus
        /// </summary>
        public event RoutedEventHandler TextFieldLostFocus;

        /// <summary>
        /// Selects all
        /// </summary>
        /// <param name="select">if set to <c>true</c> [select].</param>
        public void SelectAll(bool select = true)
        {
            NumberBox b = this.tbEditor;
            // tbEditor is null until InitializeComponent has run.
            if (b == null)
                return;
            b.SelectAll(select);
        }

        private void TbEditor_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) => this.OnEditValueChanged(e);

        private void TbEditor_LostFocus(object sender, RoutedEventArgs e) => this.OnTextFieldLostFocus(e);

        private void TbEditor_Completed(object sender, RoutedEventArgs e) => this.OnCompleted(e);

        private void TbEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            // This restores the same grey background that the constructor sets, every time the
            // editor gains focus.
            this.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, (byte)240, (byte)240, (byte)240));
            this.OnTextFieldGotFocus(e);
        }

        /// <summary>
        /// Focus Element
        /// </summary>
        public override void Focus() => Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(FocusEditor));

        private void FocusEditor() => tbEditor.Focus();

        private LuaColor _borderColor;

        /// <summary>
        /// The colour of the editor's border, as scripts set it; OnPropertyChanged hands it to the
        /// editor.
        /// </summary>
        public LuaColor BorderColor
        {
            get => _borderColor;
            set
            {
                _borderColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// When property changed
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // tbEditor stays null until InitializeComponent has run, so colour changes raised
            // earlier are not forwarded to the editor.
            if (string.Equals(propertyName, nameof(ForegroundColor)))
            {
                if (tbEditor != null)
                    tbEditor.Foreground = LuaColor.ToColor(ForegroundColor);
            }
            else if (string.Equals(propertyName, nameof(BorderColor)))
            {
                if (tbEditor != null)
                    tbEditor.BorderBrush = LuaColor.ToColor(BorderColor);
            }

            base.OnPropertyChanged(propertyName);
        }

        private void TbEditor_EnterPress(object sender, RoutedEventArgs e) => EnterPress?.Invoke(this, e);

        #region Implementation of IUserInterface

        #region Implementation of IUserInterfaceElement

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        object IUserInterfaceElement.Tag
        {
            get => Tag;
            set => Tag = value;
        }

        #endregion Implementation of IUserInterfaceElement

        #endregion Implementation of IUserInterface

        #region Dependency propertie

        /// <summary>
        /// AddOwner shares the NumberBox property and its metadata, so this control uses the same
        /// defaults and value semantics as the inner editor.
        /// </summary>
        public static readonly DependencyProperty ThousandSeparatorEnabledProperty = ControlsV2.TextBox.NumberBox.ThousandSeparatorEnabledProperty.AddOwner(typeof(LuaNumberField));

        public static readonly DependencyProperty DecimalPlacesProperty = ControlsV2.TextBox.NumberBox.DecimalPlacesProperty.AddOwner(typeof(LuaNumberField));

        /// <summary>
        /// Gets or sets the type of the number
        /// </summary>
        /// <value>
        /// The type of the number.
        /// </value>
        public NumberType NumberType
        {
            get { return (NumberType)GetValue(LuaNumberField.NumberTypeProeprty); }
            set { SetValue(LuaNumberField.NumberTypeProeprty, value); }
        }

        /// <summary>
        /// This field backs the NumberType property and the XAML NumberType binding.
        /// </summary>
        public static readonly DependencyProperty NumberTypeProeprty = ControlsV2.TextBox.NumberBox.NumberTypeProperty.AddOwner(typeof(LuaNumberField));

        public static readonly DependencyProperty MaxLengthProperty = ControlsV2.TextBox.NumberBox.MaxLengthProperty.AddOwner(typeof(LuaNumberField));

        /// <summary>
        /// Value is bound TwoWay in the XAML, so user edits in the inner editor flow back into this
        /// property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = ControlsV2.TextBox.NumberBox.ValueProperty.AddOwner(typeof(LuaNumberField));

        #endregion Dependency propertie

        #endregion Methods
    }
}
