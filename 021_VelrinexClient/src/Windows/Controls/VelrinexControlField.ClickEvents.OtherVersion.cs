/*
 * Part of a form-designer field control: one method reloads the field's address data source from
 * the ASSETDOWNLOADS table with a filter, and the other reacts to a mouse event. The mouse handler
 * first awaits CloseAsync through DesignerCanvas.RunAsync, then clears the input border, then
 * copies the field's TabIndex onto the inner editor. That editor is picked by the sender's type,
 * or by which inner control exists.
 */
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    // Interaction logic for VelrinexControlField.xaml
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont
    {
        public async Task DateChanged_Sender()
        {
            this.LogDebug(nameof(DateChanged_Sender), null, string.Empty);
            // Without an address data source, nothing is loaded.
            if (FieldDataAdresse is not null)
            {
                var nestedFilter = new cFilter();
                nestedFilter.Comparisons.Add(new cFilterComparison("XFELD", eFieldComparison.IsEmpty, null));
                nestedFilter.Comparisons.Add(new cFilterComparison("VIRTUALDELETE", eFieldComparison.IsEmpty, null));
                cFilter Filter = new();
                // A record matches when both XFELD and VIRTUALDELETE are null (the nested filter),
                // or when one of the two columns holds the identifier checked below.
                Filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, nestedFilter));
                Filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "VIRTUALDELETE", eFieldComparison.Equal, Connector.User.Identifier));
                Filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "XFELD", eFieldComparison.Equal, Connector.Session.Identifier));
                // Loads asynchronously, passing this control as the first argument.
                await FieldDataAdresse.DataSource.LoadAsync(this, "ASSETDOWNLOADS", Filter, null, false);
            }
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it, and the TabIndex updates run
        /// only after RunAsync finishes.
        /// </summary>
        public async void EquipcontrolWithClickEvents(object? sender, MouseButtonEventArgs? e, eSupportedMouseEvent args)
        {
            this.LogDebug(nameof(EquipcontrolWithClickEvents), null, string.Empty);
            await DesignerCanvas.RunAsync(CloseAsync, false);
            InputField.BorderBrush = Brushes.Transparent;
            // The switch matches on the sender's runtime type, so tab order follows whichever
            // control raised the event.
            switch (sender)
            {
                case VelrinexSelectionbox:
                    // A null SelectionBoxControl leaves the tab order untouched.
                    if (SelectionBoxControl != null)
                        SelectionBoxControl.InputField.TabIndex = TabIndex;
                    break;
                case VelrinexComboBox:
                    ComboBoxValue.GetTextBox().TabIndex = TabIndex;
                    break;
                // A CheckBox gets only the border reset.
                case CheckBox:
                    break;
                default:
                    // The first non-null control in this order wins: textBoxWithButton, phoneBox,
                    // syntaxEditor, textBox.
                    if (textBoxWithButton != null)
                    {
                        textBoxWithButton.TextBoxInput.TabIndex = TabIndex;
                    }
                    else if (phoneBox != null)
                    {
                        phoneBox.TextBoxInput.TabIndex = TabIndex;
                    }
                    else if (passwordBox == null)
                    {
                        if (syntaxEditor != null)
                            syntaxEditor.TabIndex = TabIndex;
                        else if (textBox != null)
                            textBox.TabIndex = TabIndex;
                    }
                    break;
            }
        }
    }
}
