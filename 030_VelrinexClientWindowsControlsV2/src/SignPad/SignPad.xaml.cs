/*
 * Signature pad control that registers its caption text, clear-button text and size as dependency
 * properties, binds its own root grid to itself, and exposes the ink drawn on its InkCanvas. The
 * clear button empties the stroke collection, which also turns Used back to false.
 * GetStrokesBase64 renders the canvas as currently laid out into a PNG and returns it as a Base64
 * string.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Velrinex.Client.Windows.ControlsV2.SignPad
{
    public partial class SignPad
    {
        public static readonly DependencyProperty? WidthProperty;
        public static readonly DependencyProperty? HeightProperty;
        public static readonly DependencyProperty? ClearTextProperty;
        public static readonly DependencyProperty? CaptionTextProperty;

        public string? CaptionText
        {
            get => (string?)GetValue(CaptionTextProperty);
            set => SetValue(CaptionTextProperty, value);
        }

        public string? ClearText
        {
            get => (string?)GetValue(ClearTextProperty);
            set => SetValue(ClearTextProperty, value);
        }

        /// <summary>
        /// Hides the inherited Width with a dependency property registered on SignPad, so setting
        /// it through a SignPad reference does not set FrameworkElement.Width.
        /// </summary>
        public new double Width
        {
            get => (double)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public double Height
        {
            get => (double)GetValue(HeightProperty);
            set => SetValue(HeightProperty, value);
        }

        public bool Used => InkCanvas.Strokes.Any();

        static SignPad()
        {
            WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(SignPad));
            HeightProperty = DependencyProperty.Register("Height", typeof(double), typeof(SignPad));
            ClearTextProperty = DependencyProperty.Register("ClearText", typeof(string), typeof(SignPad));
            CaptionTextProperty = DependencyProperty.Register("CaptionText", typeof(string), typeof(SignPad));
        }

        public SignPad()
        {
            InitializeComponent();
            // Lets bindings under GridRoot that have no explicit source resolve against this
            // control's properties, such as CaptionText and ClearText.
            GridRoot.DataContext = this;
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            InkCanvas.Strokes.Clear();
        }

        private void InkCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void InkCanvas_MouseMove(object sender, MouseEventArgs e)
        {
        }

        public string GetStrokesBase64()
        {
            // The pixel size is the truncated ActualWidth and ActualHeight at 96 DPI, so 300.7 by
            // 150.2 gives 300 by 150.
            var bitmap = new RenderTargetBitmap((int)InkCanvas.ActualWidth, (int)InkCanvas.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(InkCanvas);
            using var ms = new MemoryStream();
            var pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(bitmap));
            pngEncoder.Save(ms);
            return Convert.ToBase64String(ms.ToArray());
        }

    }
}
