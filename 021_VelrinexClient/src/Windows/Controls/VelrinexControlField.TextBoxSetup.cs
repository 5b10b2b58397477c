/*
 * Builds the text-entry control shown in the field's InputField, either as a plain TextBox or as a
 * TextBoxWithButton, and wires it to handlers shared with the rest of the class for text changes,
 * focus, keys and clicks. The two click and focus handlers here work as a pair. OnEditorClicked
 * swallows the first mouse press on an unfocused editor and focuses it instead. The keyboard focus
 * that follows reaches OnTextBoxFocusChanged, which selects all the text. The first click
 * therefore selects the whole value rather than placing the caret.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont
    {

        /// <summary>
        /// With subscribeEvents false, the box is styled and placed but none of the handlers are
        /// attached, so it raises no edits or focus logic back into the field.
        /// </summary>
        private void InitializeTextBox(bool subscribeEvents)
        {
            textBox = new TextBox();
            textBox.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#FFA5A57E");
            textBox.Style = (Style)Application.Current.Resources["BasisVelrinexControleField"];
            if (subscribeEvents)
            {
                textBox.TextChanged += OnTextBoxTextChanged;
                textBox.LostFocus += TextBoxValue_LostFocus;
                textBox.GotFocus += TextBoxValue_GotFocus;
                textBox.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
                textBox.KeyUp += HandleTextKeyInput;
                textBox.MouseDoubleClick += OnTextBoxFocusChanged;
                textBox.GotKeyboardFocus += OnTextBoxFocusChanged;
                textBox.PreviewMouseLeftButtonDown += OnEditorClicked;
            }

            textBox.Padding = new System.Windows.Thickness(0, 0, 0, 4);
            textBox.BorderThickness = new System.Windows.Thickness(0);
            textBox.Margin = new System.Windows.Thickness(0);
            textBox.VerticalAlignment = VerticalAlignment.Center;
            textBox.Foreground = Brushes.Black;
            textBox.VerticalAlignment = VerticalAlignment.Bottom;
            textBox.Background = Brushes.Transparent;
            // In WPF a MaxLength of 0 means no limit, so a field whose Length is 0 accepts text of
            // any length.
            textBox.MaxLength = dataField.Length;
            textBox.FontFamily = SystemFonts.MessageFontFamily;
            InputField.Child = textBox;
        }

        /// <summary>
        /// Handles both TextBox and SyntaxEditor senders, since the same handler can be attached to
        /// either kind of editor.
        /// </summary>
        private void OnEditorClicked(object sender, RoutedEventArgs e)
        {
            TextBox textBoxSender = sender as TextBox;
            if (textBoxSender != null && !textBoxSender.IsKeyboardFocusWithin)
            {
                // Marking the press handled stops the default caret placement, so the select-all
                // done on focus is not undone by the click.
                e.Handled = true;
                textBoxSender.Focus();
            }

            SyntaxEditor syntaxEditorSender = sender as SyntaxEditor;
            if (syntaxEditorSender != null && !syntaxEditorSender.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                syntaxEditorSender.Focus();
            }
        }

        private void OnTextBoxFocusChanged(object sender, RoutedEventArgs e)
        {
            // For MouseDoubleClick the arguments are not focus arguments, so the cast yields null
            // and the text is selected.
            KeyboardFocusChangedEventArgs focusArgs = e as KeyboardFocusChangedEventArgs;
            // When focus is going to a MenuItem, the current selection is left unchanged.
            if (focusArgs != null && focusArgs.NewFocus is MenuItem)
            {
                return;
            }

            if (sender is TextBox tb)
            {
                tb.SelectAll();
            }
        }

        private void InitializeButtonTextBox()
        {
            TextBoxWithButton tb = new TextBoxWithButton();
            tb.Style = (Style)Application.Current.Resources["BasisVelrinexControleField"];
            tb.Background = Brushes.Transparent;
            textBoxWithButton = tb;

            tb.TextChanged += OnTextBoxTextChanged;
            tb.LostFocus += TextBoxValue_LostFocus;
            tb.GotFocus += TextBoxValue_GotFocus;
            tb.PreviewKeyDown += DetailViewLookup_SetDetailField_KeyUp;
            // Unlike the plain TextBox, this variant handles KeyDown with OnEditorKeyDown instead
            // of KeyUp with HandleTextKeyInput.
            tb.KeyDown += OnEditorKeyDown;
            tb.MouseDoubleClick += OnTextBoxFocusChanged;
            tb.GotKeyboardFocus += OnTextBoxFocusChanged;
            tb.PreviewMouseLeftButtonDown += OnEditorClicked;

            InputField.Child = tb;
            tb.FontFamily = SystemFonts.MessageFontFamily;
        }
    }
}
