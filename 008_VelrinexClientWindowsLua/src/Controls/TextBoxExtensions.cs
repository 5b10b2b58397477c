using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// The select-all-on-focus switch of the plain WPF text box (LuaMultiLine.SelectAll), as the
    /// ControlsV2 text box has it: the setting applies on the next focus, nothing is selected at
    /// once.
    /// </summary>
    public static class TextBoxExtensions
    {
        private static readonly DependencyProperty SelectAllOnGotFocusProperty = DependencyProperty.RegisterAttached(
            "SelectAllOnGotFocus", typeof(bool), typeof(TextBoxExtensions), new PropertyMetadata(false, OnSelectAllOnGotFocusChanged));

        public static void SelectAll(this TextBox textBox, bool select)
        {
            textBox.SetValue(SelectAllOnGotFocusProperty, select);
        }

        private static void OnSelectAllOnGotFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not TextBox textBox)
                return;

            textBox.GotKeyboardFocus -= TextBoxGotKeyboardFocus;
            if ((bool)e.NewValue)
                textBox.GotKeyboardFocus += TextBoxGotKeyboardFocus;
        }

        private static void TextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
