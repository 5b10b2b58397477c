/*
 * Wraps a DevExpress ComboBoxEdit whose items are drawn as radio buttons, exposing its items, the
 * single selected item, placeholder text, display member, a border flag and a count as dependency
 * properties. The constructor loads the markup, swaps the editor's StyleSettings, then points
 * GridRoot's DataContext at the control so that markup bindings reach these properties.
 * comboBoxEdit_EditValueChanged turns each edit-value change of the editor into the bubbling
 * SelectedIndexChanged routed event. Outside code subscribes to that event through the CLR event
 * wrapper at the end.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.ControlsV2.ComboBox
{
    public partial class RadioComboBox : UserControl
    {
        /// <summary>
        /// This is the handler type registered for SelectedIndexChangedEvent. Its signature matches
        /// RoutedEventHandler, which is the type the event accessors below pass to AddHandler.
        /// </summary>
        public delegate void SelectedIndexChangedEventHandler(object sender, RoutedEventArgs args);

        #region Fields
        public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register("ItemsSource", typeof(object),
        typeof(RadioComboBox));

        public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register("SelectedItem", typeof(object),
        typeof(RadioComboBox));

        public static readonly DependencyProperty NullTextProperty =
        DependencyProperty.Register("NullText", typeof(string),
        typeof(RadioComboBox));

        public static readonly DependencyProperty SelectedItemsCountProperty =
        DependencyProperty.Register("SelectedItemsCount", typeof(int),
        typeof(RadioComboBox));

        public static readonly DependencyProperty ShowBorderProperty =
        DependencyProperty.Register("ShowBorder", typeof(bool),
        typeof(RadioComboBox));

        public static readonly DependencyProperty DisplayMemberProperty =
        DependencyProperty.Register("DisplayMember", typeof(string),
        typeof(RadioComboBox));

        /// <summary>
        /// Bubble means the event is raised on this control first and then travels up to its
        /// ancestors, so any container can listen for it. It fires on edit-value changes, not on a
        /// tracked index.
        /// </summary>
        public static readonly RoutedEvent SelectedIndexChangedEvent =
        EventManager.RegisterRoutedEvent("SelectedIndexChanged", RoutingStrategy.Bubble,
        typeof(SelectedIndexChangedEventHandler), typeof(RadioComboBox));

        /// <summary>
        /// ShowBorder is registered without metadata, so it stays false until it is set or bound.
        /// </summary>
        public bool ShowBorder
        {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }
        #endregion Fields

        #region Properties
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

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public string DisplayMember
        {
            get { return (string)GetValue(DisplayMemberProperty); }
            set { SetValue(DisplayMemberProperty, value); }
        }
        #endregion Properties

        #region Methods
        public RadioComboBox()
        {
            InitializeComponent();

            // This has to run after InitializeComponent, since ComboBoxEdit and GridRoot are
            // created by the markup.
            InitializeCutstomControls();
        }

        /// <summary>
        /// Shows the inner editor's items as radio buttons and binds it to this control's
        /// properties.
        /// </summary>
        private void InitializeCutstomControls()
        {
            ComboBoxEdit.StyleSettings = new RadioComboBoxStyleSettings();
            GridRoot.DataContext = this;
        }

        /// <summary>
        /// The method is declared without override, so it hides UIElement.Focus. A call through a
        /// RadioComboBox reference focuses the inner editor, but a call through a UIElement
        /// reference focuses the UserControl itself and returns bool.
        /// </summary>
        public void Focus()
        {
            ComboBoxEdit.Focus();
        }
        #endregion Methods

        #region Handlers
        private void comboBoxEdit_EditValueChanged(object sender, RoutedEventArgs e)
        {
            // The second constructor argument becomes Source of the new args, and RaiseEvent then
            // sets the event on its way from this control upward.
            RoutedEventArgs args = new RoutedEventArgs(SelectedIndexChangedEvent, e);
            RaiseEvent(args);
        }
        #endregion Handlers

        #region Events

        public event RoutedEventHandler SelectedIndexChanged
        {
            // Handlers added here and handlers attached in XAML to SelectedIndexChanged go into
            // the same routed-event store, and RaiseEvent above invokes them.
            add { AddHandler(SelectedIndexChangedEvent, value); }
            remove { RemoveHandler(SelectedIndexChangedEvent, value); }
        }
        #endregion Events
    }
}
