/*
 * Carries the tag chosen in a BreadCrumb when SelectionChanged is raised.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;

namespace Velrinex.Client.Windows.ControlsV2.BreadCrumb;

public class SelectionChangedEventArgs : RoutedEventArgs
{
    public TagViewModel SelectedItem { get; set; }
}
