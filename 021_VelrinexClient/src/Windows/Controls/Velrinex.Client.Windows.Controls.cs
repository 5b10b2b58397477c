/*
 * Part of a form-designer control that registers its designer properties, passes tab order through
 * to whichever inner editor exists, and maps visibility and font settings. Tab order is read from
 * the first non-null inner element in a fixed priority order. Writes go to that same element and
 * also to the control itself. The font and visibility accessors take a group name and use
 * FindPropertyInfo to resolve a property by reflection, then read or write it on this instance.
 * For the "*" group, they use SelectionBoxValue directly while it is the current Content.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    using Velrinex.Client.Common.PluginAttribute;
    using Velrinex.Client.Windows.Controls.DefaultControls;
    using Velrinex.Forms;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Runtime.CompilerServices;
    using System.Data;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;

    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
    {

        /// <summary>
        /// Registers the designer properties, each with the category it is listed under: seven
        /// DataObject variants under "Data object", seven under "Misc", and Tag under "Other".
        /// </summary>
        public void InitalizeProperties() 
        {
            Properties.Add(new FormDesignerControlProperty("Data object", "DataObjectCheckBoxAndTextBox"));
            Properties.Add(new FormDesignerControlProperty("Data object", "DataObject"));
            Properties.Add(new FormDesignerControlProperty("Data object", "DataObjectComboBoxAndTextBox"));
            Properties.Add(new FormDesignerControlProperty("Data object", "DataObjectComboBoxAndTextBoxComboContent"));
            Properties.Add(new FormDesignerControlProperty("Data object", "DataObjectDateTimePickerAndTextBox"));
            Properties.Add(new FormDesignerControlProperty("Data object", "DataObjectMaxLetters"));
            Properties.Add(new FormDesignerControlProperty("Data object", "DataObjectOldValueReadonly"));
            Properties.Add(new FormDesignerControlProperty("Misc", "DataObjectPasswordBoxAndTextBox"));
            Properties.Add(new FormDesignerControlProperty("Misc", "DataObjectRTFBoxAndTextBox"));
            Properties.Add(new FormDesignerControlProperty("Misc", "DataObjectSyntaxEditorAndTextBox"));
            Properties.Add(new FormDesignerControlProperty("Misc", "DataObjectTextBox"));
            Properties.Add(new FormDesignerControlProperty("Misc", "DataObjectTextBoxAndCheckBox"));
            Properties.Add(new FormDesignerControlProperty("Misc", "DataObjectTextBoxAndComboBox"));
            Properties.Add(new FormDesignerControlProperty("Misc", "DataObjectTextBoxAndFileGrid"));

            Properties.Add(new FormDesignerControlProperty("Other", "Tag"));
        }

        /// <summary>
        /// Specifies whether a form is protected from the tab key
        /// </summary>
        public bool NoTabStop 
        { 
            // Backed by the isDirty field rather than IsTabStop, so this value does not change
            // with TabStop.
            get { return isDirty; }
            set { isDirty = value; }
        }

        public FormDesignerControlProperties Properties { get { return designerProperties; } set { designerProperties = value; } }

        public int TabIndex
        {
            // Returns the TabIndex of the first non-null inner element, checked in this order:
            // SelectionBoxValue, checkBox, passwordBox, rtfBox, DetailViewEx, textBox,
            // dateTimePicker, syntaxEditor. Only when all of them are null is the control's own
            // value returned. For example, if both checkBox and textBox exist, checkBox's index is
            // returned.
            get
            {
                if (SelectionBoxValue != null) 
                {
                    return SelectionBoxValue.TabIndex;
                }
                else if (checkBox != null)
                {
                    return checkBox.TabIndex;
                }
                else if (passwordBox != null)
                {
                    return passwordBox.TabIndex;
                }
                else if (rtfBox != null)
                {
                    return rtfBox.TabIndex;
                }
                else if (DetailViewEx != null)
                {
                    return DetailViewEx.TabIndex;
                }
                else if (textBox != null)
                {
                    return textBox.TabIndex;
                }
                else if (dateTimePicker != null)
                {
                    return dateTimePicker.TabIndex;
                }
                else if (syntaxEditor != null)
                {
                    return syntaxEditor.TabIndex;
                }
                else 
                {
                    return base.TabIndex;
                }
            }
            // Writes to the same single element the getter would read, so a read after a write
            // returns the new value. Any other inner elements keep their old index.
            set
            {
                if (SelectionBoxValue != null) 
                {
                    SelectionBoxValue.TabIndex = value;
                }
                else if (checkBox != null)
                {
                    checkBox.TabIndex = value;
                }
                else if (passwordBox != null)
                {
                    passwordBox.TabIndex = value;
                }
                else if (rtfBox != null)
                {
                    rtfBox.TabIndex = value;
                }
                else if (DetailViewEx != null)
                {
                    DetailViewEx.TabIndex = value;
                }
                else if (textBox != null)
                {
                    textBox.TabIndex = value;
                }
                else if (dateTimePicker != null)
                {
                    dateTimePicker.TabIndex = value;
                }
                else if (syntaxEditor != null)
                {
                    syntaxEditor.TabIndex = value;
                }

                // This runs on every path, so the control's own tab position also takes the value,
                // even when an inner element already received it.
                base.TabIndex = value;
            }
        }
        public bool TabStop
        {
            // Maps to the control's own IsTabStop, not to the inner elements.
            get { return IsTabStop; }
            set
            {
                IsTabStop = value;
            }
        }
        public bool Visible
        {
            get => Visibility == Visibility.Visible;
            // False maps to Hidden, not Collapsed, so the control keeps its layout space. The
            // getter is true only for Visible, so a Collapsed value set elsewhere also reads as
            // false.
            set => Visibility = (value == true ? Visibility.Visible : Visibility.Hidden);
        }
       
        public System.Windows.Media.Brush GetFontBackground(string group)
        {
            // The "*" group reads straight from SelectionBoxValue only while it is the displayed
            // Content. Any other case goes through the group property looked up by name.
            if (group == "*" && object.Equals(Content, SelectionBoxValue))
            {
                return SelectionBoxValue.Background;
            }
            else
            {
                // The resolved property value is cast directly to Brush, so a property of another
                // type throws InvalidCastException, while a null value passes through as null.
                return (System.Windows.Media.Brush)FindPropertyInfo(group, "FontBackground").GetValue(this, null);
            }
        }

        public bool GetFontBold(string group)
        {
            // The result is unboxed to bool, so a null property value throws
            // NullReferenceException.
            return (bool)FindPropertyInfo(group, "FontBold").GetValue(this, null);
        }

        public System.Windows.Media.Brush GetFontForeground(string group)
        {
            if (group == "*" && object.Equals(Content, SelectionBoxValue))
            {
                // Uses the same "*" shortcut as the background getter, reading Foreground instead.
                return SelectionBoxValue.Foreground;
            }
            else
            {
                return (System.Windows.Media.Brush)FindPropertyInfo(group, "FontForeground").GetValue(this, null);
            }
        }

        public bool GetFontItalic(string group)
        {
            return (bool)FindPropertyInfo(group, "FontItalic").GetValue(this, null);
        }

        public string GetFontName(string group)
        {
            return (string)FindPropertyInfo(group, "FontName").GetValue(this, null);
        }

        public double GetFontSize(string group)
        {
            // The result is unboxed to double, so the property must hold a double; a null value
            // throws.
            return (double)FindPropertyInfo(group, "FontSize").GetValue(this, null);
        }

        public bool GetVisible(string group)
        {
            return (bool)FindPropertyInfo(group, "Visible").GetValue(this, null);
        }

        public void SetFontBackground(string group, System.Windows.Media.Brush background)
        {
            // Mirrors GetFontBackground: while SelectionBoxValue is the Content, a brush written
            // under "*" is read back by GetFontBackground("*") from the same element.
            if (group == "*" && object.Equals(Content, SelectionBoxValue))
            {
                SelectionBoxValue.Background = background;
            }
            else
            {
                // Any other group is written through the reflected property on this instance, the
                // same one the getter reads for that group.
                FindPropertyInfo(group, "FontBackground").SetValue(this, background, null);
            }
        }
    }
}
