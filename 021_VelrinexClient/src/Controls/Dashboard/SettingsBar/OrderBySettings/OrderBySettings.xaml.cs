/*
 * Code-behind for the order-by settings control; constructing it only loads the layout defined in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.OrderBySettings;

/// <summary>
///     Interaktionslogik für OrderBySettings.xaml
/// </summary>
public partial class OrderBySettings : UserControl
{
    public OrderBySettings()
    {
        InitializeComponent();
    }
}
