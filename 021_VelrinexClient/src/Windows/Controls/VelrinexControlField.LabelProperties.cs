using Log = Velrinex.Client.Common.Logging.Log;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Velrinex.Client.Windows.Controls.DefaultControls;


namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
    {
        public bool Label_FontBold
        {
            get
            {
                if (CaptionControl == null)
                    return false;
                else
                {
                    // Bold is reported for both Bold and BoldItalic styles; the setter only acts
                    // when a caption exists.
                    if (CaptionControl.LabelFontStyle.ToString() == LabelFontStyles.Bold.ToString())
                        return true;
                    else
                        return CaptionControl.LabelFontStyle.ToString() == LabelFontStyles.BoldItalic.ToString();
                }
            }
            set
            {
                if (CaptionControl != null)
                    CaptionControl.FontBold = value;
            }
        }

        public bool Label_FontItalic
        {
            get
            {
                if (CaptionControl == null)
                    return false;
                else
                {
                    // Italic is reported for both Italic and BoldItalic styles.
                    if (CaptionControl.LabelFontStyle.ToString() == LabelFontStyles.Italic.ToString())
                        return true;
                    else
                        return CaptionControl.LabelFontStyle.ToString() == LabelFontStyles.BoldItalic.ToString();
                }
            }
            set
            {
                if (CaptionControl != null)
                    CaptionControl.FontItalic = value;
            }
        }

        public System.Windows.Media.Brush Label_Foreground
        {
            get
            {
                // Without a caption the getters return fixed defaults, white foreground and
                // transparent background, and the setters do nothing.
                if (labelCaption != null)
                    return labelCaption.Foreground;
                else
                    return Brushes.White;
            }
            set
            {
                if (labelCaption != null)
                    labelCaption.Foreground = value;
            }
        }

        public System.Windows.Media.Brush Label_Background
        {
            get
            {
                if (labelCaption != null)
                    return labelCaption.Background;
                else
                    return Brushes.Transparent;
            }
            set
            {
                if (labelCaption != null)
                    labelCaption.Background = value;
            }
        }

        /// <summary>
        /// When a checkbox is present the input area is treated as always visible and its
        /// visibility cannot be changed; with no input field the getter also reports true.
        /// </summary>
        public bool Inputfield_Visible
        {
            get
            {
                if (checkBox != null)
                    return true;
                else if (InputField == null)
                    return true;
                else
                    return InputField.Visibility == Visibility.Visible;
            }
            set
            {
                if (checkBox != null)
                    return;
                if (InputField != null)
                {
                    if (value)
                    {
                        // Converting "*" makes the input column take all space left after the
                        // caption column once it is shown again.
                        object width = new GridLengthConverter().ConvertFromString("*");
                        if (width != null)
                            ColText.Width = (GridLength)width;
                        InputField.Visibility = Visibility.Visible;
                        Focusable = CanFocus;
                        // The caption width depends on both flags, so showing the input re-applies
                        // the configured caption width only when the caption is visible too.
                        if (!Label_Visible)
                            CaptionControl.LabelWidth = "UNREADABLE_STRING_1";
                        else
                            ApplyLabelWidth();
                    }
                    else
                    {
                        // A zero-width column gives the caption the whole row; Hidden keeps the
                        // input in layout, so the column width is what frees the space.
                        ColText.Width = new GridLength(0);
                        InputField.Visibility = Visibility.Hidden;
                        // A hidden input must not take focus; on showing, focusability comes back
                        // from CanFocus rather than being forced on.
                        Focusable = false;
                        // With the input gone, a visible caption stretches to fill the row.
                        if (Label_Visible)
                            CaptionControl.LabelWidth = "*";
                    }
                }
            }
        }

        public string LabelWidth
        {
            get
            {
                // With no input field and no checkbox the width falls back to "10*", a weighted
                // star value.
                if (checkBox != null)
                    return "UNREADABLE_STRING_1";
                else if (InputField != null)
                    return ColCaption.Width.ToString();
                else
                    return "10*";
            }
            set
            {
                // Width changes are ignored for checkbox fields, when there is no input field, and
                // for an empty string.
                if (checkBox != null || InputField == null)
                    return;
                if (value.Length <= 0)
                    return;
                // An unparseable width string is logged instead of thrown, so a bad stored value
                // leaves the previous width in place.
                try
                {
                    CaptionControl.LabelWidth = value;
                }
                catch (Exception ex)
                {
                    Log.Error(this, ex, "UNREADABLE_STRING_2");
                }
            }
        }

        public bool Label_Visible
        {
            get
            {
                // The caption visibility mirrors the input rules: a checkbox or a missing caption
                // reads as visible and cannot be toggled.
                if (checkBox != null)
                    return true;
                else if (labelCaption == null)
                    return true;
                else
                    return GridLabel.Visibility == Visibility.Visible;
            }
            set
            {
                if (checkBox != null)
                    return;
                else if (labelCaption != null)
                {
                    // Collapsed removes the caption grid from layout entirely, unlike the input
                    // field, which is only hidden.
                    GridLabel.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                    if (value)
                    {
                        // If the input is hidden, the caption fills the row with "*"; otherwise
                        // the configured width is restored.
                        if (!Inputfield_Visible)
                            CaptionControl.LabelWidth = "*";
                        else
                            ApplyLabelWidth();
                    }
                    else
                        CaptionControl.LabelWidth = "UNREADABLE_STRING_1";
                }
            }
        }

        public List<CSetProperty> SetProperties
        {
            get
            {
                return setPropertyList;
            }
        }

        public bool DesignMode
        {
            get
            {
                return designMode;
            }
            set
            {
                designMode = value;
            }
        }

        public bool IsInDesignMode
        {
            get
            {
                return CaptionControl.IsInDesignMode;
            }
            set
            {
                CaptionControl.IsInDesignMode = value;
            }
        }

        public bool IsVisibleInForm
        {
            get
            {
                return isRequiredChecked;
            }
            set
            {
                isRequiredChecked = value;
            }
        }

        public bool SolveValue
        {
            get
            {
                return isReadOnly;
            }
            set
            {
                isReadOnly = value;
            }
        }

        public VelrinexSelectionbox SelectionBox
        {
            get
            {
                return selectionBox;
            }
        }

        private FieldCaption captionControl;

        /// <summary>
        /// The field's caption: the caption text (labelCaption) and its column (ColCaption), as the
        /// caption properties of the field read and set them.
        /// </summary>
        public FieldCaption CaptionControl => captionControl ??= new FieldCaption(this);

        /// <summary>
        /// The width of the input element, as the design ribbon changes it; while no width is set
        /// the laid-out width.
        /// </summary>
        public double InputFieldWidth
        {
            get => double.IsNaN(InputField.Width) ? InputField.ActualWidth : InputField.Width;
            set => InputField.Width = value;
        }

        /// <summary>
        /// The caption width as a number (LabelWidth holds it as grid length text); a star or auto
        /// width reads as the laid-out width.
        /// </summary>
        public double TitleWidth
        {
            get => double.TryParse(LabelWidth, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double width) ? width : labelCaption.ActualWidth;
            set => LabelWidth = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The left offset of the input element within the field (its left margin).
        /// </summary>
        public double InputFieldLeft
        {
            get => InputField.Margin.Left;
            set => InputField.Margin = new Thickness(value, InputField.Margin.Top, InputField.Margin.Right, InputField.Margin.Bottom);
        }

        /// <summary>
        /// The left offset of the caption text within the field (its left margin).
        /// </summary>
        public double LabelLeft
        {
            get => labelCaption.Margin.Left;
            set => labelCaption.Margin = new Thickness(value, labelCaption.Margin.Top, labelCaption.Margin.Right, labelCaption.Margin.Bottom);
        }

        /// <summary>
        /// A field shown again takes focus as its tab stop setting says.
        /// </summary>
        private bool CanFocus => IsTabStop;

        /// <summary>
        /// Puts the caption back to the width last configured for it (the one set before the
        /// caption was stretched to "*" or "Auto"); nothing happens while none was configured.
        /// </summary>
        private void ApplyLabelWidth()
        {
            if (CaptionControl.ConfiguredWidth != null)
                CaptionControl.LabelWidth = CaptionControl.ConfiguredWidth;
        }

        /// <summary>
        /// The font styles a caption can show.
        /// </summary>
        public enum LabelFontStyles
        {
            Normal,
            Bold,
            Italic,
            BoldItalic,
        }

        /// <summary>
        /// The caption of a field: its text block and the grid column that holds it.
        /// </summary>
        public class FieldCaption
        {
            private readonly VelrinexControlField owner;

            public FieldCaption(VelrinexControlField owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// The caption's font style, read from the weight and style of the caption text.
            /// </summary>
            public LabelFontStyles LabelFontStyle
            {
                get
                {
                    bool bold = owner.labelCaption.FontWeight == FontWeights.Bold;
                    bool italic = owner.labelCaption.FontStyle == FontStyles.Italic;
                    if (bold && italic)
                        return LabelFontStyles.BoldItalic;
                    if (bold)
                        return LabelFontStyles.Bold;
                    return italic ? LabelFontStyles.Italic : LabelFontStyles.Normal;
                }
            }

            public bool FontBold
            {
                set => owner.labelCaption.FontWeight = value ? FontWeights.Bold : FontWeights.Normal;
            }

            public bool FontItalic
            {
                set => owner.labelCaption.FontStyle = value ? FontStyles.Italic : FontStyles.Normal;
            }

            /// <summary>
            /// The last width set other than "*" and "Auto", which only stretch or fit the caption.
            /// </summary>
            public string ConfiguredWidth { get; private set; }

            /// <summary>
            /// The width of the caption column as grid length text ("120", "*", "Auto"); a text that
            /// is no grid length throws, as GridLengthConverter does.
            /// </summary>
            public string LabelWidth
            {
                get => owner.ColCaption.Width.ToString();
                set
                {
                    owner.ColCaption.Width = (GridLength)new GridLengthConverter().ConvertFromString(value);
                    if (value != "*" && value != "Auto")
                        ConfiguredWidth = value;
                }
            }

            /// <summary>
            /// Set while the form is being designed.
            /// </summary>
            public bool IsInDesignMode { get; set; }
        }
    }
}
