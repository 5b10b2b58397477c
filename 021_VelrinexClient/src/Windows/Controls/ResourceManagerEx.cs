using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Retrieves culture-specific resources (namely, strings) at runtime without requiring that your application be recompiled for each culture.
    /// </summary>
    public class ResourceManagerEx : ResourceManager
    {
        ResourceManager _parent;

        /// <summary>
        /// Reads the resources of the given resource class from the given assembly; texts that are
        /// not overridden come from there.
        /// </summary>
        public ResourceManagerEx(Type resourceSource, Assembly assembly)
            : base(resourceSource.FullName, assembly)
        {
            _parent = new ResourceManager(resourceSource.FullName, assembly);
        }

        /// <summary>
        /// Gets a value that determines whether localized string ids are shown at runtime instead of localized strings.
        /// </summary>
        public bool ShowLocaStringIds { get; private set; }

        /// <summary>
        /// Returns the value of the specified string resource.
        /// </summary>
        /// <param name="name">The name of the resource to retrieve.</param>
        /// <param name="culture">The culture for which the resource is localized. If the resource is not localized for this culture, the resource manager will use fallback rules to locate an appropriate resource. If this value is null, the CultureInfo is obtained from the CultureInfo.CurrentUICulture property.</param>
        /// <returns>The value of the resource, localized for the specified culture, or null if <paramref name="name" /> cannot be found in a resource set.</returns>
        public override string GetString(string name, CultureInfo culture)
        {
            // With ids shown, any name not starting with "LocaStringId" returns its formatted id
            // before the overrides or the parent manager are consulted.
            if (!name.StartsWith("LocaStringId") && ShowLocaStringIds)
                return LocaStringFormatter.FormatStringId(name);

            // An override wins over the parent resource; the parent is asked only when no override
            // exists for the name.
            var resourceValue = LocaStringOverrides.Current.GetString(name, out var resourceFound);
            if (!resourceFound)
                resourceValue = _parent.GetString(name, culture);
            // An override that yields null counts as not found, the same as a missing parent
            // resource.
            resourceFound = resourceValue != null;

            // custom region - start
            if (name.StartsWith("LocaStringId"))
                return resourceValue;
            // Ids are formatted whether or not the text exists, but a missing text gets the
            // missing-string format so it stands out.
            if (ShowLocaStringIds) {
                if (resourceFound)
                    return LocaStringFormatter.FormatStringId(name);
                else
                    return LocaStringFormatter.FormatMissingString(name);
            }
            // Without marking, a missing resource returns null, matching the base contract.
            if (!LocaStringOverrides.Current.MarkStrings)
                return resourceValue;
            if (resourceFound)
                return LocaStringFormatter.FormatFoundString(resourceValue);
            else
                return LocaStringFormatter.FormatMissingString(name);
            // custom region - end
        }

        /// <summary>
        /// Returns the value of the string resource localized for the caller's current UI culture.
        /// </summary>
        /// <param name="name">The name of the resource to retrieve.</param>
        /// <returns>The value of the resource, localized for the caller's current UI culture, or null if <paramref name="name" /> cannot be found in a resource set during a search that uses fallbacks.</returns>
        public override string GetString(string name)
        {
            // Null or empty culture handling is left to the two-argument overload, which receives
            // the current UI culture here.
            return GetString(name, CultureInfo.CurrentUICulture);
        }
    }

    /// <summary>
    /// How localized texts are shown when ids are shown or texts are marked, so that a translator
    /// sees which text comes from which id and which texts are missing.
    /// </summary>
    public static class LocaStringFormatter
    {
        public static string FormatStringId(string name) => "[" + name + "]";

        public static string FormatMissingString(string name) => "[!" + name + "!]";

        public static string FormatFoundString(string value) => "*" + value;
    }

    /// <summary>
    /// Texts that replace the ones of the resource files, by resource name, and whether found
    /// texts are marked.
    /// </summary>
    public class LocaStringOverrides
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public static LocaStringOverrides Current { get; } = new LocaStringOverrides();

        public bool MarkStrings { get; set; }

        public string GetString(string name, out bool found)
        {
            found = _strings.TryGetValue(name, out var value);
            return value;
        }
    }
}
