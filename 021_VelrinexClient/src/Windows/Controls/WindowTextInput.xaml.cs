/*
 * Shows a modal text-entry dialog with an optional checkbox. The constructor fills the labels,
 * preloads the text box with preValue and sets the checkbox's visibility, label and initial state.
 * On OK the text is stored after ReplaceHTMLEntities, along with the checkbox state, and then
 * checked against ValidationCriteria. Only a passing or absent check closes the dialog with true.
 * Callers read InputText and IsChecked after it closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class WindowTextInput : Window
{
    private string _inputText;
    private bool _isChecked;
    /// <summary>
    /// Runs when ValidationCriteria rejects the text on OK. The dialog stays open afterwards, so
    /// the user can correct the entry.
    /// </summary>
    private Action _validationFailed;
    private Func<string, bool> _validationCriteria;

    public string InputText
    {
        get => this._inputText;
        set => this._inputText = value;
    }

    public bool IsChecked
    {
        get => this._isChecked;
        set => this._isChecked = value;
    }

    public Action ValidationFailed
    {
        get => this._validationFailed;
        internal set => this._validationFailed = value;
    }

    public Func<string, bool> ValidationCriteria
    {
        get => this._validationCriteria;
        internal set => this._validationCriteria = value;
    }

    /// <summary>
    /// The checkbox is hidden unless cbVisibility is passed. A null isCheckedText falls back to the
    /// translated default label.
    /// </summary>
    public WindowTextInput(
      string title,
      string inputText,
      string preValue,
      Visibility cbVisibility = Visibility.Hidden,
      string isCheckedText = null,
      bool isChecked = false)
    {
        this.InitializeComponent();
        Portable.Component.Util.GetUITextData(title, this.labelTitle);
        Portable.Component.Util.GetUITextData(inputText, this.labelCaption);
        this.textBoxInput.Text = preValue;
        // Focus followed by SelectAll means the first keystroke replaces the preset value instead
        // of appending to it.
        this.textBoxInput.Focus();
        this.textBoxInput.SelectAll();
        Portable.Component.Util.SetLanguage(this.buttonOk, Portable.Component.Util.GetTranslation("MSG0191"));
        Portable.Component.Util.SetLanguage(this.buttonCancel, Portable.Component.Util.GetTranslation("MSG0308"));
        this.setDefault.Visibility = cbVisibility;
        if (isCheckedText == null)
            isCheckedText = Portable.Component.Util.GetTranslation("MSG0473");
        Portable.Component.Util.GetUITextData(isCheckedText, this.setDefaultText);
        this.setDefault.IsChecked = isChecked;
    }

    private void ButtonOk_Click(object sender, RoutedEventArgs e)
    {
        // Both results are written before validation. After a rejected attempt they still hold
        // that attempt's values.
        this.InputText = this.textBoxInput.Text;
        this.InputText = Portable.Component.Util.ReplaceHTMLEntities(this.InputText);
        // IsChecked on a CheckBox is nullable, and an indeterminate (null) state is stored as
        // false.
        this.IsChecked = this.setDefault.IsChecked.GetValueOrDefault();
        Func<string, bool> validationCriteria = this.ValidationCriteria;
        // With no criteria set, any text is accepted, including an empty string.
        if (validationCriteria != null && !validationCriteria(this.InputText))
        {
            this.ValidationFailed?.Invoke();
        }
        else
        {
            this.DialogResult = true;
        }
    }

    private void ButtonCancel_Click(object sender, RoutedEventArgs e)
    {
        // Cancel does not touch InputText or IsChecked, so they keep whatever an earlier rejected
        // OK wrote, or their defaults.
        this.DialogResult = false;
    }
}
