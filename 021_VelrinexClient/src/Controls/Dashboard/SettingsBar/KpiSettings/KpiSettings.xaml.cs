/*
 * Picks the visible tab of tabControlDataSource to match a RadioComboBox's current selection. Both
 * load handlers pass their combo box and a fixed prefix to ChangeSourceByName. That method builds
 * a tab name from the prefix and the selected items' text, then selects the matching tab. If no
 * tab has that name, the selection stays as it was.
 */
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.ControlsV2.ComboBox;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.KpiSettings;

/// <summary>
/// Interaktionslogik für KpiSettings.xaml
/// </summary>
public partial class KpiSettings
{
	public KpiSettings()
	{
		this.InitializeComponent();
	}

	private void OnMainValueSourceLoaded(object sender, RoutedEventArgs routedEventArgs)
	{
		RadioComboBox radioComboBox = (RadioComboBox)routedEventArgs.OriginalSource;
		this.ChangeSourceByName(radioComboBox, "mainValue");
    }

    private void OnBenchmarkValueSourceLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
        RadioComboBox radioComboBox = (RadioComboBox)routedEventArgs.OriginalSource;
		this.ChangeSourceByName(radioComboBox, "benchmarkValue");
	}

	private void ChangeSourceByName(RadioComboBox radioComboBox, string prefix)
	{
		string text = string.Join("", radioComboBox.SelectedItems.Select((DXCheckBoxMenuItem item) => item.Content.ToString()));
		// Items are joined with no separator, so prefix "mainValue" with selected items "A" and
		// "B" gives "mainValueAB".
		string tabName = prefix + text;
        foreach (object value in this.tabControlDataSource.Items)
        {
            // Items that are not DXTabItem are skipped, and the first tab whose Name matches is
            // selected before the loop stops.
            if (value is DXTabItem { Name: var tabItemName } && tabName == tabItemName)
            {
                this.tabControlDataSource.SelectedItem = value;
                break;
            }
        }
    }
}
