/*
 * Adds extension methods that, by one flag, either focus a DevExpress TextEdit or WPF TextBox and
 * select all its text, or clear its selection.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using Clipboard = System.Windows.Clipboard;
using TextBox = System.Windows.Controls.TextBox;

namespace Velrinex.Client.Windows.ControlsV2;

public static class TextEditExtensions
{
    /// <param name="textEdit"></param>
    /// <param name="select">Set to `false` to select empty</param>
    public static void SelectAll(this TextEdit textEdit, bool select)
    {
        if (select)
        {
            // Focusing first means typing then replaces the whole selection; a null control skips
            // both calls.
            textEdit?.Focus();
            textEdit?.SelectAll();
        }
        else
        {
            // Start 0 and length 0 select nothing, leaving the caret at the beginning.
            textEdit.Select(0, 0);
        }
    }

    /// <param name="textBox"></param>
    /// <param name="select">Set to `false` to select empty</param>
    public static void SelectAll(this System.Windows.Controls.TextBox textBox, bool select)
    {
        if (select)
        {
            textBox?.Focus();
            textBox?.SelectAll();
        }
        else
        {
            // As in the TextEdit overload.
            textBox.Select(0, 0);
        }
    }
}
