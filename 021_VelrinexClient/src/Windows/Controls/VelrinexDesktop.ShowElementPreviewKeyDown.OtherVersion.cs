/*
 * Refreshes and shows grids and detail views when they are displayed on the desktop, and routes
 * key presses through plugin events. When an element is shown, the caption and icon are set first,
 * then a grid is reloaded, depending on what Content holds. Key presses raise a cancelable
 * before-event and then an after-event. F5 then fetches tags under the spinning wheel.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Docking;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
	{
		#region IParent members
		private async Task showElementAsync(UIElement element)
		{
			// What a grid does depends on Content. With any other Content it does nothing.
			if (element is VelrinexGrid a_mg_Grid)
			{
				if (Content is VelrinexGrid)
				{
					setCaption(a_mg_Grid.ObjectCaption, null);
					setIcon(new IconSetProperties(DateTime.Now, true, ""));
					await a_mg_Grid.RefreshAsync(false);
				}
				else if (Content is VelrinexDetailViewEx a_ex_DetailView &&
				         DetailContainer?.Content is VelrinexGrid a_mg_DetailGrid)
				{
					setCaption(a_mg_Grid.ObjectCaption, null);
					setIcon(new IconSetProperties(DateTime.Now, false, ""));
					await a_ex_DetailView.loadGridAsync(a_mg_DetailGrid);
				}
			}

			// This check is made apart from the grid branch above and is skipped while dragging.
			if (element is VelrinexDetailViewEx a_ex_Element && !isDragging)
			{
				setCaption(a_ex_Element.TabCaption, null);
				setIcon(new IconSetProperties(DateTime.Now, true, ""));
				await a_ex_Element.loadGridAsync(a_ex_Element.Grid);
			}
		}

		private async void OnPreviewKeyDown(object p_obj_Sender, KeyEventArgs e)
		{
			// Once the template is applied, every key is swallowed here without raising any event.
			if (isTemplateApplied)
			{
				e.Handled = true;
				return;
			}
			if (e.Handled)
				return;
			try
			{
				var a_ev_BeforeKeyDown = new EventBeforeKeyDown(this, e);
				await EventDispatcher.raiseEventAsync(this, a_ev_BeforeKeyDown, "");
				// A before-listener that sets Handled cancels the after-event and the F5 fetch.
				e.Handled = a_ev_BeforeKeyDown.Handled;
				if (e.Handled)
					return;
				await EventDispatcher.raiseEventAsync(this, new EventAfterKeyDown(this, e), "");
				if (e.Key is Key.F5)
					await runWithSpinningWheelAsync(FetchTagsAsync, true);
			}
			catch (Exception ex)
			{
				// Because the handler is async void, errors are caught here and shown in a popup.
				PopupError.displayError(this, ex, null, true, LogLevel.Error, "ERROR_handlePreviewKeyDown");
			}
		}
		#endregion
	}
}
