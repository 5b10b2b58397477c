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
        async Task LoadFieldAsync(cField field)
        {
            // An empty ApplicationIdle dispatch is awaited so that pending layout and template
            // work finish before the control is changed. If the dispatcher shuts down first, the
            // operation is cancelled, and that is ignored.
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
            // The field is stored before the BIT branch, because the checkbox set-up reads from
            // it.
            this.dataField = field;
            if (textBox != null)
            {
                if (field.Type == eFieldType.Boolean)
                {
                    RowDefinition rd = CheckboxRow;
                    GridLength rh = rd.Height;
                    FrameworkElementFactory panelFactory = new FrameworkElementFactory(typeof(VirtualizingStackPanel));
                    panelFactory.SetValue(VirtualizingStackPanel.ScrollUnitProperty, ScrollUnit.Pixel);

                    cField valueField = new cField();

                    // The caption without spaces becomes the value field's name, and the checkbox
                    // row's current height is passed along.
                    valueField.Init(field.Caption.Replace(" ", ""), eFieldType.Integer, true, false, (int)rh.Value);
                    ValueSelectTemplate<int> vixEdit = new ValueSelectTemplate<int>();
                    // The checkbox starts checked only when the text is exactly "1". Any other
                    // text, including "true", starts it unchecked.
                    vixEdit.Init(null, valueField, new List<int> { 0, 1 }, new List<string> { "False", "True" }, true, valueAsObject: textBox.Text.Equals("1"));
                    vixEdit.Name = "CheckboxLegacyField";
                    vixEdit.Margin = margin;

                    ControlTemplate template = new ControlTemplate(typeof(ContentPresenter));
                    template.VisualTree = panelFactory;
                    ItemsPanelTemplate = template;

                    var list = new List<IXPFComponent> { vixEdit };
                    AddListVariableToContainingPanel(list);
                    MainContainer.Children.Add(vixEdit);
                    // The checkbox takes the text box's grid cell before the text box is removed.
                    Grid.SetRow(vixEdit, Grid.GetRow(textBox));
                    Grid.SetColumn(vixEdit, Grid.GetColumn(textBox));
                    MainContainer.Children.Remove(textBox);
                    // With textBox null, the other members skip text handling, and GetSolvedValue
                    // returns Value instead.
                    textBox = null;
                    isInitialized = FormulaHandler.Instance.RegisterFormulaCompatibleComponent(this);
                }
            }
            isInitialized = FormulaHandler.Instance.RegisterFormulaCompatibleComponent(this);
        }
        private void OnRoutedEvent(object sender, RoutedEventArgs e)
        {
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
                    // MailAddress throws a FormatException on malformed text. When the text
                    // parses, a length difference means the normalized address differs from what
                    // was typed, for example because of surrounding whitespace or a display name.
                    if (new Mail.MailAddress(await OnValueRequested()).ToString().Length != textBox.Text.Length)
                    {
                        // Waiting for idle lets the text box template be applied, so its "Bd" part
                        // can be found.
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
                        await AnimateRedErrorFlickerOnControlBorder(this.textBox, 2250);
                        // After the flicker, the border goes back to the default gray at 1 pixel.
                        border.BorderBrush = new System.Windows.Media.SolidColorBrush(WinColor.FromRgb(0xAB, 0xAD, 0xB3)); ;
                        border.BorderThickness = new Thickness(1);
                    }
                }
            }
        }
        public void SolveTextBoxValue()
        {
            if (MainContainer == null)
            {
                return;
            }
            if (textBox == null)
            {
                return;
            }
            // Double fields are reformatted to the field's decimals with the group separator, so
            // the stored Value is a formatted string.
            if (dataField.Type == eFieldType.Double)
            {
                Value = ConvertDoubleToFieldValue(ExpressionSolver.ConvertTextToFieldValue(textBox.Text, Field.Type, ControlType), dataField.DecimalPlaces, true);
            }
            else
            {
                Value = ExpressionSolver.ConvertTextToFieldValue(textBox.Text, Field.Type, ControlType);
            }
        }

        public object GetSolvedValue()
        {
            if (textBox == null)
            {
                return Value;
            }
            if (dataField.Type == eFieldType.Double)
            {
                return ConvertDoubleToFieldValue(ExpressionSolver.ConvertTextToFieldValue(textBox.Text, Field.Type, ControlType), dataField.DecimalPlaces, true);
            }
            return ExpressionSolver.ConvertTextToFieldValue(textBox.Text, Field.Type, ControlType);
        }
        /// <summary>
        /// Converts a value into display text using "N" number formatting, which follows the
        /// current culture. For example, 1234.5 with decimalPlaces 2 and a separator gives
        /// "1,234.50" in en-US.
        /// </summary>
        public string ConvertDoubleToFieldValue(object value, object decimalPlaces, object thousandSeparator)
        {
            double number;
            if (decimalPlaces != null && thousandSeparator != null)
            {
                // Null or blank input gives an empty string here rather than a number.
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
                if (decimalPlacesAsInt > 0)
                {
                    string strDecimalPlace = new string('0', decimalPlacesAsInt);
                    number = Convert.ToDouble(value);
                    return number.ToString("N" + strDecimalPlace);
                }
                number = Convert.ToDouble(value);
                return number.ToString("N0");
            }
            // When neither option is given, the value is returned as plain text without any number
            // formatting.
            if (thousandSeparator == null)
            {
                return Convert.ToString(value);
            }
            // With only the separator option, null or empty input shows as "0" instead of blank.
            if (value == null || (value as string) == String.Empty)
            {
                number = 0;
                return number.ToString("N0");
            }
            number = Convert.ToDouble(value);
            return number.ToString("N0");
        }
        public async Task<bool> Validate()
        {
            // Auto-increment fields, fields with a default value and nullable fields always pass,
            // and no border change is made for them.
            if (dataField.autoinc || dataField.defaultValue.Length > 0 || dataField.isNullable)
            {
                return true;
            }
            // The idle wait below happens after validation, so the template border is available
            // when it is restyled.
            bool validated = await dataField.Validate(textBox.Text);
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
            if (validated == false)
            {
                Border border = (Border)textBox.Template.FindName("Bd", textBox);
                AnimateRedErrorFlickerOnControlBorder(this.textBox, 2250);
                // The failing field keeps a red 2-pixel border until it validates again.
                border.BorderBrush = new System.Windows.Media.SolidColorBrush(Color.FromRgb(255, 0, 0)); ;
                border.BorderThickness = new Thickness(2);
            }
            else
            {
                // A passing field gets the default gray 1-pixel border back, which clears any
                // earlier red.
                Border border = (Border)textBox.Template.FindName("Bd", textBox);
                border.BorderBrush = new System.Windows.Media.SolidColorBrush(Color.FromRgb(0xAB, 0xAD, 0xB3)); ;
                border.BorderThickness = new Thickness(1);
            }
            return validated;
        }
    }
}
