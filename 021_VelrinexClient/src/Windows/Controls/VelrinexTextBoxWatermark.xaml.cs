/*
 * Wraps an inner text box and a watermark text block, forwarding text, brush, wrapping, focus and
 * selection calls to those elements and re-raising the box's text-change event as this control's
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexTextBoxWatermark
    :  UserControl
    {
        public VelrinexTextBoxWatermark()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the text block's content directly, so the hint string is held only by
        /// that element.
        /// </summary>
        public string TextWatermark { get => TextBlockWatermark.Text; set => TextBlockWatermark.Text = value; }
        public string Text { get => TextBoxMain.Text; set => TextBoxMain.Text = value; }
        public Brush BorderBrush
        {
            get => TextBoxMain.BorderBrush;
            set => TextBoxMain.BorderBrush = value;
        }

        public Brush Background
        {
            get => TextBoxMain.Background;
            set => TextBoxMain.Background = value;
        }

        /// <summary>
        /// Colour of the watermark text.
        /// </summary>
        public Brush WatermarkForeground
        {
            get => TextBlockWatermark.Foreground;
            set => TextBlockWatermark.Foreground = value;
        }

        /// <summary>
        /// Colour of the text typed into the box.
        /// </summary>
        public Brush WatermarkValueForeground
        {
            get => TextBoxMain.Foreground;
            set => TextBoxMain.Foreground = value;
        }

        public TextWrapping TextWrapping
        {
            get => TextBoxMain.TextWrapping;
            set => TextBoxMain.TextWrapping = value;
        }

        /// <summary>
        /// Subscribers receive this control as the sender, not the inner text box, while the event
        /// arguments pass through unchanged.
        /// </summary>
        public event TextChangedEventHandler TextChanged;
        public void Focus() { TextBoxMain.Focus(); }

        /// <summary>
        /// The null-conditional call raises nothing when no handler is attached.
        /// </summary>
        private void textBoxMain_TextChanged(object sender, TextChangedEventArgs e)
        { TextChanged?.Invoke(this, e); }

        public void SelectAll()
        {
            TextBoxMain.SelectAll();
        }
    }
}
