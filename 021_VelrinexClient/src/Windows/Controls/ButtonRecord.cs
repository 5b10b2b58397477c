/*
 * Extends the WPF Button with four string dependency properties that templates, styles and
 * bindings can read and set. Each one is registered with ButtonRecord as owner and an empty-string
 * default, and its CLR property only forwards to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public class ButtonRecord : Button
    {
        /// <summary>
        /// The string.Empty default makes an unset property read as empty text, not null.
        /// Registering the name with nameof keeps it matched to the wrapper property, which XAML
        /// binding relies on.
        /// </summary>
        public static readonly DependencyProperty HeaderHeaderProperty = DependencyProperty.Register(
            nameof(HeaderHeader), typeof(string), typeof(ButtonRecord), new PropertyMetadata(string.Empty));

        public string HeaderHeader
        {
            // XAML and bindings write through SetValue directly and skip this setter, so any logic
            // added to a wrapper would not run for them.
            get => (string) GetValue(HeaderHeaderProperty);
            set => SetValue(HeaderHeaderProperty, value);
        }

        public static readonly DependencyProperty ContentValueProperty = DependencyProperty.Register(
            nameof(ContentValue), typeof(string), typeof(ButtonRecord), new PropertyMetadata(string.Empty));

        public string ContentValue
        {
            get => (string) GetValue(ContentValueProperty);
            set => SetValue(ContentValueProperty, value);
        }


        public static readonly DependencyProperty HeaderContentProperty = DependencyProperty.Register(
            nameof(HeaderContent), typeof(string), typeof(ButtonRecord), new PropertyMetadata(string.Empty));

        public string HeaderContent
        {
            get => (string) GetValue(HeaderContentProperty);
            set => SetValue(HeaderContentProperty, value);
        }

        public static readonly DependencyProperty HeaderValueProperty = DependencyProperty.Register(
            nameof(HeaderValue), typeof(string), typeof(ButtonRecord), new PropertyMetadata(string.Empty));

        public string HeaderValue
        {
            get => (string) GetValue(HeaderValueProperty);
            set => SetValue(HeaderValueProperty, value);
        }
    }
}
