using System;

namespace Velrinex.Client.Windows.ControlsV2.Annotations
{
    /// <summary>
    /// Indicates that the marked method is used to notify that a property value has changed.
    /// The optional parameter name names the parameter that holds the property name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        /// <summary>
        /// With this form, ParameterName stays null.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute() { }
        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            // Names the parameter of the marked method that holds the property name.
            ParameterName = parameterName;
        }

        public string ParameterName { get; private set; }
    }
}
