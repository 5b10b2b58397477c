/*
 * Wraps a text box together with a clickable icon and re-exposes the box's text, style, background
 * and events as properties and events of the control itself. Each text change is forwarded to
 * TextChanged and then decides whether the icon ButtonNew is shown. Clicks on the icon and on
 * Button both surface as ButtonClick. HideButton takes precedence over IsButtonAlwayVisible, which
 * in turn takes precedence over the non-blank-text rule.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für TextBoxWithButton.xaml
    /// </summary>
    public partial class TextBoxWithButton : UserControl
    {
        /// <summary>
        /// Backing field; it stays false until the property is set, since nothing initialises it.
        /// </summary>
        bool isButtonAlwayVisible;
        public bool IsButtonAlwayVisible { get => isButtonAlwayVisible; set
            { isButtonAlwayVisible = value;
                // Only switches the icon on; setting false leaves its visibility as is until the
                // next text change re-evaluates it.
                if(value)
                {
                    ButtonNew.Visibility = Visibility.Visible;
                }
            } }

        /// <summary>
        /// Hides the inherited Background so that one assignment colours the text box, the grid
        /// behind it and the control itself alike.
        /// </summary>
        public Brush Background { get => TextBoxInput.Background; set
            { 
                TextBoxInput.Background = value;
                GridMain.Background = value;
                base.Background = value;
            } }
        public ImageSource ButtonImage { get => this.ImageSource.Source; set => this.ImageSource.Source = value; }
        public string Text { get => this.TextBoxInput.Text; set => this.TextBoxInput.Text = value; }
        public bool IsReadOnly { get => this.TextBoxInput.IsReadOnly; set => this.TextBoxInput.IsReadOnly = value; }
        public int MaxLength { get => TextBoxInput.MaxLength; set => TextBoxInput.MaxLength = value; }
        public Style Style { get => TextBoxInput.Style; set => TextBoxInput.Style = value; }

        string styleKey;
        /// <summary>
        /// The key of the application resource that styles the text box (e.g. the file or directory
        /// box styles of the detail view).
        /// </summary>
        public string StyleKey { get => styleKey; set
            { styleKey = value;
                // Replaces the current text box style with the resource found under the given key.
                Style = (Style)Application.Current.Resources[value];
            } }

        bool hideButton;
        /// <summary>
        /// Hides the button and the icon for good: no text change shows the icon again.
        /// </summary>
        public bool HideButton { get => hideButton; set
            { hideButton = value;
                // Setting false shows nothing again directly; visibility is only recomputed on the
                // next text change.
                if (value)
                {
                    Button.Visibility = Visibility.Collapsed;
                    ButtonNew.Visibility = Visibility.Collapsed;
                }
            } }
        public TextBoxWithButton()
        {
            InitializeComponent();
            // The default style is applied here, so a later Style or StyleKey assignment overrides
            // it.
            TextBoxInput.Style = (Style)Application.Current.Resources[Tools.GlobalTextBoxControlWithBorder];
            TextBoxInput.VerticalAlignment = VerticalAlignment.Center;
            TextBoxInput.TextChanged += Input_TextInput;
            TextBoxInput.BorderBrush = Brushes.Transparent;
            // At construction the flag still holds its default false, so the else branch runs:
            // Button starts collapsed and the icon is hooked up but hidden until text appears.
            if (IsButtonAlwayVisible)
            {
                Button.Visibility = Visibility.Visible;
            }
            else
            {
                Button.Visibility = Visibility.Collapsed;
                ButtonNew.MouseDown += ButtonNew_MouseDown;
                ButtonNew.Cursor = Cursors.Hand;
                ButtonNew.Visibility = Visibility.Collapsed;
            }
        }

        private void ButtonNew_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ButtonClick?.Invoke(sender, e);
        }

        /// <summary>
        /// Parses a path-markup string, for example "M0,0 L10,10", into the geometry drawn by
        /// PathButton.
        /// </summary>
        public void SetPath(string path)
        {
            this.PathButton.Data = Geometry.Parse(path);
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ButtonClick?.Invoke(sender, e);
        }

        public event TextChangedEventHandler TextChanged;

        /// <summary>
        /// Subscribers are notified before the icon visibility is updated.
        /// </summary>
        private void Input_TextInput(object? sender, TextChangedEventArgs e)
        {
            TextChangedEventHandler? textChangedEventHandler = TextChanged;
            textChangedEventHandler?.Invoke(sender, e);
            if (HideButton)
                ButtonNew.Visibility = Visibility.Collapsed;
            else if (IsButtonAlwayVisible)
                ButtonNew.Visibility = Visibility.Visible;
            else
            {
                // Trimming keeps whitespace-only text blank: "   " collapses the icon, while " a"
                // shows it.
                if (TextBoxInput.Text.Trim() != string.Empty)
                    ButtonNew.Visibility = Visibility.Visible;
                else
                    ButtonNew.Visibility = Visibility.Collapsed;
            }
        }

        public event RoutedEventHandler ButtonClick;

        /// <summary>
        /// Each of these hides the base event of the same name and is raised only by the matching
        /// _Box handler below, which passes on the inner element's sender and arguments.
        /// </summary>
        public event RoutedEventHandler MouseDoubleClick;

        public event RoutedEventHandler GotKeyboardFocus;

        public event RoutedEventHandler PreviewMouseLeftButtonDown;

        public void SelectAll()
        {
            this.TextBoxInput.SelectAll();
        }

        /// <summary>
        /// Raises MouseDoubleClick for every mouse-down event routed to this handler, without
        /// checking the click count.
        /// </summary>
        private void MouseDown_Box(object sender, MouseButtonEventArgs e)
        {
            MouseDoubleClick?.Invoke(sender, e);
        }

        private void GotKeyboardFocus_Box(object sender, KeyboardFocusChangedEventArgs e)
        {
            GotKeyboardFocus?.Invoke(sender, e);
        }

        private void PreviewMouseLeftButtonDown_Box(object sender, MouseButtonEventArgs e)
        {
            PreviewMouseLeftButtonDown?.Invoke(sender, e);
        }
    }
}
