/*
 * A WPF user control that holds a chosen color as a brush and raises ColorChanged when the color
 * is assigned through its CurrentColor property. A color arrives in one of two ways:
 * SelectColorCommand carries a color string as its parameter, or the advanced dialog runs in a
 * borderless modal window. Opening that dialog closes the popup first. When the dialog closes, its
 * window closes too, and the color is applied unless the dialog was cancelled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using static Velrinex.Client.Windows.Controls.ColorPickerControlView;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für ColorPickerControlView.xaml
    /// </summary>
    public partial class ColorPickerControlView : UserControl, IDisposable
    {
        /// <summary>
        /// The default yellow brush is one instance, shared by every control that has not set its
        /// own value.
        /// </summary>
        public static DependencyProperty CurrentColorProperty =
            DependencyProperty.Register("CurrentColor", typeof(SolidColorBrush), typeof(ColorPickerControlView), new PropertyMetadata(new SolidColorBrush(Colors.Yellow)));

        public SolidColorBrush CurrentColor
        {
            get
            {
                return (SolidColorBrush)GetValue(CurrentColorProperty);
            }
            set
            {
                // Bindings and direct SetValue calls skip this wrapper, so only assignments
                // through the property raise ColorChanged.
                SetValue(CurrentColorProperty, value);
                ColorChangedEventHandler handler = ColorChanged;
                if (handler != null)
                    handler(this, new ColorChangedEventArgs(CurrentColor));
            }
        }

        public ImageSource Icon
        {
            get { return ImageIcon.Source; }
            set { ImageIcon.Source = value; }
        }
        
        public static RoutedUICommand SelectColorCommand = new RoutedUICommand("Select Color", "Select Color", typeof(ColorPickerControlView));

        public class ColorChangedEventArgs : EventArgs
        {
            private SolidColorBrush currentColor;
            public SolidColorBrush CurrentColor
            {
                get { return currentColor; }
                set { currentColor = value; }
            }

            public ColorChangedEventArgs(SolidColorBrush currentColor)
            {
                this.CurrentColor = currentColor;
            }
        }

        public delegate void ColorChangedEventHandler(object sender, ColorChangedEventArgs e);
        public event ColorChangedEventHandler ColorChanged;

        Window getColorWindow;


        public ColorPickerControlView()
        {
            // The control is set as its own DataContext before the XAML loads, so its bindings
            // resolve against properties such as CurrentColor.
            this.DataContext = this;

            InitializeComponent();

            CommandBindings.Add(new CommandBinding(SelectColorCommand, SelectColorExecuted));
        }

        private void SelectColorExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter may be a name such as "Red" or a hex value such as "#FF0000". The
            // result comes back boxed and is unboxed to Color below.
            object color = ColorConverter.ConvertFromString(e.Parameter.ToString());
            if (color == null)
                return;
            this.CurrentColor = new SolidColorBrush((Color)color);
        }

        private void KeyIsPressed(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
                return;
            // Pressing Escape closes the dialog window opened by Button_Click_1. This handler is
            // attached only to that window.
            getColorWindow.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The click is left unhandled so it keeps routing to ancestor elements after the popup
            // closes.
            e.Handled = false;
            popup.IsOpen = false;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;

            AdvancedColorPickerDialog advancedColorPickerDialog = new AdvancedColorPickerDialog();

            // The window has no chrome, so it is moved by the dialog's DragDelta and closed by
            // Escape or by the dialog itself.
            this.getColorWindow = new Window()
            {
                Topmost = true,
                Content = advancedColorPickerDialog,
                WindowStyle = WindowStyle.None,
                AllowsTransparency = false,
                Background = new SolidColorBrush(Colors.MediumAquamarine),
                BorderThickness = new Thickness(0),
                Padding = new Thickness(0),
                WindowState = System.Windows.WindowState.Normal,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                SizeToContent = SizeToContent.WidthAndHeight
            };

            if (Mouse.LeftButton == MouseButtonState.Pressed && getColorWindow.IsVisible)
                getColorWindow.DragMove();
            getColorWindow.KeyUp += KeyIsPressed;

            advancedColorPickerDialog.DialogClosed += (localSender, localE) =>
            {
                getColorWindow.Close();

                // The cast assumes the dialog always raises DialogClosed with DialogEventArgs. A
                // Cancel result leaves the current color unchanged.
                DialogEventArgs dialogEventArgs = (DialogEventArgs)localE;
                if (dialogEventArgs.DialogResult == DialogResult.Cancel)
                    return;

                this.CurrentColor = dialogEventArgs.SelectedColor;
            };
            advancedColorPickerDialog.DragDelta += (localSender, localE) => { getColorWindow.DragMove(); };
            // ShowDialog blocks here until the DialogClosed handler or Escape closes the window.
            getColorWindow.ShowDialog();
        }


        public void Dispose()
        {
            // Replacing the self-reference means the control's bindings no longer resolve against
            // the control.
            DataContext = string.Empty;
        }
    }
}
