/*
 * Event data carrying a dialog's result and a selected colour brush, both settable after
 * construction.
 */
namespace Velrinex.Client.Windows.Controls;

using System;
using System.Windows.Media;

public class DialogEventArgs : EventArgs
{
    private DialogResult _dialogResult;
    public DialogResult DialogResult { get => _dialogResult; set => _dialogResult = value; }

    /// <summary>
    /// Stays null until something assigns it.
    /// </summary>
    private SolidColorBrush _selectedColor;
    public SolidColorBrush SelectedColor { get => _selectedColor; set => _selectedColor = value; }
}
