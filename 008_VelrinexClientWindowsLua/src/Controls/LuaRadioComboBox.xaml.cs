/*
 * Wraps a WPF radio-style combo box so Lua scripts can drive it. Items, placeholder text and
 * selection live in dependency properties. The ItemsSource setter turns null and Lua tables into a
 * List<object>, and OnPropertyChanged pushes ItemsSource and NullText into the inner RadioComboBox
 * once it exists. A selection change goes from the SelectedItem property callback through
 * OnSelectedItemChanged to the SelectedItemChanged event, which AddEvent can bind to a named Lua
 * function. AddItem and RemoveItem edit the list and then assign a fresh copy back to ItemsSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls.Lua;
using NLua;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// Interaction logic for LuaRadioComboBox.xaml
    /// </summary>
    public partial class LuaRadioComboBox : IRadioComboBox
    {
        public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs<object> e);

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                @"ItemsSource",
                typeof(object),
                typeof(LuaRadioComboBox));
        public static readonly DependencyProperty NullTextProperty =
            DependencyProperty.Register(
                @"NullText",
                typeof(string),
                typeof(LuaRadioComboBox));
        /// <summary>
        /// The default is null, and the change callback forwards to the instance; the `as` cast
        /// means an owner that is not a LuaRadioComboBox is ignored.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                @"SelectedItem",
                typeof(object),
                typeof(LuaRadioComboBox),
                new PropertyMetadata(
                    null,
                    (d, e) => (d as LuaRadioComboBox)?.OnSelectedItemPropertyChanged(e)));

        public LuaRadioComboBox(ILuaEngine engine)
            : base(engine)
        {
            InitializeComponent();

            // Starting with an empty List<object> lets AddItem work before any script sets
            // ItemsSource.
            ItemsSource = new List<object>();

            Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xf0, 0xf0, 0xf0));
        }

        public event SelectedItemChangedEventHandler SelectedItemChanged;

        public Brush Background
        {
            get { return (Brush)GetValue(System.Windows.Controls.Control.BackgroundProperty); }
            set { SetValue(System.Windows.Controls.Control.BackgroundProperty, value); }
        }

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set
            {
                // Null becomes an empty list, so a null assignment never stores null through this
                // setter.
                if (value == null)
                {
                    SetValue(ItemsSourceProperty, new List<object>());
                    return;
                }

                // A Lua table's values are copied into a new List<object>, so a table of "a" and
                // "b" becomes a two-item list that AddItem and RemoveItem can edit.
                var luaTable = value as LuaTable;
                if (luaTable != null)
                {
                    var table = new VelrinexLuaTable(luaTable);
                    SetValue(ItemsSourceProperty, table.Values.ToList());
                    return;
                }

                // Any other value is stored as is; unless it is a List<object>, AddItem and
                // RemoveItem will leave it untouched.
                SetValue(ItemsSourceProperty, value);
            }
        }

        public string NullText
        {
            get { return (string)GetValue(NullTextProperty); }
            set { SetValue(NullTextProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        object IUserInterfaceElement.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }

        public override void AddEvent(string eventName, string luaFunctionName)
        {
            // The name is matched case-insensitively and other names are ignored. Each call adds
            // another handler, so registering the same function twice calls it twice per change.
            if (eventName.ToLower() == "selecteditemchanged")
            {
                SelectedItemChanged += (sender, args) => { Engine.Call(luaFunctionName, this, args.SelectedItem); };
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName == nameof(ItemsSource))
            {
                // The inner control may not exist yet; a value that is not IEnumerable is passed
                // on as null.
                if (RadioComboBox != null)
                {
                    RadioComboBox.ItemsSource = ItemsSource as IEnumerable;
                }
            }
            else if (propertyName == nameof(NullText))
            {
                if (RadioComboBox != null)
                {
                    RadioComboBox.NullText = NullText;
                }
            }
            base.OnPropertyChanged(propertyName);
        }

        protected virtual void OnSelectedItemChanged(SelectedItemChangedEventArgs<object> e)
        {
            SelectedItemChanged?.Invoke(this, e);
        }

        private void OnSelectedItemPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only the new value reaches listeners; the old value is dropped.
            OnSelectedItemChanged(new SelectedItemChangedEventArgs<object>() { SelectedItem = e.NewValue });
        }

        public override void Focus()
        {
            // Focus is queued at ContextIdle, so it runs after the dispatcher's higher-priority
            // pending work.
            Dispatcher.BeginInvoke(new Action(() => Keyboard.Focus(RadioComboBox)), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        public void AddItem(object item)
        {
            var items = ItemsSource as List<object>;
            if (items == null) return;
            items.Add(item);
            // Assigning a copy gives the property a new reference, since setting the same mutated
            // list would not count as a value change.
            ItemsSource = items.ToList();
        }

        public void RemoveItem(object item)
        {
            var items = ItemsSource as List<object>;
            if (items == null) return;
            // Remove drops only the first equal item; if the item is absent, the list is unchanged
            // but is still reassigned.
            items.Remove(item);
            ItemsSource = items.ToList();
        }
    }
}
