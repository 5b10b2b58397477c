using System;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Helpers
{
    public static class MarkupExtensionExtension
    {
        /// <summary>
        /// The value that the markup extension provides for the given service provider.
        /// </summary>
        public static object ProvideValueEx(this MarkupExtension extension, IServiceProvider serviceProvider)
        {
            return extension.ProvideValue(serviceProvider);
        }
    }
}
