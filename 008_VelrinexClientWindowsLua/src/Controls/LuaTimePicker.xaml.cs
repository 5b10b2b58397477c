/*
 * Hosts a time picker for the Lua-driven user interface and turns its selection into events that
 * scripts can react to. The chosen time is stored in the SelectedTimeInner dependency property,
 * and the SelectedTime property converts between that hour-and-minute value and a LuaTime. When
 * the stored value changes, the property callback raises Selected with the old and new times, and
 * AddEvent attaches Lua functions to that event. Focus handlers change the background, and
 * property-change notifications forward Tag and AutoSelectAll to the inner TimePicker.
 */
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// Interaction logic for LuaTimePicker.xaml
    /// </summary>
    public partial class LuaTimePicker : ITimePicker, IUserInterfaceElement, ISelectAll
    {
        public delegate void TimeChangedEventHandler(object sender, ValueChangedRoutedEventArgs<ControlsV2.Date.ViewModel.Time> e);

        public ControlsV2.Date.ViewModel.Time SelectedTimeInner
        {
            get => (ControlsV2.Date.ViewModel.Time)GetValue(SelectedTimeInnerProperty);
            set => SetValue(SelectedTimeInnerProperty, value);
        }

        public LuaTime SelectedTime
        {
            get {
                // Copies only Hour and Minute into a fresh LuaTime on each read, so changing the
                // returned object does not alter the control.
                LuaTime result = new LuaTime();
                result.Hour = SelectedTimeInner.Hour;
                result.Minute = SelectedTimeInner.Minute;
                return result;
            }
            set {
                // Each assignment stores a new Time object, so the change callback relies on
                // Equals rather than reference identity to decide whether the time really changed.
                SelectedTimeInner = new ControlsV2.Date.ViewModel.Time() { Hour = value.Hour, Minute = value.Minute };
            }
        }

        object IUserInterfaceElement.Tag
        {
            get => Tag;
            set => Tag = value;
        }

        public event TimeChangedEventHandler Selected;

        protected virtual void OnSelected(ValueChangedRoutedEventArgs<ControlsV2.Date.ViewModel.Time> e)
        {
            Selected?.Invoke(this, e);
        }

        public LuaTimePicker(Velrinex.Client.Common.Lua.ILuaEngine engine) : base(engine)
        {
            // This light grey is the resting colour that TimePicker_LostFocus restores.
            Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 240, 240, 240));
            InitializeComponent();
            FontSize = 14;
            // Binding elements inside GridRoot resolve against this control, including
            // SelectedTimeInner.
            GridRoot.DataContext = this;
        }

        /// <summary>
        /// The callback passes every change to the instance, which decides whether Selected is
        /// raised.
        /// </summary>
        private static readonly DependencyProperty SelectedTimeInnerProperty =
            DependencyProperty.Register(nameof(SelectedTimeInner),
            propertyType: typeof(ControlsV2.Date.ViewModel.Time),
            ownerType: typeof(LuaTimePicker),
            typeMetadata: new PropertyMetadata(defaultValue: null,
                (d, e) => {
                    var ctrl = d as LuaTimePicker;
                    ctrl.OnSelectedTimeInnerChanged(e);
                }));

        private void OnSelectedTimeInnerChanged(DependencyPropertyChangedEventArgs e)
        {
            // Raises Selected when a first value arrives or when a non-null value changes. For
            // example, changing from 9:30 to 10:15 passes both times, and clearing to null passes
            // null as the new value.
            if ((e.OldValue == null && e.NewValue != null) || (e.OldValue != null && !e.OldValue.Equals(e.NewValue)))
            {
                OnSelected(
                new ValueChangedRoutedEventArgs<ControlsV2.Date.ViewModel.Time>
                {
                    OldValue = e.OldValue as ControlsV2.Date.ViewModel.Time,
                    NewValue = e.NewValue as ControlsV2.Date.ViewModel.Time
                });
            }
        }

        private void TimePicker_GotFocus(object sender, RoutedEventArgs e)
        {
            Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 204, 255, 204));
        }

        private void TimePicker_LostFocus(object sender, RoutedEventArgs e)
        {
            Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 240, 240, 240));
        }

        public override void AddEvent(string eventName, string luaFunctionName)
        {
            // The event name is compared in lower case, and any other name is ignored. Each call
            // adds another handler, so registering twice calls the Lua function twice.
            if (eventName.ToLower() == Velrinex.Client.Common.Lua.UserInterface.LuaUtils.ChangedEvent)
            {
                this.Selected += (sender, args) =>
                {
                    Engine.Call(luaFunctionName, sender, args.OldValue, args.NewValue);
                };
            }
        }

        public override void Focus()
        {
            // Invoke blocks until the delegate runs at ContextIdle priority, after higher-priority
            // queued work on the UI thread.
            Dispatcher.Invoke(DispatcherPriority.ContextIdle,
                    new Action(() => {
                        TimePicker.Focus();
                    }));
        }

        public void SelectAll(bool select = true)
        {
            var picker = TimePicker;
            if (picker != null)
            {
                picker.SelectAll(select);
            }
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // These notification names copy the outer Tag or AutoSelectAll onto the inner picker
            // before the base handling runs.
            if (propertyName == "ParentTag_Changed")
            {
                if (TimePicker != null)
                    TimePicker.Tag = Tag;
            }
            else if (propertyName == "AutoSelectAll_Changed")
            {
                if (TimePicker != null)
                    TimePicker.AutoSelectAll = AutoSelectAll;
            }
            base.OnPropertyChanged(propertyName);
        }
    }
}
