/*
 * Sends a message through EWS, keeping a copy in Sent Items, or renders its body into a PDF file
 * titled with the subject.
 */
using System.Threading.Tasks;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using Velrinex.Client.Windows.Mail.Extensions;

namespace Velrinex.Client.Windows.Mail;

public abstract class MailHelper {
	public static async Task SendMessage(ExchangeMessage message) {
		await message.ToEmailMessage().SendAndSaveCopy(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.SentItems);
	}

	public static void SavePdf(ExchangeMessage message, string filePath) {
		var richEditServer = new RichEditDocumentServer();
		// Only Body is rendered here; BodyPlain is not used.
		richEditServer.HtmlText = message.Body;
		var options = new PdfExportOptions();
		options.DocumentOptions.Title = message.Subject;
		richEditServer.ExportToPdf(filePath, options);
	}
}
