/*
 * Handles closing the mail view and its keyboard shortcuts. Escape with no modifiers runs
 * CloseAsync, which first removes the files tied to the mail and then closes the element on the
 * Desktop. For a TMP view it asks before deleting the TMPPath folder; otherwise it deletes the
 * displayName file and the folder beside it with the same name. Ctrl+Return sends the mail and
 * Ctrl+T moves focus to the body.
 */
using Velrinex.Client.Windows.Basics;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexEMail : UserControl
    {
        private async Task CloseAsync()
        {
            if (this.TMP)
            {
                // Any answer other than Yes returns before CloseElement, so declining the deletion
                // keeps the view open.
                if (VelrinexMessageBox.Show(Properties.Resources.DeleteTemporaryFiles, MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
                {
                    return;
                }
                try
                {
                    if (!string.IsNullOrEmpty(this.TMPPath))
                    {
                        Directory.Delete(this.TMPPath, true);
                    }
                }
                catch (Exception e)
                {
                    // Deletion errors are only logged, and closing still goes ahead.
                    this.Log($"Error during mail processing.", e);
                }
            }
            else
            {
                try
                {
                    if (displayName.Length > 0)
                    {
                        File.Delete(displayName);
                        // For C:\mail\a.eml this gives C:\mail\a\, built by joining the parts with
                        // a backslash.
                        string folder = System.IO.Path.GetDirectoryName(displayName) + "\\" + System.IO.Path.GetFileNameWithoutExtension(displayName) + "\\";
                        string[] deleteFiles = Directory.GetFiles(folder);
                        Array.ForEach(deleteFiles, File.Delete);
                        // This delete is not recursive, so any subfolder makes it throw; the error
                        // is logged and the view still closes, leaving the folder in place.
                        Directory.Delete(folder);
                    }
                }
                catch (Exception e)
                {
                    this.Log($"Error during mail processing.", e);
                }
            }
            await Desktop.CloseElement(this, false, true);
        }

        protected override async void OnPreviewKeyDown(KeyEventArgs Args)
        {
            if (Args.Handled)
            {
                return;
            }
            ModifierKeys modifers = Keyboard.Modifiers;
            // Modifiers must match exactly, so Shift+Escape or Ctrl+Shift+T do nothing here.
            if (modifers == ModifierKeys.None)
            {
                if (Args.Key == Key.Escape)
                {
                    await CloseAsync();
                    Args.Handled = true;
                }
            }
            else if (modifers == ModifierKeys.Control)
            {
                Key key = Args.Key;
                if (key == Key.Return)
                {
                    await SendMailAsync(true);
                    Args.Handled = true;
                }
                else if (key == Key.T)
                {
                    MoveCaret();
                    Args.Handled = true;
                }
            }
        }

        /// <summary>
        /// Whether the view works on files in a temporary folder (TMPPath), which closing offers
        /// to delete.
        /// </summary>
        public bool TMP { get; set; }

        /// <summary>
        /// When a TMP view is closed and the user confirms, this folder is deleted with all its
        /// contents; a null or empty value skips the deletion.
        /// </summary>
        public string TMPPath { get; set; }

        /// <summary>
        /// Ctrl+T: puts the caret into the body text.
        /// </summary>
        private void MoveCaret()
        {
            bodyBox?.Focus();
        }
    }
}
