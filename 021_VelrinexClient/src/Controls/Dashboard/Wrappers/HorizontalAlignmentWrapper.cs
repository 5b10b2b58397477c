/*
 * Wraps a WPF horizontal alignment so it can be chosen from a list with a readable label, and
 * converts it to the matching DevExpress editor-settings alignment. The list of available
 * alignments is built through the implicit conversion, and ToString gives each its label.
 * ToEditSettingsHorizontalAlignment carries the chosen value over to editor settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Editors.Settings;
using Velrinex.Client.Common.Wrappers;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class HorizontalAlignmentWrapper : EnumerableWrapper<HorizontalAlignment>
    {
        public HorizontalAlignmentWrapper ()
        {
            this.Type = HorizontalAlignment.Left;
        }

        public static implicit operator HorizontalAlignmentWrapper (HorizontalAlignment type)  { 
            return new HorizontalAlignmentWrapper () {
                Type = type
            };
        }

        public override string ToString() {
            var horizontalAlignment = this.Type;

            if (horizontalAlignment == HorizontalAlignment.Center)
            {
                return "Center";
            }
            else if (horizontalAlignment == HorizontalAlignment.Left)
            {
                return "Left";
            }
            else if (horizontalAlignment == HorizontalAlignment.Right)
            {
                return "Right";
            }
            else if (horizontalAlignment == HorizontalAlignment.Stretch)
            {
                return "Stretch";
            }

            // Every member of HorizontalAlignment is handled above, so this is reached only for a
            // value outside the enum's members, such as one cast from an integer.
            throw new ArgumentNullException ();
        }

        public static IEnumerable<HorizontalAlignmentWrapper> GetAvailableHorizontalAlignments()
        {
            // Lists all four alignments in the order Center, Left, Right, Stretch.
            return new List<HorizontalAlignmentWrapper> () {
                HorizontalAlignment.Center,
                HorizontalAlignment.Left,
                HorizontalAlignment.Right,
                HorizontalAlignment.Stretch
            };
        }

        public EditSettingsHorizontalAlignment ToEditSettingsHorizontalAlignment ()
        {
            if (this.Type == HorizontalAlignment.Stretch)
            {
                return EditSettingsHorizontalAlignment.Stretch;
            }

            if (this.Type == HorizontalAlignment.Left)
            {
                return EditSettingsHorizontalAlignment.Left;
            }

            if (this.Type == HorizontalAlignment.Center)
            {
                return EditSettingsHorizontalAlignment.Center;
            }

            if (this.Type == HorizontalAlignment.Right)
            {
                return EditSettingsHorizontalAlignment.Right;
            }

            // Reached only for a value outside the four members. Here Default is returned instead
            // of an exception, unlike ToString.
            return EditSettingsHorizontalAlignment.Default;
        }
    }
}
