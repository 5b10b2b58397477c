/*
 * Extends IParent with the WPF parent object, the currently active element and a SizeChanged
 * event.
 */
using Velrinex.Client.Controls.Dashboard.Interfaces;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.Desktop
{
    public interface IWpfParent : IParent
    {
        DependencyObject Parent { get; }
        UIElement ActiveElement { get; }

        event SizeChangedEventHandler SizeChanged;
    }
}
