/*
 * Backs a label-print entry: a quantity text box and an info text block, with color, size and
 * definition strings kept as plain fields. Value reads the box as an integer, and the handlers
 * make Enter move focus onward and select the box's text on focus, so quantities can be typed in
 * one after another.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexPrintProductLabelProduct.xaml
    /// </summary>
    public partial class VelrinexPrintProductLabelProduct : UserControl
    {
        private string _color;
        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }

        private string _size;
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// The record the label is printed for (its GUID), handed to the label print as the
        /// quantity's GUID.
        /// </summary>
        private string _definition;
        public string Definition
        {
            get { return _definition; }
            set { _definition = value; }
        }

        /// <summary>
        /// Any text int.Parse rejects, such as empty, "2a" or a number beyond the int range, reads
        /// as 0 instead of throwing.
        /// </summary>
        public int Value
        {
            get 
            {
                try
                {
                    return int.Parse(this.TextBoxValue.Text);
                }
                catch 
                    {
                    }

                return 0;
            }
            set 
            {
                this.TextBoxValue.Text = value.ToString();
            }
        }

        public string Infotext
        {
            get { return this.TextBlockInfo.Text; }
            set { this.TextBlockInfo.Text = value; }
        }

        public VelrinexPrintProductLabelProduct()
        {
            InitializeComponent();

            // Wired after InitializeComponent, since TextBoxValue exists only once the XAML is
            // loaded.
            this.TextBoxValue.KeyDown += new KeyEventHandler(hier_KeyDown);
            this.TextBoxValue.GotFocus += new RoutedEventHandler(TextBoxValue_GotFocus);
            // Size and Definition are left null here.
            this.Infotext = string.Empty;
            this.Color = string.Empty;
        }

        private void hier_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marking the key handled stops Return from reaching the text box further; focus
                // then moves on from whatever element holds it, not necessarily the sender.
                e.Handled = true;
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);

                UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;
                if (elementWithFocus != null)
                {
                    elementWithFocus.MoveFocus(request);
                }
            }
        }

        private void TextBoxValue_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (sender is TextBox)
            {
                tb.SelectAll();
            }
        }

        /// <summary>
        /// Hides the inherited Focus and sends keyboard focus straight into the quantity box.
        /// </summary>
        public void Focus()
        {
            this.TextBoxValue.Focus();
        }
    }
}
