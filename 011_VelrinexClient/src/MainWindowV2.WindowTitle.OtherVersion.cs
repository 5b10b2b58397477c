/*
 * Builds the main window's status title from the logged-in user's name, plus a telephony client
 * mapping when a saved layout exists, and fills an info text block with the weekday, calendar week
 * and date. The info text turns red in the test environment, and the status text takes the same
 * colour. When the desktop is being closed, the docked document panel that hosts it is handed on
 * to CloseDocumentPanel.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using Velrinex.Client.Exceptions;
using Velrinex.Client.Windows.Basics.Texts;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Logging;
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Velrinex.Client
{
	/// <summary>
	/// Interaction logic for MainWindowV2.xaml
	/// </summary>
	public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
	{
		private async void WriteWindowTitle()
		{
			string title = string.Empty;

			try
			{
				if (this.LoggedInUser != null)
				{
					// A non-empty display name is used trimmed; otherwise the user name is the
					// result, because "" + " " + "jdoe" trims to "jdoe".
					title = this.LoggedInUser.DisplayName != string.Empty ? this.LoggedInUser.DisplayName.Trim() : (this.LoggedInUser.DisplayName + @" " + this.LoggedInUser.UserName).Trim();
				}

				string cti = string.Empty;

				try
				{
					// Without a saved layout no mapping is fetched, so cti stays empty and the
					// title gets no " | " suffix.
					if (this.hasSavedLayout)
					{
						cti = await this.GetTelephonyClientMapping(false);
					}
				}
				catch (ClientNotSetException e)
				{
					VelrinexMessageBox.Show(this, LocalizationMain.ServerIsUnreachableNoConnectionInformationsAvailable, e, LocalizationMain.ExceptionPositionInControl + @": MainWindowV2(168)");

					// ClientNotSetException is rethrown after the dialog so the outer handler
					// stops titleRefreshTimer; any other failure just drops the mapping.
					throw;
				}
				catch (Exception e)
				{
					VelrinexMessageBox.Show(this, LocalizationMain.ExceptionOnGetConnectionListener, e, LocalizationMain.ExceptionPositionInControl + @": MainWindowV2(168)");

					cti = string.Empty;
				}


				if (cti != string.Empty)
				{
					title = title + @" | " + cti;
				}

				// The text block is looked up again in the template on each call; the as-cast
				// yields null when it is absent, and then the date line is skipped.
				this.infoTextBlock = this.Template.FindName("verChannelIdText", this) as TextBlock;

				if (this.statusTextBlock != null)
				{
					this.statusTextBlock.Text = title;
				}

				if (this.infoTextBlock != null)
				{
					// The text is the weekday name, the localized calendar-week label with the
					// number from GetCalendarWeek, and the date as day.month.year.
					this.infoTextBlock.Text = DateTime.Now.ToString("dddd") + @" | " + BasicTranslations.GetText(EnumTexts.CalendarWeek) + @" " + this.GetCalendarWeek(DateTime.Now).ToString() + @" | " + DateTime.Now.ToString("dd.MM.yyyy");
					this.infoTextBlock.Foreground = this.IsTestEnvironment ? Brushes.Red : Brushes.Black;

					if (this.statusTextBlock != null)
					{
						this.statusTextBlock.Foreground = this.infoTextBlock.Foreground;
					}
				}
			}
			catch (ClientNotSetException)
			{
				// Because this method is async void, the rethrown exception goes to the
				// synchronization context rather than to a caller.
				this.titleRefreshTimer.Stop();

				throw;
			}
			catch (Exception t)
			{
				this.LogException(t, LocalizationMain.ExceptionPositionInControl + @": MainWindowV2(168)");
			}
		}

		private async void Window_PreviewClosing(object sender, CloseDesktopEventArgs args)
		{
			// If no panel hosts the closing desktop, FirstOrDefault gives null, which is passed on
			// unchanged.
			DocumentPanel? docRunning = this.dockControl.Items.OfType<DocumentPanel>().FirstOrDefault(doc => doc.Content == args.Desktop);

			await this.CloseDocumentPanel(docRunning, args.CloseThisDesktop);
		}
	}
}
