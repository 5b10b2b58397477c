/*
 * Routes keys previewed by the email control: unmodified Tab and Shift+Tab both move focus to the
 * subject box, unmodified Escape closes the control, and every key then reaches the quick-access
 * handler. A helper attaches a desktop object by its name and content.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexEMail.xaml
    /// </summary>
    public partial class VelrinexEMail: UserControl, IDisposable
    {
        private async void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var modifiers = Keyboard.Modifiers;

            // Modifiers must match exactly, so Ctrl+Tab skips both branches and reaches only the
            // quick-access handler.
            if (modifiers == ModifierKeys.None)
            {
                var key = e.Key;
                if (key == Key.Tab)
                {
                    this.TextBoxSubject.Focus();
                    e.Handled = true;
                }
                else if (key == Key.Escape)
                {
                    await this.CloseAsync();
                    e.Handled = true;
                }
            }
            else if (modifiers == ModifierKeys.Shift)
            {
                if (e.Key == Key.Tab)
                {
                    this.TextBoxSubject.Focus();
                    e.Handled = true;
                }
            }

            // This runs even after Handled was set above.
            this.UserControl_QuickAccess(e);
        }

        private async void AttachDesktopObject(DesktopDoObject Item)
        {
            await AddAttachmentAsync(Item.Name, Item.Content);
        }
    }
}
