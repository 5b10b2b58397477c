/*
 * Reports edits of the field to subscribers of textChangedHandler, checks e-mail fields when their
 * editor loses the focus, and turns the editor's text into a field value. Both change handlers set
 * Changed and notify subscribers only once isInitialized is true. GetSolvedValue parses the text
 * with ExpressionSolver and, for Double fields, formats the result through
 * ConvertDoubleToFieldValue. The e-mail check waits until the application is idle, lets the border
 * flicker red, then sets it to a grey one-pixel border.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Mail = System.Net.Mail;
using WinColor = System.Windows.Media.Color;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
    {
        private void OnRoutedEvent(object sender, RoutedEventArgs e)
        {
            // A routed event carries no text-change details, so RaiseTextChanged wraps it in new
            // TextChangedEventArgs with UndoAction.None.
            RaiseTextChanged(e);
        }
        private void RaiseTextChanged(RoutedEventArgs e)
        {
            // Edits made before registration finishes are not reported and do not set
            // Changed.
            if (!isInitialized)
            {
                return;
            }
            Changed = true;
            // Copying the delegate to a local keeps it from turning null between the check and the
            // call if a subscriber detaches meanwhile.
            TextChangedEventHandler handler = textChangedHandler;
            if (handler != null)
            {
                handler(this, new TextChangedEventArgs(e.RoutedEvent, UndoAction.None));
            }
        }
        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            if (isInitialized)
            {
                Changed = true;
                if (textChangedHandler != null)
                {
                    // Unlike RaiseTextChanged, the text box's own event arguments are passed on
                    // unchanged.
                    textChangedHandler(this, e);
                }
            }
        }
        async void TextBoxValue_LostFocus(object sender, RoutedEventArgs e)
        {
            if (textBox != null)
            {
                if (this.dataField.ControlType == eControlType.EMail)
                {
                    // The text counts as flawed when the normalized address that MailAddress
                    // prints differs in length from what was typed.
                    if (new System.Net.Mail.MailAddress(await OnValueRequested()).ToString().Length != textBox.Text.Length)
                    {
                        // An empty action queued at ApplicationIdle priority and then awaited
                        // makes the flicker start only after the dispatcher has finished its
                        // pending work; a cancelled operation ends the wait.
                        var dispatcherOp = Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() => { }));
                        if (dispatcherOp != null)
                        {
                            try
                            {
                                await dispatcherOp;
                            }
                            catch (TaskCanceledException)
                            {
                                // It's ok to ignore this exception.
                            }
                        }
                        Border border = (Border)textBox.Template.FindName("Bd", textBox);
                        // With the 250 ms step, 2250 ms gives nine steps (elapsed 0 to 2000);
                        // steps 0, 2, 4, 6 and 8 show red, so the border is red five times.
                        await AnimateRedErrorFlickerOnControlBorder(this.textBox, 2250);
                        // This fixed grey brush and thickness replace whatever border the flicker
                        // restored.
                        border.BorderBrush = new System.Windows.Media.SolidColorBrush(WinColor.FromRgb(0xAB, 0xAD, 0xB3)); ;
                        border.BorderThickness = new Thickness(1);
                    }
                }
            }
        }
        public object GetSolvedValue()
        {
            if (textBox == null)
            {
                return Value;
            }
            // Double fields pass a non-null separator flag, so ConvertDoubleToFieldValue takes its
            // first branch and applies DecimalPlaces.
            if (dataField.Type == eFieldType.Double)
            {
                return ConvertDoubleToFieldValue(ExpressionSolver.ConvertTextToFieldValue(textBox.Text, Field.Type, ControlType), dataField.DecimalPlaces, true);
            }
            return ExpressionSolver.ConvertTextToFieldValue(textBox.Text, Field.Type, ControlType);
        }
        public string ConvertDoubleToFieldValue(object value, object decimalPlaces, object thousandSeparator)
        {
            double number;
            // With both options set, the format is "N" plus the decimal count; for example, 2 and
            // 1234.5 give "1,234.50" in an en-US culture. Null or blank values give an empty
            // string.
            if (decimalPlaces != null && thousandSeparator != null)
            {
                if (value == null)
                {
                    return String.Empty;
                }
                if (value.ToString().Trim() == String.Empty)
                {
                    return String.Empty;
                }
                number = Convert.ToDouble(value);
                string decimalPlacesString = Convert.ToString(decimalPlaces);
                return number.ToString("N" + decimalPlacesString);
            }
            if (decimalPlaces != null)
            {
                int decimalPlacesAsInt = Convert.ToInt32(decimalPlaces);
                // A count of zero or less falls through to "N0"; for example, 1234.4 becomes
                // "1,234".
                if (decimalPlacesAsInt > 0)
                {
                    string strDecimalPlace = new string('0', decimalPlacesAsInt);
                    number = Convert.ToDouble(value);
                    return number.ToString("N" + strDecimalPlace);
                }
                number = Convert.ToDouble(value);
                return number.ToString("N0");
            }
            // Without either option, the value is returned as plain text and no number formatting
            // is applied.
            if (thousandSeparator == null)
            {
                return Convert.ToString(value);
            }
            // Only when a thousand separator is requested, a null or empty string is shown as "0".
            if (value == null || (value as string) == String.Empty)
            {
                number = 0;
                return number.ToString("N0");
            }
            number = Convert.ToDouble(value);
            return number.ToString("N0");
        }

        /// <summary>
        /// The text the field's editor holds, as the e-mail check reads it when the editor loses
        /// the focus.
        /// </summary>
        private Task<string> OnValueRequested()
        {
            return Task.FromResult(textBox?.Text ?? string.Empty);
        }

        /// <summary>
        /// Lets the border of the control's template ("Bd") flicker red for the given time; the
        /// caller sets the border it keeps afterwards.
        /// </summary>
        private async Task AnimateRedErrorFlickerOnControlBorder(Control control, int milliseconds)
        {
            // If there is no template, no element named "Bd", or that element is not a Border, no
            // animation runs.
            if (control.Template?.FindName("Bd", control) is not Border border)
            {
                return;
            }
            var red = new System.Windows.Media.SolidColorBrush(WinColor.FromRgb(255, 0, 0));
            var original = border.BorderBrush;
            const int interval = 250;
            for (int elapsed = 0; elapsed < milliseconds; elapsed += interval)
            {
                border.BorderBrush = (elapsed / interval) % 2 == 0 ? red : original;
                await Task.Delay(interval);
            }
            // Restoring the brush keeps the border from staying red when the time is not a whole
            // multiple of the step.
            border.BorderBrush = original;
        }
    }
}
