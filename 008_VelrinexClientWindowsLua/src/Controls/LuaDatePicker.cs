/*
 * A WPF control wraps an inner DatePicker so that Lua scripts can set a date and react when it
 * changes. Writing SelectedDate runs the dependency property's change callback, which raises the
 * Selected event through a delegate field that add and remove update without locks. AddEvent links
 * a Lua function name to that event, so each change calls the engine with the sender and the old
 * and new dates. FontSize and IsEnabled changes are passed on to the inner picker, and the focus
 * handlers switch the background between white and light grey.
 */
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// A control to pick a date.
    /// </summary>
    public partial class LuaDatePicker : UserInterfaceElement, IDatePicker
    {
        /// <summary>
        /// Identifies the SelectedDate dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register(nameof(SelectedDate), typeof(DateTime), typeof(LuaDatePicker),
            new PropertyMetadata(new PropertyChangedCallback((d, e) => (d as LuaDatePicker)?.SelectedDateProperty_Changed(e))));

        /// <summary>
        /// Holds the combined Selected handlers and is null when none are attached; only the
        /// compare-exchange loops below replace it.
        /// </summary>
        private DateTimeChangedEventHandler _Selected;

        /// <summary>
        /// Represents the method that handles a change of a date value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ValueChangedRoutedEventArgs{DateTime}"/> instance containing the event data.</param>
        public delegate void DateTimeChangedEventHandler(object sender, ValueChangedRoutedEventArgs<DateTime> e);

        /// <summary>
        /// Initializes a new instance of the <see cref="LuaDatePicker"/> class.
        /// </summary>
        /// <param name="engine">The lua engine.</param>
        public LuaDatePicker(ILuaEngine engine) : base(engine)
        {
            this.InitializeComponent();

            this.Width = 200;
            this.Height = 14;

            // Copies the current enabled state once, because OnPropertyChanged passes on only
            // later changes.
            this.DatePicker.IsEnabled = this.IsEnabled;

            // Makes bindings under GridRoot resolve against this control's properties.
            GridRoot.DataContext = this;

            this.FontSize = 12;
            // This is the same grey that DatePicker_LostFocus restores, so an unfocused control
            // looks the same before and after it has had focus.
            this.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 240, 240, 240));
        }

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        /// <value>
        /// The selected date.
        /// </value>
        public DateTime SelectedDate
        {
            get => (DateTime)this.GetValue(SelectedDateProperty);
            set => this.SetValue(SelectedDateProperty, value);
        }

        /// <summary>
        /// Occurs when a date is selected.
        /// </summary>
        public event DateTimeChangedEventHandler Selected
        {
            add
            {
                DateTimeChangedEventHandler oldHandler, newHandler;
                // Each try builds a new delegate from a snapshot. If another thread replaced
                // _Selected in the meantime, the exchange fails and the loop tries again with the
                // fresh value, so neither subscription is lost.
                do
                {
                    oldHandler = _Selected;
                    newHandler = (DateTimeChangedEventHandler)Delegate.Combine(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _Selected, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                DateTimeChangedEventHandler oldHandler, newHandler; 
                do
                {
                    oldHandler = _Selected;
                    // Removing the last handler gives null, so _Selected goes back to the empty
                    // state and OnSelected then calls nothing.
                    newHandler = (DateTimeChangedEventHandler)Delegate.Remove(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref _Selected, newHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Selects all.
        /// </summary>
        /// <param name="select">if set to <c>true</c> [select].</param>
        public void SelectAll(bool select = true)
        {
            var datePicker = this.DatePicker;

            // Returns quietly when there is no inner picker.
            if(datePicker == null)
            {
                return;
            }

            datePicker.SelectAll(select);
        }

        /// <summary>
        /// Raises the <see cref="E:Selected" /> event.
        /// </summary>
        /// <param name="e">The <see cref="ValueChangedRoutedEventArgs{DateTime}"/> instance containing the event data.</param>
        protected virtual void OnSelected(ValueChangedRoutedEventArgs<DateTime> e)
        {
            this._Selected?.Invoke(this, e);
        }

        private void SelectedDateProperty_Changed(DependencyPropertyChangedEventArgs e)
        {
           // A change is reported only when both boxed values exist and differ, so setting the
           // same date twice raises Selected once.
           if(e.OldValue == null || e.NewValue == null || object.Equals(e.OldValue, e.NewValue))
            {
                return;
            }

            this.OnSelected(new ValueChangedRoutedEventArgs<DateTime>()
            {
                NewValue = (DateTime)e.NewValue,
                OldValue = (DateTime)e.OldValue
            });
        }

        /// <inheritdoc />
        public override void AddEvent(string eventName, string luaFunctionName)
        {
            // The match ignores case, so "selected" works too. Any other event name is ignored
            // without error.
            if(string.Equals(eventName, nameof(this.Selected), StringComparison.OrdinalIgnoreCase) == false)
            {
                return;
            }

            // Each call adds one more handler and none is ever removed, so registering the same
            // function twice makes it run twice per change.
            this.Selected += (sender, args) => this.Engine.Call(luaFunctionName, sender, args.OldValue, args.NewValue);
        }

        #region Handler for "GotFocus" and "LostFocus"
        private void DatePicker_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Background = System.Windows.Media.Brushes.White;
        }

        private void DatePicker_LostFocus(object sender, RoutedEventArgs e)
        {
            this.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 240, 240, 240));
        }
        #endregion Handler for "GotFocus" and "LostFocus"

        /// <inheritdoc/>
        public override void Focus()
        {
            // Invoke blocks until the dispatcher reaches ContextIdle priority, so layout and other
            // higher-priority work runs before the inner picker takes focus.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                new Action(() => this.DatePicker.Focus()));
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName == nameof(this.FontSize))
            {
                if (this.DatePicker != null)
                {
                    this.DatePicker.FontSize = this.FontSize;
                }
            }
            else if (propertyName == nameof(this.IsEnabled))
            {
                if (this.DatePicker != null)
                {
                    this.DatePicker.IsEnabled = this.IsEnabled;
                }
            }

            // The base class is notified after the value has been passed on, so listeners already
            // see the inner picker updated.
            base.OnPropertyChanged(propertyName);
        }
    }
}
