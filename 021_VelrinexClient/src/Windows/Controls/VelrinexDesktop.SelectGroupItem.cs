#pragma warning disable CS8618
using ActiproSoftware.Windows.Controls;
using DevExpress.Xpf.Bars;
using Velrinex.Client.Common;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Window = System.Windows.Window;

namespace Velrinex.Client.Windows.Controls;
public partial class VelrinexDesktop : UserControl , IWpfParent, IParent, IDisposable, ISpinningWheelContainer
{
		private async Task SelectGroupItem(object sender)
		{
			// Senders of any other type are ignored, and the current selection stays as it is.
			if (sender is DesktopGroupItem dgi)
			{
				// The active item is hidden before the selection moves, so the old item is gone
				// before the new group shows.
				await DesktopHideActiveItem();
				// On the first selection there is no previous item to clear. The old flag is
				// cleared before the new item is set, so only one item reads as selected.
				if (DesktopMenu.SelectedItem != null)
				{
					DesktopMenu.SelectedItem.IsSelected = false;
				}
				DesktopMenu.SelectedItem = dgi;
				dgi.BringIntoView();
				dgi.IsSelected = true;
			}
		}

}
