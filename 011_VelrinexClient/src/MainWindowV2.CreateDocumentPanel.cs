/*
 * Opens a document panel in one of three ways, chosen by the edit mode: as a tab in the active
 * desktop's document group, floating, or with default placement. The floating path takes the
 * invoking desktop when there is one, floats the panel over that desktop's floating window or over
 * this window, then initializes the group. Every path but the tab one activates the panel.
 */
using System.Threading.Tasks;

using DevExpress.Xpf.Docking;
using System.Windows;


using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client
{
	/// <summary>
	/// Interaction logic for MainWindowV2.xaml
	/// </summary>
	public partial class MainWindowV2 : Window
	{
		private async Task<VelrinexDesktop> CreateDocumentPanel(bool bShowMenu, EditOptions editOptions)
		{
			DocumentPanel panel;

			if(editOptions != null && editOptions.EditMode == EditModes.NewTab)
			{
				// A parent that is not a DocumentGroup yields null here.
				var groupPanel = this.ActiveDesktop.DocumentPanel.Parent as DocumentGroup;

				panel = await this.ShowControl(true, bShowMenu, groupPanel, editOptions.ActivateContent);
			}
			else if(editOptions != null && editOptions.EditMode == EditModes.NewWindow)
			{
				panel = await this.CreateFloatingDocumentPanel(bShowMenu, editOptions);
			}
			else
			{
				panel = await this.ShowControl(true, bShowMenu, null, true);
			}

			// Null options give null, which differs from NewTab, so the default path activates
			// too.
			if(editOptions?.EditMode != EditModes.NewTab)
				this.dockControl.Activate(panel);

			return this.ActiveDesktop;
		}

		private async Task<DocumentPanel> CreateFloatingDocumentPanel(bool bShowMenu, EditOptions editOptions)
		{
			FloatGroup group;

			var desktop = this.ActiveDesktop;

			if(editOptions.InvokingObject is VelrinexDesktop contextDesktop)
				desktop = contextDesktop;

			var floatingPane = this.FindFloatingPaneWindow(desktop);

			var panel = await this.ShowControl(true, bShowMenu, null, false);

			if(floatingPane != null)
				group = this.dockControl.Float(panel, floatingPane);
			else
				group = this.dockControl.Float(panel, this);

			this.InitializeFloatGroup(group);

			return panel;
		}

		/// <summary>
		/// The floating window the desktop is shown in, or null while it sits in this window.
		/// </summary>
		private Window FindFloatingPaneWindow(VelrinexDesktop desktop)
		{
			if (desktop == null)
				return null;

			var window = Window.GetWindow(desktop);
			// Returning null for this window makes the caller float over the main window.
			return ReferenceEquals(window, this) ? null : window;
		}
	}
}
