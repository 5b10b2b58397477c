/*
 * Maps one field's value to and from whichever editor control its control type selects. A data
 * field, when present outside show-only mode, supplies the value the getter returns, and the
 * setter then changes nothing. Otherwise the getter reads the active control and converts its text
 * into a typed result or null. The setter normalises null and DBNull to an empty string before
 * writing into the control. Because several paths turn missing or unparsable input into a value
 * the getter reads back as null, a round trip through the setter and getter keeps emptiness.
 */
using System;
using Velrinex.Types;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField
    {
        public object Value
        {
            get
            {
                // A bound, editable field is read from the data field itself, so the editor
                // controls are consulted only in show-only mode or when no data field is attached.
                if (!OnlyShow && dataField != null)
                {
                    return dataField.Value;
                }

                switch (controlType)
                {
                    case eControlType.ListButtons:
                        // A relation container takes precedence over the typed text, so the result
                        // is its relation ID rather than what the text box shows.
                        if (RelationContainer != null)
                        {
                            return RelationContainer.RelationID;
                        }
                        return textBox.Text;
                    case eControlType.Number:
                        // An empty box gives null rather than zero, so "no number" stays distinct
                        // from 0.
                        if (textBox.Text == string.Empty)
                        {
                            return null;
                        }
                        if (dataField != null)
                        {
                            // The field type picks the numeric form: "12" becomes 12L for Integer
                            // or Long and 12m for Double. Any other type, or no data field,
                            // returns the raw text.
                            switch (dataField.Type)
                            {
                                case eFieldType.Integer:
                                case eFieldType.Long:
                                    return Convert.ToInt64(textBox.Text);
                                case eFieldType.Double:
                                    return Convert.ToDecimal(textBox.Text);
                            }
                        }
                        return textBox.Text;
                    case eControlType.Date:
                    case eControlType.DateTime:
                        // A picker without a date (MinValue, shown empty) reads as null.
                        if (dateTimePicker.SelectedDateTime.Date == DateTime.MinValue.Date)
                        {
                            return null;
                        }
                        return dateTimePicker.SelectedDateTime;
                    case eControlType.Phonenumber:
                        return phoneBox.Text;
                    case eControlType.EMail:
                    case eControlType.URL:
                    case eControlType.File:
                        return textBoxWithButton.Text;
                    case eControlType.Picture:
                        return imageViewer.Base64;
                    case eControlType.Time:
                        try
                        {
                            // Whitespace-only input counts as empty. Otherwise the text is
                            // normalised through TimeSpan, so " 1:30 " comes back as "01:30:00".
                            if (textBox.Text.Trim().Length <= 0)
                            {
                                return null;
                            }
                            TimeSpan time = TimeSpan.Parse(textBox.Text);
                            return time.ToString();
                        }
                        catch (Exception ex)
                        {
                            this.LogError("<unreadable>", ex, "hhh");
                            return null;
                        }
                    case eControlType.Password:
                        return passwordBox.Password;
                    case eControlType.Memo:
                        return textBox.Text;
                    case eControlType.Spin:
                        // The spin editor's value is returned as it stands, without the text
                        // conversions used for Number.
                        return NumericEdit.EditValue;
                    case eControlType.Checkbox:
                        return checkBox.IsChecked;
                    case eControlType.RTF:
                        return rtfBox.RtfText;
                    case eControlType.HTML:
                        return rtfBox.HtmlText;
                    case eControlType.Lua:
                    case eControlType.Sql:
                    case eControlType.Json:
                    case eControlType.Xml:
                    case eControlType.CSharp:
                    case eControlType.JavaScript:
                    case eControlType.CSS:
                    case eControlType.Markdown:
                        return syntaxEditor.Text;
                    default:
                        return textBox.Text;
                }
            }
            set
            {
                try
                {
                    // This mirrors the getter's first check: while a data field owns the value,
                    // writing to the controls is skipped. The finally block still sets
                    // isInitialized.
                    if (!OnlyShow && dataField != null)
                    {
                        return;
                    }

                    // isInitialized stays false for the whole write, and the finally block
                    // restores it even when a case throws.
                    isInitialized = false;
                    object newValue = value;
                    // From here on every case can call ToString on newValue without a null check,
                    // and the Time and Spin cases rely on this empty-string substitution.
                    if (value == null || value == DBNull.Value)
                    {
                        newValue = string.Empty;
                    }

                    switch (controlType)
                    {
                        case eControlType.ListButtons:
                            Text = newValue.ToString();
                            break;
                        case eControlType.Number:
                            if (dataField.Type != eFieldType.Double)
                            {
                                Text = newValue.ToString();
                            }
                            else if (newValue.ToString().Length == 0)
                            {
                                Text = string.Empty;
                            }
                            else if (dataField != null && dataField.Format == "<unreadable format>")
                            {
                                Text = ConvertDoubleToFieldValue(newValue, dataField.DecimalPlaces, true);
                            }
                            else if (dataField != null)
                            {
                                Text = ConvertDoubleToFieldValue(newValue, dataField.DecimalPlaces, true);
                            }
                            break;
                        case eControlType.Date:
                        case eControlType.DateTime:
                            // A string that fails TryParse leaves parsedDate at DateTime.MinValue,
                            // which the getter reads back as null. A null value arrives here as an
                            // empty string and takes that same path.
                            if (newValue is DateTime)
                            {
                                DateTime date = (DateTime)newValue;
                                dateTimePicker.SelectedDateTime = date;
                            }
                            else if (newValue is string)
                            {
                                DateTime parsedDate;
                                DateTime.TryParse((string)newValue, out parsedDate);
                                dateTimePicker.SelectedDateTime = parsedDate;
                            }
                            break;
                        case eControlType.Phonenumber:
                        case eControlType.EMail:
                        case eControlType.URL:
                        case eControlType.Memo:
                        case eControlType.File:
                            Text = newValue.ToString();
                            break;
                        case eControlType.Picture:
                            imageViewer.Base64 = newValue;
                            break;
                        case eControlType.Time:
                            try
                            {
                                // The reference comparison matches the string.Empty substituted
                                // above for null or DBNull, so a missing value clears the box.
                                // Anything else is converted to a TimeSpan and formatted.
                                Text = newValue == (object)string.Empty ? string.Empty : newValue.ToTimeSpan().ToTimeString();
                            }
                            catch (Exception ex)
                            {
                                this.LogError(ex, "hhh");
                                Text = string.Empty;
                            }
                            break;
                        case eControlType.Password:
                            passwordBox.Password = newValue.ToString();
                            break;
                        case eControlType.Spin:
                            // Integral values are handed over as text, while other values go
                            // through Convert.ToDecimal.
                            if (newValue is int || newValue is long || newValue is short)
                            {
                                NumericEdit.EditValue = newValue.ToString();
                            }
                            else if (value != null && value != DBNull.Value)
                            {
                                NumericEdit.EditValue = Convert.ToDecimal(newValue);
                            }
                            else
                            {
                                NumericEdit.Clear();
                            }
                            break;
                        case eControlType.Checkbox:
                            try
                            {
                                // An empty string (a null value) or text other than "True" or
                                // "False" makes Convert.ToBoolean throw. The catch then logs it
                                // and leaves the box unchecked.
                                checkBox.IsChecked = Convert.ToBoolean(newValue);
                            }
                            catch (Exception ex)
                            {
                                this.LogError(ex, "hhh");
                                checkBox.IsChecked = false;
                            }
                            break;
                        case eControlType.RTF:
                        case eControlType.HTML:
                            // The value is assigned as plain text, while the getter returns
                            // RtfText or HtmlText. What is read back is therefore the box's
                            // formatted form, not the exact string written.
                            rtfBox.PlainText = newValue.ToString();
                            break;
                        case eControlType.Lua:
                        case eControlType.Sql:
                        case eControlType.Json:
                        case eControlType.Xml:
                        case eControlType.CSharp:
                        case eControlType.JavaScript:
                        case eControlType.CSS:
                        case eControlType.Markdown:
                            syntaxEditor.Text = newValue.ToString();
                            break;
                    }
                }
                finally
                {
                    isInitialized = true;
                }
            }
        }
    }
}
