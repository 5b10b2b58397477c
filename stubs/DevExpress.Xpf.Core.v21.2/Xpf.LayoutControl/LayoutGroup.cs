// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a panel of the form
// layout that stacks its children in one direction; it can carry a header and show as a group box
// or as tabs (then one child, the selected tab, is the one in front). It arranges like a
// StackPanel.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutGroup : StackPanel
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(LayoutGroup), new PropertyMetadata(null));

        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            nameof(View), typeof(LayoutGroupView), typeof(LayoutGroup), new PropertyMetadata(LayoutGroupView.Group));

        public static readonly DependencyProperty IsCollapsedProperty = DependencyProperty.Register(
            nameof(IsCollapsed), typeof(bool), typeof(LayoutGroup), new PropertyMetadata(false));

        public static readonly DependencyProperty SelectedTabIndexProperty = DependencyProperty.Register(
            nameof(SelectedTabIndex), typeof(int), typeof(LayoutGroup),
            new PropertyMetadata(0, (d, e) => ((LayoutGroup)d).OnSelectedTabIndexChanged((int)e.OldValue, (int)e.NewValue)));

        public event EventHandler<ValueChangedEventArgs<FrameworkElement>> SelectedTabChildChanged;

        /// <summary>
        /// The style of the group box the group shows as (View GroupBox).
        /// </summary>
        public Style GroupBoxStyle { get; set; }

        /// <summary>
        /// When the group shows scroll bars (a group box group).
        /// </summary>
        public ScrollBars ScrollBars { get; set; }

        /// <summary>
        /// When the group scrolls its children vertically.
        /// </summary>
        public ScrollBars AllowVerticalScroll { get; set; }

        /// <summary>
        /// Raised on the second click of a double click with the left button on the group.
        /// </summary>
        public event MouseButtonEventHandler MouseDoubleClick;

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e.ClickCount == 2)
                MouseDoubleClick?.Invoke(this, e);
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public LayoutGroupView View
        {
            get { return (LayoutGroupView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        /// <summary>
        /// The child at SelectedTabIndex, or null when the index is outside the children.
        /// </summary>
        public FrameworkElement SelectedTabChild
        {
            get { return ChildAt(SelectedTabIndex); }
        }

        private FrameworkElement ChildAt(int index)
        {
            return index >= 0 && index < Children.Count ? Children[index] as FrameworkElement : null;
        }

        private void OnSelectedTabIndexChanged(int oldIndex, int newIndex)
        {
            SelectedTabChildChanged?.Invoke(this, new ValueChangedEventArgs<FrameworkElement>(ChildAt(oldIndex), ChildAt(newIndex)));
        }
    }
}
