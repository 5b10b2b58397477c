/*
 * Code-behind for the list settings view that only loads its markup in the constructor.
 */
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.ListSettings;

/// <summary>
/// Interaktionslogik für ListSettings.xaml
/// </summary>
public partial class ListSettings : UserControl
{
	public ListSettings()
	{
		this.InitializeComponent();
	}
}
