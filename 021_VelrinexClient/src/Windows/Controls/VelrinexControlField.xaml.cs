/*
 * Wraps one of several inner editors (text box, text box with button, phone box, selection box,
 * combo box, rich text box, check box, date picker, password box, syntax editor) so form code can
 * read and set its read-only state and font through one control. Each accessor works on the first
 * non-null editor in its own fixed order, and the getter and setter check selection box and text
 * box in opposite orders.
 */
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Windows;
using System.Windows.Controls;


namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
{
    /// <summary>
    /// Read-only state goes to the first non-null editor only; with no editor present the getter
    /// yields false and the setter, beyond hiding the required marker, does nothing.
    /// </summary>
    public bool IsReadonly
    {
        get
        {
            if (this.textBoxWithButton != null)
                return this.textBoxWithButton.IsReadOnly;
            if (this.phoneBox != null)
                return this.phoneBox.IsReadOnly;
            if (this.SelectionBoxValue != null)
                return this.SelectionBoxValue.IsReadOnly;
            if (this.textBox != null)
                return this.textBox.IsReadOnly;
            if (this.comboBox != null)
                return this.comboBox.IsReadOnly;
            // Check box and password box are read through their enabled flag, so a disabled one
            // reports as read-only.
            if (this.checkBox != null)
                return !this.checkBox.IsEnabled;
            if (this.rtfBox != null)
                return this.rtfBox.IsReadOnly;
            if (this.dateTimePicker != null)
                return this.dateTimePicker.IsReadOnly;
            if (this.passwordBox != null)
                return !this.passwordBox.IsEnabled;
            if (this.syntaxEditor != null)
                return this.syntaxEditor.IsDocumentReadOnly;
            return false;
        }
        set
        {
            // Setting true hides the required-field marker, but setting false leaves it collapsed,
            // so showing it again is up to the caller.
            if (value)
                this.GridRequired.Visibility = Visibility.Collapsed;
            if (this.textBoxWithButton != null)
            {
                this.textBoxWithButton.IsReadOnly = value;
                // Light gray marks a read-only field and white an editable one; border and
                // background get the same brush so the border blends into the fill.
                var brush = this.textBoxWithButton.IsReadOnly ? System.Windows.Media.Brushes.LightGray : System.Windows.Media.Brushes.White;
                this.textBoxWithButton.BorderBrush = brush;
                this.textBoxWithButton.Background = brush;
                return;
            }
            if (this.phoneBox != null)
            {
                this.phoneBox.IsReadOnly = value;
                var brush = this.phoneBox.IsReadOnly ? System.Windows.Media.Brushes.LightGray : System.Windows.Media.Brushes.White;
                this.phoneBox.BorderBrush = brush;
                this.phoneBox.Background = brush;
                return;
            }
            if (this.textBox != null)
            {
                this.textBox.IsReadOnly = value;
                var brush = this.textBox.IsReadOnly ? System.Windows.Media.Brushes.LightGray : System.Windows.Media.Brushes.White;
                this.textBox.BorderBrush = brush;
                this.textBox.Background = brush;
                return;
            }
            // Only the editor's own flag changes here; no brush is applied.
            if (this.SelectionBoxValue != null)
            {
                this.SelectionBoxValue.IsReadOnly = value;
                return;
            }
            if (this.comboBox != null)
            {
                this.comboBox.IsReadOnly = value;
                this.comboBox.Background = value ? System.Windows.Media.Brushes.LightGray : System.Windows.Media.Brushes.White;
                return;
            }
            if (this.rtfBox != null)
            {
                this.rtfBox.IsReadOnly = value;
                this.rtfBox.Background = value ? System.Windows.Media.Brushes.LightGray : System.Windows.Media.Brushes.White;
                return;
            }
            if (this.checkBox != null)
            {
                // Clearing the tab stop as well keeps keyboard navigation from landing on a
                // control that cannot change.
                this.checkBox.IsEnabled = !value;
                this.checkBox.IsTabStop = !value;
                return;
            }
            if (this.dateTimePicker != null)
            {
                this.dateTimePicker.IsReadOnly = value;
                return;
            }
            if (this.passwordBox != null)
            {
                this.passwordBox.IsEnabled = !value;
                this.passwordBox.IsTabStop = !value;
                return;
            }
            // As the last branch, the syntax editor needs no early return.
            if (this.syntaxEditor != null)
            {
                // Each change is logged at debug level with the new value.
                Velrinex.Client.Common.Logging.Log.Debug(this, $"Changing read-only state of editor: {value}", null, "Control field");
                this.syntaxEditor.IsDocumentReadOnly = value;
                var brush = value ? System.Windows.Media.Brushes.LightGray : System.Windows.Media.Brushes.White;
                this.syntaxEditor.Background = brush;
                this.syntaxEditor.BorderBrush = brush;
            }
        }
    }

    /// <summary>
    /// The name is taken from and given to the control's FontFamily.
    /// </summary>
    public string FontName
    {
        get => this.FontFamily.ToString();
        set
        {
            // Setting the current name again, for example "Arial" when FontFamily already reads
            // "Arial", skips building a new FontFamily and so leaves the property untouched.
            if (this.FontFamily.ToString() != value)
                this.FontFamily = new System.Windows.Media.FontFamily(value);
        }
    }

}
