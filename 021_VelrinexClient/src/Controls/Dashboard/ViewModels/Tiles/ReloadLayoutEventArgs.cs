/*
 * Routed event arguments that carry a layout string with a WPF routed event.
 */
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

public class ReloadLayoutEventArgs : RoutedEventArgs
{
    public string Layout { get; set; } 
}
