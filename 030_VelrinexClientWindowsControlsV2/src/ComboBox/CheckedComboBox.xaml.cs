/*
 * Wraps a multi-selection combo box in a UserControl and exposes its items, selected items,
 * placeholder text, display member and a selection count as dependency properties. The constructor
 * points GridRoot's DataContext at the control, so bindings in the markup under GridRoot read and
 * write these properties. None of the properties has a change callback, so values change only when
 * they are set directly or through a binding.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Velrinex.Client.Windows.ControlsV2.ComboBox
{
    /// <summary>
    /// Interaktionslogik für CheckedComboBox.xaml
    /// </summary>
    public partial class CheckedComboBox : UserControl
    {
        public CheckedComboBox()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because GridRoot exists only once the
            // markup is loaded. Setting it on GridRoot rather than on the control keeps the host's
            // DataContext for bindings placed on the control from outside.
            GridRoot.DataContext = this;
        }

        /// <summary>
        /// The property has no metadata, so it reads 0 until it is set or bound, and the int cast
        /// never meets null.
        /// </summary>
        public int SelectedItemsCount
        {
            get { return (int)GetValue(SelectedItemsCountProperty); }
            set { SetValue(SelectedItemsCountProperty, value); }
        }

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string NullText
        {
            get { return (string)GetValue(NullTextProperty); }
            set { SetValue(NullTextProperty, value); }
        }

        /// <summary>
        /// The property is typed object, so whatever collection or value a binding supplies is
        /// stored without conversion or checks.
        /// </summary>
        public object SelectedItems
        {
            get { return GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public string DisplayMember
        {
            get { return (string)GetValue(DisplayMemberProperty); }
            set { SetValue(DisplayMemberProperty, value); }
        }

        #region Members
        /// <summary>
        /// None of the five registrations passes metadata. Outside bindings to them therefore
        /// default to OneWay, and a binding on SelectedItems needs Mode=TwoWay to receive the
        /// user's choices.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register("ItemsSource", typeof(object),
        typeof(CheckedComboBox));

        public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.Register("SelectedItems", typeof(object),
        typeof(CheckedComboBox));

        public static readonly DependencyProperty NullTextProperty =
        DependencyProperty.Register("NullText", typeof(string),
        typeof(CheckedComboBox));

        public static readonly DependencyProperty SelectedItemsCountProperty =
        DependencyProperty.Register("SelectedItemsCount", typeof(int),
        typeof(CheckedComboBox));

        public static readonly DependencyProperty DisplayMemberProperty =
        DependencyProperty.Register("DisplayMember", typeof(string),
        typeof(CheckedComboBox));
        #endregion
    }
}
