/*
 * Maps a field's control type to a concrete input control and forwards a character limit to it.
 * Setting ControlType first clears the existing control references, stores the new type, builds
 * the matching control through a switch, and finally refreshes the label. MaxLength is write-only
 * and its value is not stored, so it only reaches a control that already exists when it is set;
 * set ControlType before MaxLength.
 */
using System;
using System.Windows.Controls;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
    {
        /// <summary>
        /// Sets the maximum supported length of characters on the active input control
        /// </summary>
        public int MaxLength
        {
            set
            {
                // Only the first non-null control in the order phone box, button text box, ID text
                // box, plain text box receives the limit; if all four are null, the value is
                // dropped.
                if (phoneBox != null)
                    phoneBox.MaxLength = value;
                else if (textBoxWithButton != null)
                    textBoxWithButton.MaxLength = value;
                else if (textForIDs != null)
                    textForIDs.MaxLength = value;
                else if (textBox != null)
                    textBox.MaxLength = value;
            }
        }

        /// <summary>
        /// Specifies, which control should be used. To be used with combination with a Classic-Form.
        /// </summary>
        public Types.eControlType ControlType
        {
            get => controlType;
            set
            {
                // Assigning the current type again returns early, so the existing control is not
                // rebuilt.
                if (controlType == value)
                    return;

                // Runs before the new type is stored, so the switch below starts from cleared
                // control references.
                ClearControlReferences();
                controlType = value;

                switch (value)
                {
                    case Types.eControlType.Text:
                        // Text with a null or empty mask on the bound data field gets a plain text
                        // box; any other mask gets a masked text box.
                        if (string.IsNullOrEmpty(dataField.Mask))
                            InitializeTextBox(true);
                        else
                            CreateMaskedTextBox(true);
                        break;
                    case Types.eControlType.List:
                    case Types.eControlType.AutoFix:
                    case Types.eControlType.Percent:
                    case Types.eControlType.Eanupc:
                    case Types.eControlType.Time:
                    case Types.eControlType.Month:
                    case Types.eControlType.Year:
                    case Types.eControlType.MonthYear:
                        InitializeButtonTextBox();
                        break;
                    // Phone, PhoneList, Email and EmailList all get the phone box.
                    case Types.eControlType.Phonenumber:
                        InitializePhoneBox();
                        break;
                    case Types.eControlType.PhoneList:
                    case Types.eControlType.EMail:
                    case Types.eControlType.EmailList:
                        InitializePhoneBox();
                        break;
                    case Types.eControlType.Checkbox:
                        InitializeCheckBox();
                        break;
                    case Types.eControlType.Date:
                        InitializeDateTimePicker();
                        break;
                    case Types.eControlType.Zip:
                        CreateZipBox();
                        break;
                    case Types.eControlType.Currency:
                    case Types.eControlType.Number:
                        // Currency and Number build the same plain text box as the default branch.
                        InitializeTextBox(true);
                        break;
                    case Types.eControlType.TextAutomatic:
                        CreateAutoTextBox();
                        break;
                    case Types.eControlType.HTML:
                        CreateHtmlBox();
                        break;
                    case Types.eControlType.URL:
                        CreateWebLinkBox();
                        break;
                    case Types.eControlType.RTF:
                        InitializeRtfBox(true);
                        break;
                    case Types.eControlType.Picture:
                        InitializeImageViewer();
                        break;
                    case Types.eControlType.File:
                    case Types.eControlType.Value:
                        // File and Value build no input control in this setter; they only adjust
                        // button and label state, and the label update after the switch then runs
                        // a second time for them.
                        ConfigureButtonState();
                        UpdateLabelState();
                        break;
                    default:
                        InitializeTextBox(true);
                        break;
                }

                // Runs after every branch, so the label reflects whichever control was just built.
                UpdateLabelState();
            }
        }

    }
}
