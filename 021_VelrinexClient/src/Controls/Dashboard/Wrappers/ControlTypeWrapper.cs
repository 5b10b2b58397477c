/*
 * Lists which dashboard control kinds can edit a given field type, and gives each control kind a
 * display string. AvailableFiledTypes builds its lists from plain ControlType values, which the
 * implicit conversion at the end turns into wrappers. ToString supplies the text for each of those
 * choices.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Types;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class ControlTypeWrapper : EnumerableWrapper<ControlType>
    {
        /// <summary>
        /// Returns null, not an empty list, when fieldType is null, so callers must check for it.
        /// Every other call builds a new list, so a caller may change the result without affecting
        /// later calls. List order is kept. For example, a DATE_RELATIVE field yields DatePicker
        /// first and RelativeDateControl second.
        /// </summary>
        public static IEnumerable<ControlTypeWrapper> AvailableFiledTypes(FieldTypeWrapper fieldType)
        {
            bool isMissing = fieldType == null;
            if (isMissing)
            {
                return null;
            }

            switch (fieldType.Type)
            {
                case eFieldType.Date:
                case eFieldType.DATE_RELATIVE:
                case eFieldType.DateTime:
                    {
                        var retVal = new List<ControlTypeWrapper>
                        {
                            ControlType.DatePicker,
                            ControlType.RelativeDateControl
                        };
                        return retVal;
                    }

                // A date span gets only the range control, not the single-date choices above.
                case eFieldType.DATESPAN:
                    {
                        var retVal = new List<ControlTypeWrapper>
                        {
                            ControlType.DateRange
                        };
                        return retVal;
                    }

                // Integer fields offer None as their first choice, ahead of SelectionBox.
                case eFieldType.Integer:
                    {
                        var retVal = new List<ControlTypeWrapper>
                        {
                            ControlType.None,
                            ControlType.SelectionBox
                        };
                        return retVal;
                    }

                case eFieldType.Boolean:
                    {
                        var retVal = new List<ControlTypeWrapper>
                        {
                            ControlType.BoolEditor
                        };
                        return retVal;

                    }

                // Text and Double share one list.
                case eFieldType.Text:
                case eFieldType.Double:
                    {
                        var retVal = new List<ControlTypeWrapper>
                        {
                            ControlType.FilterText,
                            ControlType.TextBox
                        };
                        return retVal;
                    }

                case eFieldType.ENUMSTRING:
                    {
                        var retVal = new List<ControlTypeWrapper>
                        {
                            ControlType.ComboBox
                        };
                        return retVal;
                    }

                // Any field type not matched above falls back to a single TextBox choice.
                default:
                    {
                        var retVal = new List<ControlTypeWrapper>
                        {
                            ControlType.TextBox
                        };
                        return retVal;
                    }
            }
        }

        public override string ToString()
        {
            switch (Type)
            {
                case ControlType.DatePicker:
                    return "DatePicker";

                case ControlType.DateRange:
                    return "DateRange";

                case ControlType.TextBox:
                    return "TextBox";

                case ControlType.SelectionBox:
                    return "SelectionBox"; 
                
                case ControlType.BoolEditor:
                    return "BoolEditor";

                case ControlType.FilterText:
                    return "FilterText";

                case ControlType.None:
                    return "None";

                // RelativeDateControl is the one value whose display text differs from its enum
                // name.
                case ControlType.RelativeDateControl:
                    return "TimeExpression";

                case ControlType.ComboBox:
                    return "ComboBox";

                // Any ControlType value not handled above displays as an empty string.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// This conversion lets the list initializers above name bare ControlType values. Each
        /// conversion creates a new wrapper instance.
        /// </summary>
        public static implicit operator ControlTypeWrapper(ControlType type)
        {
            return new ControlTypeWrapper
            {
                Type = type
            };
        }
    }
}
