/*
 * Code-behind for a day settings bar whose view model lives in the root grid's data context.
 */
namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewSettingBars;

using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel;

/// <summary>Interaction logic for DaySettingBar.xaml</summary>
public partial class DaySettingBar
{
	public DaySettingsViewModel ViewModel
	{
		// Yields null when the context is unset or holds another type.
		get => GridRoot.DataContext as DaySettingsViewModel;
		set => GridRoot.DataContext = value;
	}

	public DaySettingBar() => InitializeComponent();
}
