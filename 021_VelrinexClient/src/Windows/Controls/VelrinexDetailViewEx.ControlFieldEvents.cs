/*
 * Wires and handles the events of the detail view's control fields, and sets which controls are
 * visible. WireControlFieldEvents attaches focus, lost-focus, text-change and validation handlers.
 * On focus, a selection box gets its read-only state and link button worked out; on lost focus,
 * that state is reset. Text edits are copied back into the control field's Text, and validation
 * evaluates the field's expression with mXparser and writes the result into the input.
 * UpdateControlVisibility shows every control in customization mode and otherwise only the listed
 * buttons.
 */
namespace Velrinex.Client.Windows.Controls;

using Log = Velrinex.Client.Common.Logging.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Database;
using Velrinex.Client.Common;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.ServerConnector;
using Common.Utils;
using Client.Common.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
{
    /// <summary>
    /// Resets a selection box when its field loses focus: link button hidden, editable, drop-down
    /// closed. Other control types and fields without a box are left unchanged.
    /// </summary>
    private void UpdateControlFieldState(object sender, RoutedEventArgs e)
    {
        if (sender is not VelrinexControlField controlField)
            return;

        if (controlField.ControlType != eControlType.Selectionbox)
            return;

        var selectionBox = controlField.SelectionBox;
        if (selectionBox == null)
            return;

        selectionBox.ShowLinkButton = false;
        selectionBox.IsReadOnly = false;
        selectionBox.IsDropDownOpen = false;
    }

    /// <summary>
    /// Runs only when the field's Validierung rule is non-empty. That rule is evaluated as a math
    /// expression, for example "2+3" gives "5".
    /// </summary>
    private async Task MyTextBox_ControlFieldValidate(VelrinexControlField controlField)
    {
        switch (controlField.GetInputfield())
        {
            case TextBox myTextBox when myTextBox.Tag is cField field:
                if (!(field.Validierung == string.Empty || field.Validierung == null || controlField.Validierung.Trim() == string.Empty))
                {
                    string result = string.Empty;

                    // Any exception is swallowed and leaves result empty, so a failing expression
                    // leaves the input untouched.
                    try
                    {
                        var expression = new org.mariuszgromada.math.mxparser.Expression(controlField.Validierung.Trim());
                        result = expression.calculate().ToString();
                    }
                    catch
                    {
                    }

                    if (result != string.Empty)
                    {
                        // A single-line box has its whole text replaced by the computed value.
                        controlField.Text = result;
                    }
                }
                break;
            // Langtext
            case System.Windows.Controls.RichTextBox richTextBox when richTextBox.Tag is cField field:
                if (!(field.Validierung == string.Empty || field.Validierung == null || controlField.Validierung.Trim() == string.Empty))
                {
                    string result = string.Empty;

                    try
                    {
                        var expression = new org.mariuszgromada.math.mxparser.Expression(controlField.Validierung.Trim());
                        result = expression.calculate().ToString();
                    }
                    catch
                    {
                    }

                    // A rich text box gets the value appended, so its existing content is kept.
                    if (result != string.Empty)
                    {
                        ((System.Windows.Controls.RichTextBox)controlField.GetInputfield()).AppendText(result);
                    }
                }
                break;
        }
    }

    private async void MyTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // The sender's Tag must hold the owning control field, which receives the input's current
        // text.
        switch (sender)
        {
            // Langtext
            case System.Windows.Controls.RichTextBox richTextBox when richTextBox.Tag is VelrinexControlField controlField && controlField.GetInputfield() is RichTextBoxEx richTextBoxEx:
                controlField.Text = richTextBoxEx.Text;
                break;
            case System.Windows.Controls.TextBox textBox when textBox.Tag is VelrinexControlField controlField:
                controlField.Text = textBox.Text;
                break;
        }
    }

    private void MyTextBox_GotFocus(object sender, RoutedEventArgs e)
    {
        Log.Debug(this, $"{sender}", null);
        // Records the sender as the active control before any selection-box handling.
        ActiveControl = sender;

        var controlField = sender as VelrinexControlField;
        cField? field = controlField?.Field;
        string text = string.Empty;

        // Keeps the box editable when nothing is displayed, the user has typed filter text and the
        // field has no validation rule. Otherwise it is read-only for the "<new>" value or while
        // editing is locked.
        bool IsSelectionReadOnly(VelrinexSelectionbox selectionBox, string value)
        {
            if (string.IsNullOrWhiteSpace(selectionBox.DisplayedText)
                && selectionBox.FiltertextBox.Text != string.Empty
                && string.IsNullOrWhiteSpace(field?.Validierung))
            {
                return false;
            }

            return value == "<new>" || isEditLocked;
        }

        // For a read-only field, only the box's read-only flag is recomputed. The check below then
        // returns before the link button is touched.
        if (controlField != null && controlField.ControlType == eControlType.Selectionbox && controlField.IsReadonly)
        {
            if (controlField.SelectionBox.Value != null)
                text = controlField.SelectionBox.Value.ToString();

            controlField.SelectionBox.IsReadOnly = IsSelectionReadOnly(controlField.SelectionBox, text);
        }

        if (controlField == null || controlField.ControlType != eControlType.Selectionbox || controlField.IsReadonly)
            return;

        var mySelectionBox = controlField.SelectionBox;
        // Both settings are cleared first, so the values set below always start from a reset
        // state.
        mySelectionBox.ShowLinkButton = false;
        mySelectionBox.IsReadOnly = false;

        bool showLinkButton = true;
        text = string.Empty;

        if (mySelectionBox.Value != null)
            text = mySelectionBox.Value.ToString();

        // An empty value hides the link button, since there is no record to link to.
        if (text == string.Empty && !EmptyValueKeys.Contains(text))
            showLinkButton = false;

        mySelectionBox.ShowLinkButton = showLinkButton;
        mySelectionBox.IsReadOnly = IsSelectionReadOnly(mySelectionBox, text);
    }

    /// <summary>
    /// Values of a selection box that stand for "no record": the empty record key.
    /// </summary>
    private static readonly HashSet<string> EmptyValueKeys = new HashSet<string> { Guid.Empty.ToString() };

    private void WireControlFieldEvents(VelrinexControlField field)
    {
        field.GotFocus += MyTextBox_GotFocus;
        field.LostFocus += UpdateControlFieldState;
        field.TextChanged += MyTextBox_TextChanged;
        field.ControlFieldValidate += MyTextBox_ControlFieldValidate;
        // Lets the field take keyboard focus with Tab, so the GotFocus handler above can run.
        field.IsTabStop = true;
    }

    private void UpdateControlVisibility(Control control)
    {
        // In customization mode every control is shown, and its enabled state is left as it is.
        if (layoutControl.IsCustomization)
        {
            control.Visibility = Visibility.Visible;
        }
        else if (buttons == null || buttons.Contains(control))
        {
            control.Visibility = Visibility.Visible;
            control.IsEnabled = true;
        }
        else
        {
            // Controls outside the list are collapsed and disabled, so they take no space and no
            // input.
            control.Visibility = Visibility.Collapsed;
            control.IsEnabled = false;
        }
    }

}
