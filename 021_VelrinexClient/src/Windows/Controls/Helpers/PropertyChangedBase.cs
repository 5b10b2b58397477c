/*
 * Base for bindable objects: derived setters call OnPropertyChanged, which raises PropertyChanged
 * with the caller's member name unless a name is passed.
 */
using Velrinex.Client.Windows.ControlsV2.Annotations;
using System.ComponentModel;

namespace Velrinex.Client.Windows.Controls.Helpers;

public class PropertyChangedBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
