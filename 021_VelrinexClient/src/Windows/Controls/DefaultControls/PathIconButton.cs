using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Velrinex.Client.Windows.Controls.DefaultControls.ControlFieldHelpers.Converters;
using Velrinex.Client.Windows.Controls.DefaultControls.Viewmodels;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    /// <summary>
    /// A button of the input windows that shows the path icon named by ButtonPathIconKey, drawn in
    /// the button's foreground. A key with no path markup keeps the button's content as it is.
    /// </summary>
    public class PathIconButton : Button
    {
        private static readonly IconKeyToGeometryConverter IconConverter = new IconKeyToGeometryConverter();

        public static readonly DependencyProperty ButtonPathIconKeyProperty = DependencyProperty.Register(
            nameof(ButtonPathIconKey), typeof(ButtonPathIconKeys?), typeof(PathIconButton), new PropertyMetadata(null, OnButtonPathIconKeyChanged));

        public ButtonPathIconKeys? ButtonPathIconKey
        {
            get => (ButtonPathIconKeys?)GetValue(ButtonPathIconKeyProperty);
            set => SetValue(ButtonPathIconKeyProperty, value);
        }

        private static void OnButtonPathIconKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (PathIconButton)d;
            if (IconConverter.Convert(e.NewValue, typeof(Geometry), null, CultureInfo.CurrentCulture) is not Geometry geometry)
                return;

            var path = new Path
            {
                Data = geometry,
                Stretch = Stretch.Uniform
            };
            path.SetBinding(Shape.FillProperty, new Binding(nameof(Foreground)) { Source = button });
            button.Content = path;
        }
    }
}
