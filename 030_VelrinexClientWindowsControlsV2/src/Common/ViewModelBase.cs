/*
 * Gives view models a property-change event and a helper that raises it for a named property.
 */
using System.ComponentModel;

namespace Velrinex.Client.Windows.ControlsV2.Common;

public class ViewModelBase : INotifyPropertyChanged {
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged(string? propertyName) {
        // Copying the delegate first avoids a null call if the last handler is removed meanwhile.
        var handler = PropertyChanged;
        handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
