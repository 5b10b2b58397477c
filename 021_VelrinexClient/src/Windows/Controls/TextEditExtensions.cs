/*
 * Gives DevExpress TextEdit and WPF TextBox a SelectAll(bool): true focuses the editor, then
 * selects all its text; false collapses the selection to an empty range at the start.
 */
using DevExpress.Xpf.Editors;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public static class TextEditExtensions
{
    public static void SelectAll(this TextEdit textEdit, bool select)
    {
        if (!select)
        {
            // A zero-length range at index 0 clears any selection and puts the caret at the start,
            // without changing focus.
            textEdit.Select(0, 0);
        }
        else
        {
            textEdit?.Focus();
            textEdit?.SelectAll();
        }
    }

    public static void SelectAll(this TextBox textBox, bool select)
    {
        if (!select)
        {
            textBox.Select(0, 0);
        }
        else
        {
            // Focus is set before selecting, so the box holds focus once its whole text is
            // selected.
            textBox?.Focus();
            textBox?.SelectAll();
        }
    }
}
