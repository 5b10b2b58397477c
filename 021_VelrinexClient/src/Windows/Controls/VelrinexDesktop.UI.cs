using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop
	{
		private async void DocumentItemGrid_Click(object sender, GridDetailObjectEventArgs e)
		{
			var thisView = this;

			Stopwatch stopwatch=null;
			var numberOfServerCalls = 0;
			// The clicked grid is remembered before loading starts, so it stays set even when
			// loading the details fails.
			if (sender is VelrinexGrid)
			{
				DataGrid = sender as VelrinexGrid;
			}
			try
			{
				stopwatch = new System.Diagnostics.Stopwatch();
				numberOfServerCalls = Velrinex.Client.Common.ServerConnector.ServerConnector.serverCalls;
				stopwatch.Start();
				await this.Dispatcher.Invoke(new Func<Task>(async () =>
				{
					thisView.Log("Load details");
					await thisView.ShowDetails(sender, e);
				}));
				stopwatch.Stop();
				// serverCalls is a shared static counter, so this difference also counts calls
				// made by any other work that ran during the await, not just ShowDetails.
				var numberOfServerCalls2 = Velrinex.Client.Common.ServerConnector.ServerConnector.serverCalls - numberOfServerCalls;
				this.Log($"Details UI: {numberOfServerCalls2} in {stopwatch.ElapsedMilliseconds}", null, "Load details");
			}
			catch (Exception ex)
			{
				this.LogError(ex, "Load details");
				// The message box shows the exception message followed by its stack trace.
				VelrinexMessageBox.Show(string.Concat(ex.Message, Environment.NewLine, ex.StackTrace), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
			}
		}
		public async Task PrintToMail(string mailAdress)
		{
			await desktopPrinter.PrepareMailAsync(mailAdress);
		}
		private async void DocumentItemGrid_OnKeyDown(object sender, KeyEventArgs keyEventArgs)
		{
			if (keyEventArgs.Handled)
			{
				return;
			}
			if (keyEventArgs.Key == Key.F12)
			{
				if (ToolButtonActions.Visibility == Visibility.Visible)
				{
					if (Content is VelrinexGrid || Content is VelrinexDetailViewEx)
					{
						await OpenActionsMenu();
						// Handled is set only after the menu call returns; if that call throws,
						// the event stays unhandled and the exception escapes this async void
						// handler.
						keyEventArgs.Handled = true;
					}
				}
			}
		}
	}
}
