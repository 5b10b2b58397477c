using System.Runtime.CompilerServices;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    /// <summary>
    /// Registers the dependency properties of the pivot grid from their static fields: the field
    /// "ReportNameProperty" registers the property "ReportName" of type TValue on TOwner.
    /// </summary>
    internal static class DependencyPropertyHelper
    {
        private const string FieldSuffix = "Property";

        /// <summary>
        /// fieldName is filled by the compiler with the name of the static field whose initializer
        /// calls this; the property takes that name without its "Property" suffix.
        /// </summary>
        public static DependencyProperty Register<TValue, TOwner>(PropertyMetadata metadata = null, [CallerMemberName] string fieldName = null)
        {
            string name = fieldName.EndsWith(FieldSuffix) ? fieldName.Substring(0, fieldName.Length - FieldSuffix.Length) : fieldName;
            return DependencyProperty.Register(name, typeof(TValue), typeof(TOwner), metadata);
        }
    }
}
