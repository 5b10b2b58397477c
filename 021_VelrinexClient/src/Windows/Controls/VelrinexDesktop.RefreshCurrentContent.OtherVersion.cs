/*
 * Refreshes the desktop's current content: content that can reload itself does so; otherwise the
 * object behind the selected group item is opened again as a new instance.
 */
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Die Arbeitsumgebung Velrinex Desktop
	/// </summary>	
	public partial class VelrinexDesktop : UserControl, IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, IDisposable, ISpinningWheelContainer
	{
		#region RefreshCurrentContent
		/// <summary>
		/// Aktualisiert den aktuell angezeigten Inhalt
		/// </summary>
		private async Task RefreshCurrentContent()
		{
			if (this.Content == null)
			{
				return;
			}

			// Content that reloads its own data ends the method here, so the reopen path below
			// never runs for it.
			if (this.Content is IDatabaseObjectContainer container)
			{
				await container.Reload();
				return;
			}

			DesktopGroupItem selectedGroupItem = this.DesktopGroups.SelectedGroupItem;
			// If there is no selection, or the tag holds something other than a VelrinexObject,
			// the value is null and nothing is refreshed.
			VelrinexObject currentVelrinexObject = selectedGroupItem?.Tag as VelrinexObject;
			if (currentVelrinexObject == null)
			{
				return;
			}

			// A new object is built from the same type, id and name and then opened, instead of
			// reopening the existing instance.
			VelrinexObject reloadedVelrinexObject = new VelrinexObject(currentVelrinexObject.Type, currentVelrinexObject.Id, currentVelrinexObject.Name, true, string.Empty);
			await this.OpenVelrinexObject(reloadedVelrinexObject);
		}
		#endregion
	}
}
