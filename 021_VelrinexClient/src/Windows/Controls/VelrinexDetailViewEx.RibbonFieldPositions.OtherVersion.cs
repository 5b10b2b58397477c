/*
 * Adjusts the widths of the fields selected in the design-mode ribbon, either by shrinking them in
 * 2-unit steps or by applying the width typed in the ribbon's width box. The ribbon's edit part
 * decides whether the input field, the title or both change. The width box is read through
 * CurrentWidth and written back through UpdateWidthEditor. EditPartOption wraps one edit part with
 * a display label and value equality.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        public partial class DesignModeRibbon : DependencyObject
        {
            private void ShrinkFields()
            {
                foreach (FrameworkElement element in this.SelectedElements)
                {
                    VelrinexControlField field = element as VelrinexControlField;
                    if (field == null)
                    {
                        // The first selected element that is not a VelrinexControlField ends the
                        // whole pass, so fields after it in the selection keep their widths.
                        return;
                    }
                    // WholeControl matches both this block and the title block below, so both
                    // widths shrink. For example, input 120 and title 80 become 118 and 78, and
                    // the width box shows 118.
                    if (this.RibbonEditPart.Type == EditPart.InputField || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        field.InputFieldWidth = field.InputFieldWidth - 2d;
                        // The new input width is also passed on through SetFieldValue, while the
                        // title width is only set on the field.
                        this.SetFieldValue(field, field.InputFieldWidth, "");
                        this.UpdateWidthEditor(Convert.ToDecimal(field.InputFieldWidth));
                    }
                    if (this.RibbonEditPart.Type == EditPart.Title || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        field.TitleWidth = field.TitleWidth - 2d;
                        this.UpdateWidthEditor(Convert.ToDecimal(field.InputFieldWidth));
                    }
                }
            }

            /// <summary>
            /// Works like ShrinkFields, but sets the chosen parts to the width box's value instead
            /// of stepping them down by 2.
            /// </summary>
            private void PositionFieldsReverse()
            {
                foreach (FrameworkElement element in this.SelectedElements)
                {
                    VelrinexControlField field = element as VelrinexControlField;
                    if (field == null)
                    {
                        // Fields that come after a non-field element in the selection are left
                        // unchanged.
                        return;
                    }
                    if (this.RibbonEditPart.Type == EditPart.InputField || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        // CurrentWidth falls to 0 for unparsable text, so a box holding "abc" sets
                        // the chosen widths to 0.
                        field.InputFieldWidth = this.CurrentWidth;
                        this.SetFieldValue(field, this.CurrentWidth, "");
                    }
                    if (this.RibbonEditPart.Type == EditPart.Title || this.RibbonEditPart.Type == EditPart.WholeControl)
                    {
                        field.TitleWidth = this.CurrentWidth;
                    }
                }
            }

            /// <summary>
            /// The width typed in the ribbon's width box; 0 while the text is no number.
            /// </summary>
            private double CurrentWidth => double.TryParse(this.RibbonWidth, out double width) ? width : 0d;

            /// <summary>
            /// Shows the given width in the ribbon's width box.
            /// </summary>
            private void UpdateWidthEditor(decimal width)
            {
                // Uses the decimal's own formatting, so 118 is written as "118".
                this.RibbonWidth = width.ToString();
            }

            /// <summary>
            /// The left position of the selected field's input element, as the ribbon last moved it.
            /// </summary>
            public string PositionText { get; set; }

            internal void InvalidateLayout()
            {
                // Refreshing the ribbon commands is the only layout work done here.
                this.UpdateRibbonCommands();
            }

            private async void RunAsync()
            {
                // Because the method is async void, its caller goes on at once and does not wait
                // for the refresh to finish.
                await this.Refresh();
            }

            public class EditPartOption
            {
                public EditPart Type { get; set; }
                public override string ToString()
                {
                    // Any Type other than these three gets an empty label.
                    if (this.Type == EditPart.Title)
                    {
                        return "Titel";
                    }
                    else if (this.Type == EditPart.InputField)
                    {
                        return "Eingabefeld";
                    }
                    else if (this.Type == EditPart.WholeControl)
                    {
                        return "Gesamtes-Feld";
                    }
                    return string.Empty;
                }
                public override bool Equals(object? obj)
                {
                    // Two options are equal whenever their Type matches, even if they are
                    // different instances.
                    return obj is EditPartOption && ((EditPartOption)obj).Type == this.Type;
                }
                public override int GetHashCode()
                {
                    // Hashes by Type only, so that equal options always share a hash code.
                    return this.Type.GetHashCode();
                }
            }
        }
    }
}
