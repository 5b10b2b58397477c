/*
 * Maps a WPF horizontal alignment onto the DevExpress edit-settings alignment member of the same
 * name, so WPF alignment values can be handed to DevExpress editor settings.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace Velrinex.Client.Windows.ControlsV2.Grid.Extensions
{
    public static class HorizontalAlignmentExtensions
    {
        public static EditSettingsHorizontalAlignment ToEditSettingsHorizontalAlignment(this HorizontalAlignment horizontalAlignment)
        {
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    return EditSettingsHorizontalAlignment.Left;
                case HorizontalAlignment.Center:
                    return EditSettingsHorizontalAlignment.Center;
                case HorizontalAlignment.Right:
                    return EditSettingsHorizontalAlignment.Right;
                case HorizontalAlignment.Stretch:
                    return EditSettingsHorizontalAlignment.Stretch;
                // Any value outside the four defined members, such as an integer cast to the enum,
                // throws instead of falling back to a default.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
