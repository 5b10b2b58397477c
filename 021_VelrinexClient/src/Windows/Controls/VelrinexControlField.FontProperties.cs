/*
 * Exposes font, size, colour and style settings for the field itself, its InputField and its
 * labelCaption as plain properties. Bold and italic are not stored as flags. Each is read from
 * which of four ClientMethods font families (default, bold, italic, bold-italic) is currently set,
 * compared by their string names. The setters switch between those families so the other style is
 * kept. Input-field and label getters return fixed fallbacks when their element is null.
 */
using Velrinex.Client.Windows.Basics;
using DevExpress.Xpf.Editors;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using Velrinex.Client.Common.PluginAttribute;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

using System.Timers;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;
using Velrinex.Client.Windows.Helpers;
using DevExpress.Xpf.Ribbon;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
    {
        #region Control Field

        /// <summary>
        /// Reads and writes the control's own FontFamily. The getter returns true only for the
        /// italic or bold-italic family.
        /// </summary>
        public bool FontItalic
        {
            get
            {
                if (this.FontFamily.ToString() == ClientMethods.GetItalicFont().ToString()) return true;
                else return this.FontFamily.ToString() == ClientMethods.GetBoldItalicFont().ToString();
            }
            set
            {
                // Turning italic on changes the bold family to bold-italic and any other family to
                // italic. Turning it off changes bold-italic to bold and any other family to the
                // default font, so a custom family name is replaced.
                if (value == true)
                    this.FontFamily = this.FontFamily.ToString() == ClientMethods.GetBoldFont().ToString() ? ClientMethods.GetBoldItalicFont() : ClientMethods.GetItalicFont();
                else
                    this.FontFamily = this.FontFamily.ToString() == ClientMethods.GetBoldItalicFont().ToString() ? ClientMethods.GetBoldFont() : ClientMethods.GetDefaultFont();
            }
        }

        #endregion

        #region Inputfield

        public string Inputfield_FontName
        {
            get
            {
                if(this.InputField != null)
                {
                    // Reads the TextElement attached font family on InputField, which may be
                    // inherited from an ancestor rather than set locally.
                    return TextElement.GetFontFamily(this.InputField).ToString();
                }
                return string.Empty;
            }
            set
            {
                // Assigns only when the name differs, building a new FontFamily from the given
                // string.
                if (this.InputField != null && TextElement.GetFontFamily(this.InputField).ToString() != value)
                {
                    TextElement.SetFontFamily(this.InputField, new FontFamily(value));
                }
            }
        }

        public double Inputfield_FontSize
        {
            get
            {
                // With no input field the getter reports 14, and the setter below does nothing.
                if (this.InputField != null) return TextElement.GetFontSize(this.InputField);
                else return 14;
            }
            set
            {
                if (this.InputField != null) TextElement.SetFontSize(this.InputField, value);
            }
        }

        public bool Inputfield_FontBold
        {
            get
            {
                if (this.InputField != null)
                {
                    // Applies the same family-name scheme to InputField: either the bold or the
                    // bold-italic family counts as bold.
                    if (TextElement.GetFontFamily(this.InputField).ToString() == ClientMethods.GetBoldFont().ToString()) return true;
                    return TextElement.GetFontFamily(this.InputField).ToString() == ClientMethods.GetBoldItalicFont().ToString();
                }
                return false;
            }
            set
            {
                if (this.InputField != null)
                {
                    // Setting bold changes italic to bold-italic and anything else to bold.
                    // Clearing it changes bold-italic to italic and anything else to the default
                    // font. Example: italic plus true gives bold-italic.
                    if (value == true) TextElement.SetFontFamily(this.InputField, TextElement.GetFontFamily(this.InputField).ToString() == ClientMethods.GetItalicFont().ToString() ? ClientMethods.GetBoldItalicFont() : ClientMethods.GetBoldFont());
                    else TextElement.SetFontFamily(this.InputField, TextElement.GetFontFamily(this.InputField).ToString() == ClientMethods.GetBoldItalicFont().ToString() ? ClientMethods.GetItalicFont() : ClientMethods.GetDefaultFont());
                }
            }
        }

        public bool Inputfield_FontItalic
        {
            get
            {
                if (this.InputField != null)
                {
                    if (TextElement.GetFontFamily(this.InputField).ToString() == ClientMethods.GetItalicFont().ToString()) return true;
                    return TextElement.GetFontFamily(this.InputField).ToString() == ClientMethods.GetBoldItalicFont().ToString();
                }
                return false;
            }
            set
            {
                if (this.InputField != null)
                {
                    // Mirrors the bold setter with the styles swapped. Bold plus true gives
                    // bold-italic, and bold-italic plus false gives bold.
                    if (value == true)
                        TextElement.SetFontFamily(this.InputField, TextElement.GetFontFamily(this.InputField).ToString() == ClientMethods.GetBoldFont().ToString() ? ClientMethods.GetBoldItalicFont() : ClientMethods.GetItalicFont());
                    else
                        TextElement.SetFontFamily(this.InputField, TextElement.GetFontFamily(this.InputField).ToString() == ClientMethods.GetBoldItalicFont().ToString() ? ClientMethods.GetBoldFont() : ClientMethods.GetDefaultFont());
                }
            }
        }

        #endregion

        #region Inputfield

        public Brush Inputfield_Foreground
        {
            get
            {
                // Foreground goes through the TextElement attached property, so a value set here
                // is inherited by text inside InputField. Without an input field the getter
                // returns Transparent.
                if (this.InputField != null) return TextElement.GetForeground(this.InputField);
                else return Brushes.Transparent;
            }
            set
            {
                if (this.InputField != null) TextElement.SetForeground(this.InputField, value);
            }
        }

        public Brush Inputfield_Background
        {
            get
            {
                // Background uses InputField's own Background property rather than an attached
                // text property.
                if (this.InputField != null) return this.InputField.Background;
                else return Brushes.Transparent;
            }
            set
            {
                if (this.InputField != null)
                    this.InputField.Background = value;
            }
        }

        #endregion

        #region Label

        public string Label_FontName
        {
            get
            {
                if(this.labelCaption != null)
                {
                    // Reports the caption's current FontFamily name, or an empty string when there
                    // is no caption.
                    return this.labelCaption.FontFamily.ToString();

                }
                return string.Empty;
            }
            set
            {

            }
        }

        public double Label_FontSize
        {
            get
            {
                // Falls back to 14 when there is no caption, the same default the input field
                // uses.
                if (this.labelCaption != null) return this.labelCaption.FontSize;
                else return 14;
            }
            set
            {
                this.labelCaption.FontSize = value;
            }
        }

        #endregion
    }
}
