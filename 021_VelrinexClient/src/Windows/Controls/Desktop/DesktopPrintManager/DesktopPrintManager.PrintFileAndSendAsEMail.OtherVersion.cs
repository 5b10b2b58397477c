using Velrinex.Client.Common.Utils;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
	public partial class DesktopPrintManager
	{
		public async Task PrintFile(bool fromMouse)
		{
			// An empty path prints the current document without a file path.
			await PrintFileAsync(fromMouse, string.Empty);
		}

		public async Task SendAsEMail(bool fromMouse, string toEMail)
		{
			await PrintDocumentAsEMailAsync(false, string.Empty, string.Empty, toEMail, fromMouse);
		}

		/// <summary>
		/// The true flag tells PrintDocumentAsEMailAsync to use the given subject and text; the
		/// two-argument overload passes false with empty strings instead.
		/// </summary>
		public async Task SendAsEMail(bool fromMouse, string toEMail, string eMailSubject, string eMailText)
		{
			await PrintDocumentAsEMailAsync(true, eMailSubject, eMailText, toEMail, fromMouse);
		}
	}
}
