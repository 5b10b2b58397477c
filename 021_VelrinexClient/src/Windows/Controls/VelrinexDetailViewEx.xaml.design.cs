/*
 * Applies settings chosen in the design-mode ribbon to every selected VelrinexControlField: width,
 * visibility, bold font and a position nudge. Each method walks SelectedElements and reads
 * RibbonEditPart.Type to pick the label part (Title), the input part (InputField) or both
 * (WholeControl). Input-side changes are then passed to SetFieldValue, while label-side changes
 * are not. All four methods stop at the first selected element that is not a field.
 */
using DevExpress.Xpf.Ribbon;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        public partial class DesignModeRibbon : DependencyObject
        {
            void ApplyFieldWidth()
            {
                VelrinexControlField field = null;
                double width;
                // The first child that is not a VelrinexControlField ends the whole loop, so
                // fields after it are left unchanged.
                foreach (var item in this.SelectedElements)
                {
                    field = item as VelrinexControlField;
                    // RibbonWidth is parsed with the current culture, since no culture is passed.
                    // It is the same text on every pass, so a parse failure returns on the first
                    // field before anything changes.
                    if (field == null || !double.TryParse(this.RibbonWidth, out width))
                    {
                        return;
                    }
                    EditPart mode = this.RibbonEditPart.Type;
                    if (mode == EditPart.Title)
                    {
                        // The label width is kept as text, so the parsed number is written back in
                        // invariant form: "120" becomes 120 and is stored as "120". The compare
                        // first avoids setting an equal value.
                        if (field.LabelWidth != width.ToString(CultureInfo.InvariantCulture))
                        {
                            field.LabelWidth = width.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    else if (mode == EditPart.InputField)
                    {
                        // The check reads ActualWidth, the laid-out size, but writes Width. The
                        // epsilon test amounts to an exact inequality.
                        if (Math.Abs(field.InputField.ActualWidth - width) > double.Epsilon)
                        {
                            field.InputField.Width = width;
                        }
                    }
                    else if (Math.Abs(field.ActualWidth - width) > double.Epsilon)
                    {
                        field.Width = width;
                    }
                }
            }
            void UpdateFieldVisibility()
            {
                VelrinexControlField field = null;
                foreach (var item in this.SelectedElements)
                {
                    field = item as VelrinexControlField;
                    // As with width, a non-field element ends the loop, so the fields after it
                    // keep their visibility.
                    if (field == null)
                    {
                        return;
                    }
                    // WholeControl matches both checks, so it changes the input and the label.
                    if (this.RibbonEditPart.Type == EditPart.InputField || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        field.Inputfield_Visible = this.RibbonVisible;
                        this.SetFieldValue(field, field.Inputfield_Visible, "");
                    }
                    if (this.RibbonEditPart.Type == EditPart.Title || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        field.Label_Visible = this.RibbonVisible;
                    }
                }
            }
            void ApplyFieldStyles()
            {
                VelrinexControlField field = null;
                foreach (var item in this.SelectedElements)
                {
                    field = item as VelrinexControlField;
                    if (field == null)
                    {
                        return;
                    }
                    // Same split as visibility: WholeControl sets bold on both parts, and only the
                    // input value goes to SetFieldValue.
                    if (this.RibbonEditPart.Type == EditPart.InputField || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        field.Inputfield_FontBold = this.RibbonFontBold;
                        this.SetFieldValue(field, field.Inputfield_FontBold, "");
                    }
                    if (this.RibbonEditPart.Type == EditPart.Title || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        field.Label_FontBold = this.RibbonFontBold;
                    }
                }
            }
            void ArrangeFieldPositions()
            {
                VelrinexControlField field = null;
                foreach (var item in this.SelectedElements)
                {
                    field = item as VelrinexControlField;
                    if (field == null)
                    {
                        return;
                    }
                    if (this.RibbonEditPart.Type == EditPart.InputField || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        // Each call shifts the input right by 2, so a left of 10 becomes 12 and
                        // PositionText shows "12". Repeated calls keep adding.
                        field.InputFieldLeft = field.InputFieldLeft + 2;
                        this.SetFieldValue(field, field.InputFieldLeft, "");
                        this.PositionText = field.InputFieldLeft.ToString();
                    }
                    if (this.RibbonEditPart.Type == EditPart.Title || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        // With WholeControl, both the label and the input move by 2 in the same
                        // call.
                        field.LabelLeft = field.LabelLeft + 2;
                        this.PositionText = field.InputFieldLeft.ToString();
                    }
                }
            }
        }
    }
}
