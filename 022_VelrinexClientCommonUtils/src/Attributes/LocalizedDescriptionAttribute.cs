/*
 * Provides a description attribute whose Description holds a resource key. It also carries the
 * ResourceManager read from a provider type's static property, so callers can look that key up for
 * localized text.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Common.Utils.Attributes
{
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly ResourceManager _resourceManager;

        public ResourceManager ResourceManager => _resourceManager;

        /// <summary>
        /// Returns the key passed to the base constructor, which DescriptionAttribute exposes as
        /// Description.
        /// </summary>
        public string ResourceKey => Description;

        /// <summary>
        /// ResourceManager stays null with this constructor.
        /// </summary>
        public LocalizedDescriptionAttribute()
        {
        }

        public LocalizedDescriptionAttribute(Type provider, string key) : base(key)
        {
            try
            {
                // Single needs exactly one public static property of type ResourceManager. Finding
                // none or several throws, and so does a null provider.
                var p = provider.GetProperties(BindingFlags.Static | BindingFlags.Public).Single(x => x.PropertyType == typeof(ResourceManager));
                _resourceManager = (ResourceManager)p.GetValue(null, null);
            }
            catch (Exception exc)
            {
                // Any failure is wrapped in an ArgumentException that keeps the original as its
                // inner exception, passed through this.Fatal and thrown.
                throw this.Fatal(new ArgumentException("Can't retrieve '{provider}.ResourceManager' property value! Make sure it is accessible publicly.".Formatted(provider), exc));
            }
        }
    }
}
