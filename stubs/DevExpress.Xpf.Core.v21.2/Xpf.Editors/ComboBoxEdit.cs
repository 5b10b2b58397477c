// Stand-in for the WPF control suite's combo box editor (see DevExpress.Xpf.Core.v21.2.csproj): a
// text editor that keeps its items and selection; the selected index and the selected item follow
// each other, and the selected item is its edit value. It opens no drop-down.
using System.Collections;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEdit : PopupBaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(ComboBoxEdit));

        public static readonly DependencyProperty DisplayMemberProperty = DependencyProperty.Register(nameof(DisplayMember), typeof(string), typeof(ComboBoxEdit));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(ComboBoxEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ComboBoxEdit)d).OnSelectedItemChanged(e.NewValue)));

        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(ComboBoxEdit),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ComboBoxEdit)d).OnSelectedIndexChanged((int)e.NewValue)));

        public static readonly RoutedEvent SelectedIndexChangedEvent = EventManager.RegisterRoutedEvent(nameof(SelectedIndexChanged), RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ComboBoxEdit));

        public event RoutedEventHandler SelectedIndexChanged
        {
            add => AddHandler(SelectedIndexChangedEvent, value);
            remove => RemoveHandler(SelectedIndexChangedEvent, value);
        }

        /// <summary>The editor's own items, used when no ItemsSource is set.</summary>
        public ListItemCollection Items { get; } = new ListItemCollection();

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string DisplayMember
        {
            get => (string)GetValue(DisplayMemberProperty);
            set => SetValue(DisplayMemberProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>How the items are shown (radio, check or plain list); kept, not drawn.</summary>
        public BaseEditStyleSettings StyleSettings { get; set; }

        private void OnSelectedIndexChanged(int index)
        {
            SelectedItem = (ItemsSource as IEnumerable ?? Items).Cast<object>().ElementAtOrDefault(index);
            RaiseEvent(new RoutedEventArgs(SelectedIndexChangedEvent));
        }

        private void OnSelectedItemChanged(object item)
        {
            var index = -1;
            var position = 0;
            foreach (var candidate in ItemsSource as IEnumerable ?? Items)
            {
                if (Equals(candidate, item))
                {
                    index = position;
                    break;
                }

                position++;
            }

            EditValue = item;
            SelectedIndex = index;
        }
    }
}
