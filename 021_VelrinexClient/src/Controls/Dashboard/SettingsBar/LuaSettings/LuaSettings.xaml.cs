/*
 * Code-behind for the Lua settings view that only loads its markup in the constructor.
 */
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.LuaSettings;

/// <summary>
/// Interaktionslogik für LuaSettings.xaml
/// </summary>
public partial class LuaSettings : UserControl
{
	public LuaSettings()
	{
		this.InitializeComponent();
	}
}
