using System;

namespace Velrinex.Client.Windows.ControlsV2.Annotations
{
    /// <summary>
    /// Indicates that the marked symbol is required for internationalization. Currently
    /// this attribute doens’t have any effect on the results of code inspection.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// With this form, Required is true.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true) { }
        public LocalizationRequiredAttribute(bool required) => Required = required;

        public bool Required { get; private set; }
    }
}
