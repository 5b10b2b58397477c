/*
 * Filters and forwards events from the inner TextEdit to the protected virtual On... methods,
 * sends focus from the wrapper into the editor, and builds characters typed as Alt plus numpad
 * digits. The _input field links key-up, which collects the digits, and key-down of an Alt key,
 * which turns them into one character.
 */
using DevExpress.Xpf.Editors;
using System;
using System.Windows;
using System.Windows.Input;
using Velrinex.Client.Common.DataLayer.General;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.ControlsV2.TextBox
{
    public partial class TextBox
    {
        private void TextEdit_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (e == null) return;
            if (e.OldValue == e.NewValue) return;
            // Null and empty count as the same value, so going from null to an empty string raises
            // nothing.
            if (string.IsNullOrEmpty(e.OldValue?.ToString()) && string.IsNullOrEmpty(e.NewValue?.ToString())) return;

            OnEditValueChanged(e);
        }

        private void TextEdit_OnLoaded(object sender, RoutedEventArgs e)
        {
            var editCore = ((TextEdit)sender).EditCore;
            if (editCore != null)
                ((System.Windows.Controls.TextBox)editCore).CaretBrush = ColorUtils.ColorFromHex("#12A1FF");
        }

        private void TextEdit_OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            OnCompleted(e);
        }
        
        private void TextBox_GotFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // If focus is already moving to the inner editor, nothing more is done, so the focus
            // call below does not repeat this handler.
            if (e.NewFocus != null && e.NewFocus.Equals(TextEdit)) return;

            Dispatcher.BeginInvoke(new Action(() => ((TextEdit)sender).Focus()));
            TextEditOnGotFocus(e);
        }

        private void TextBox_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // A lost-focus event is raised only when focus has left the editor and all its parts.
            if (TextEdit.IsKeyboardFocusWithin) return;
            if (e.OldFocus == null) return;
            if (e.OldFocus.Equals(TextEdit)) return;

            TextEditOnLostFocus(e);
        }

        private string _input = string.Empty;
        private void TextEdit_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                // Backspace or Delete on a value that is already blank still reports a change with
                // empty old and new values, which the filter in the change handler would otherwise
                // block.
                if (string.IsNullOrWhiteSpace(EditValue?.ToString()))
                    OnEditValueChanged(new EditValueChangedEventArgs(string.Empty, string.Empty));
            }

            var altKey = e.Key == Key.System ? e.SystemKey : e.Key;
            if (altKey != Key.LeftAlt && altKey != Key.RightAlt) return;

            // At least two digits are needed. For example, collected digits "65" give code 65,
            // which is inserted at the caret, and the caret then moves one place right.
            if (int.TryParse(_input, out var code) && _input.Length > 1)
            {
                var character = (char)code;
                var cursor = TextEdit.CaretIndex;
                TextEdit.Text = TextEdit.Text.Insert(cursor, character.ToString());
                TextEdit.CaretIndex = cursor + 1;
                e.Handled = true;
            }

            _input = string.Empty;
        }

        private void TextEdit_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.Alt) return;
            var key = e.SystemKey;
            var keyStr = key.ToString();
            // The key name ends in its digit, so NumPad7 adds "7".
            if (key >= Key.NumPad0 && key <= Key.NumPad9) _input += keyStr[^1..];
        }

        private void TextEdit_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (e.Key != Key.Enter) return;
                if (e.Handled) return;
                if (e.IsRepeat) return;
                OnEnterPress(e);
            });
        }

        public void Focus()
        {
            TextEdit.Focus();
        }
    }
}
