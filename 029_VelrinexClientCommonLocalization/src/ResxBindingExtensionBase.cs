/*
 * Reflects over the concrete subclass and raises a property-changed notification for each of its
 * string-typed properties, so bindings re-read them.
 */
namespace Velrinex.Client.Common.Localization {
    using System.Linq;
    using System.Reflection;
    using Velrinex.Client.Common.Utils;

    public abstract class ResxBindingExtensionBase : NotifyPropertyChanged {
        public void FireAllPropertyChanged() {
            // Filtering on exact string type skips all other properties.
            foreach (var pi in this.GetType().GetRuntimeProperties().Where((pi) => pi.PropertyType == typeof(string))) {
                this.OnPropertyChanged(pi.Name);
            }
        }
    }
}
