/*
 * Shows a modal choice dialog. The constructor fills the title and caption, wraps each given
 * string in a ComboBoxItemString and preselects the first entry. Callers read SelectedItemIndex
 * after the dialog closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class WindowSelectionBoxInput : Window
{
    private List<WindowSelectionBoxInput.ComboBoxItemString> _items;
    private int _selectedItemIndex;

    public List<WindowSelectionBoxInput.ComboBoxItemString> Items
    {
        get => this._items;
        set => this._items = value;
    }

    public int SelectedItemIndex
    {
        get => this._selectedItemIndex;
        set => this._selectedItemIndex = value;
    }

    public WindowSelectionBoxInput(string title, string message, IEnumerable<string> items)
    {
        this.InitializeComponent();
        Portable.Component.Util.GetUITextData(title, this.labelTitle.Content as TextBlock);
        Portable.Component.Util.GetUITextData(message, this.labelCaption.Content as TextBlock);
        this.DataContext = this;
        this.Items = items.Select(item => new WindowSelectionBoxInput.ComboBoxItemString()
        {
            ValueString = item
        }).ToList();
        this.cmbItems.SelectedIndex = 0;
        Portable.Component.Util.SetLanguage(this.buttonOk, Portable.Component.Util.GetTranslation("MSG0191"));
        Portable.Component.Util.SetLanguage(this.buttonCancel, Portable.Component.Util.GetTranslation("MSG0308"));
    }

    private void ButtonOk_Click(object sender, RoutedEventArgs e)
    {
        // Stores a one-based index: picking the first entry gives 1 and the third gives 3. If the
        // combo box has no selection (SelectedIndex -1), the result is 0.
        this.SelectedItemIndex = this.cmbItems.SelectedIndex + 1;
        this.DialogResult = true;
    }

    private void ButtonCancel_Click(object sender, RoutedEventArgs e)
    {
        // -1 marks cancellation, which the OK path, giving 0 or higher, never produces.
        this.SelectedItemIndex = -1;
        this.DialogResult = false;
    }

    /// <summary>
    /// Holds one item string. The constructor creates one per input string, keeping the input
    /// order.
    /// </summary>
    public class ComboBoxItemString
    {
        public string ValueString { get; set; }
    }
}
