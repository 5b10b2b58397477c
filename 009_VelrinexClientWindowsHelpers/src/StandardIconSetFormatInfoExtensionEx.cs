/*
 * Builds a frozen icon-set format description for XAML. The resource key becomes a theme key, that
 * key is resolved as a static resource to get the format, and the display name comes from the
 * conditional formatting localizer.
 */
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Core.ConditionalFormatting.Themes;
using System;
using System.Windows;

namespace Velrinex.Client.Windows.Helpers
{
    public class StandardIconSetFormatInfoExtensionEx : StandardIconSetFormatInfoExtension
    {
        #region overrides

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            FormatThemeKeyExtensionEx formatThemeKeyExtensionEx = new FormatThemeKeyExtensionEx();
            formatThemeKeyExtensionEx.ResourceKey = ResourceKey;

            object obj = formatThemeKeyExtensionEx.ProvideValueEx(serviceProvider);

            FormatInfoEx formatInfoEx = new FormatInfoEx(IconSetType, ShowIconsOnly);
            formatInfoEx.FormatName = ResourceKey;
            formatInfoEx.Format = (new StaticResourceExtension(obj)).ProvideValueEx(serviceProvider);
            // Enum.Parse throws an ArgumentException when DisplayNamePrefix plus ResourceKey names
            // no ConditionalFormattingStringId member.
            formatInfoEx.DisplayName = ConditionalFormattingLocalizer.GetString((ConditionalFormattingStringId)Enum.Parse(typeof(ConditionalFormattingStringId), DisplayNamePrefix + ResourceKey));
            formatInfoEx.GetCheckEnabled = GetCheckEnabled;
            formatInfoEx.Freeze();

            return formatInfoEx;
        }

        #endregion overrides
    }
}
