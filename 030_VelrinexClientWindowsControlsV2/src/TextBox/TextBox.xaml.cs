using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Velrinex.Client.Common.DataLayer.General;

namespace Velrinex.Client.Windows.ControlsV2.TextBox {
    /// <summary>
    /// Interaction logic for TextBox.xaml
    /// </summary>
    public partial class TextBox : Editing.IEditable
    {
        /// <summary>
        /// Bound two-way to the inner TextEdit, so a value set here is shown and a typed value
        /// comes back here.
        /// </summary>
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(TextBox), new PropertyMetadata());
        public event EditValueChangedEventHandler EditValueChanged;
        
        
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(nameof(Background), typeof(Brush), typeof(TextBox), new PropertyMetadata());
        
        public static readonly DependencyProperty ShowBorderProperty = DependencyProperty.Register(nameof(ShowBorder), typeof(bool), typeof(TextBox), new PropertyMetadata());
        
        /// <summary>
        /// Mask and MaskType are registered protected, so only subclasses can set them; the XAML
        /// passes them to the editor.
        /// </summary>
        protected static readonly DependencyProperty MaskProperty = DependencyProperty.Register(nameof(Mask), typeof(string), typeof(TextBox), new PropertyMetadata());
        protected static readonly DependencyProperty MaskTypeProperty = DependencyProperty.Register(nameof(MaskType), typeof(MaskType), typeof(TextBox), new PropertyMetadata());
        /// <summary>
        /// Changes reach the virtual MaxLengthChanged, which does nothing here, so the limit has
        /// effect only where a subclass overrides it.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(nameof(MaxLength), typeof(int), typeof(TextBox), new PropertyMetadata(new PropertyChangedCallback((d, e) => (d as TextBox)?.MaxLengthChanged(e))));
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(nameof(Padding), typeof(Thickness), typeof(TextBox), new PropertyMetadata());
        public event RoutedEventHandler Completed;
        public event RoutedEventHandler TextFieldGotFocus;
        public event RoutedEventHandler TextFieldLostFocus;
        public event RoutedEventHandler EnterPress;

        public TextBox()
        {
            InitializeComponent();
            GridRoot.DataContext = this;
        }

        public Thickness Padding
        {
            get => (Thickness) GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public int MaxLength
        {
            get => (int) GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// Del mask type (Normal etc.) 
        /// </summary>
        protected MaskType MaskType
        {
            get => (MaskType) GetValue(MaskTypeProperty);
            set => SetValue(MaskTypeProperty, value);
        }

        /// <summary>
        /// For char mask headers like date for example
        /// </summary>
        protected string Mask
        {
            get => (string) GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        /// <summary>
        /// Should show border or not?
        /// </summary>
        public bool ShowBorder
        {
            get => (bool) GetValue(ShowBorderProperty);
            set => SetValue(ShowBorderProperty, value);
        }

        /// <summary>
        /// Background color for TextBox
        /// </summary>
        public Brush Background
        {
            get => (Brush) GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        /// <summary>
        /// Select all text when the text field gets focus
        /// </summary>
        /// <param name="select">If set the text field will select all text when it gets focus</param>
        public void SelectAll(bool select = true)
        {
            // Guards against a call before the named XAML element exists; the setting applies on
            // the next focus, not immediately.
            if (TextEdit != null)
            {
                TextEdit.SelectAllOnGotFocus = select;
            }
        }
    
        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }
        

        protected virtual void OnEnterPress(RoutedEventArgs e)
        {
            EnterPress?.Invoke(this, e);
        }

        protected virtual void TextEditOnLostFocus(RoutedEventArgs e)
        {
            // Fully transparent black, so the editor shows whatever is behind it once focus
            // leaves.
            TextEdit.Background = ColorUtils.ColorFromArgb(0x00000000);
            // Clearing the brush removes the highlight border; the focus colours below must be
            // reapplied on each focus.
            TextEditBorder.BorderBrush = null;
            TextFieldLostFocus?.Invoke(this, e);
        }

        protected virtual void TextEditOnGotFocus(RoutedEventArgs e)
        {
            // Focus styling is set in code, so a Background or ShowBorder setting does not
            // override it while focused.
            TextEdit.Background = ColorUtils.ColorFromHex("#293841");
            TextEditBorder.BorderBrush = ColorUtils.ColorFromHex("#12A1FF");
            TextFieldGotFocus?.Invoke(this, e);
        }

        protected virtual void OnCompleted(RoutedEventArgs e)
        {
            Completed?.Invoke(this, e);
        }

        /// <summary>
        /// Also raised directly by the Back/Delete handler with empty old and new values, so
        /// subscribers may see a change where nothing differs.
        /// </summary>
        protected virtual void OnEditValueChanged(EditValueChangedEventArgs e)
        {
            
            EditValueChanged?.Invoke(this, e);
        }


        protected virtual void MaxLengthChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
