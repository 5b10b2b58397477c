/*
 * Shows or hides the method-button panel depending on what kind of control the desktop currently
 * hosts, and reloads the buttons whenever the panel is shown.
 */
using DevExpress.Xpf.Docking;
using Velrinex.Client.Common;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls.LuaContainer;
using Velrinex.Client.Windows.Controls.PivotGrid;
using Velrinex.Types;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, IDisposable, Velrinex.Client.Windows.Basics.ISpinningWheelContainer
	{
		public async Task SetProperties()
		{
			// A LuaContainer counts only when it wraps a VelrinexGrid. Any other content,
			// including null, falls to the collapse branch.
			if (this.Content is VelrinexGrid
				|| this.Content is VelrinexDetailViewEx
				|| this.Content is VelrinexEMail
				|| this.Content is VelrinexXPSViewer
				|| this.Content is VelrinexCalendarV2.CalendarV2
				|| this.Content is PivotGrid.PivotGrid
				|| (this.Content is Velrinex.Client.Windows.Controls.LuaContainer.LuaContainer lc && lc.Content is VelrinexGrid))
			{
				StackPanelMethods.Visibility = Visibility.Visible;
				// The panel becomes visible before the awaited refresh, so the task completes only
				// once the buttons are reloaded.
				await RefreshMethodButtonsAsync();
			}
			else
			{
				// Collapsing does not refresh, so any buttons already in the panel stay and are
				// only hidden.
				StackPanelMethods.Visibility = Visibility.Collapsed;
			}
		}
	}
}
