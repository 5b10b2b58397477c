/*
 * Prepares email body text for display. SaveInlineImages writes each image attachment that the
 * body references through a "cid:" link into a folder under the system temp path built from
 * attachmentFolder, then rewrites those links to the local file paths. RenderBody replaces each
 * opening anchor tag with its href text in parentheses, rewrites img tags into self-closing form,
 * and replaces the {AttachmentPath} placeholder with AttachmentPath.
 */
namespace Velrinex.Client.Windows.Controls; 

using System;
using System.Windows.Controls;

using System.IO;
using System.Linq;

using Limilabs.Mail;
using Limilabs.Mail.MIME;

using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;

using Size = System.Windows.Size;

public partial class VelrinexEMail {
	#region Private Methods

	private string SaveInlineImages(Limilabs.Mail.IMail Mail, string BodyText) {
		var Result = BodyText;

		// Only JPEG, PNG, TIFF, GIF, BMP and octet-stream attachments are considered, so other
		// attachment types never change the body.
		foreach (var Attachment in Mail.Attachments.Where(item =>
			item.ContentType.IsIn(Limilabs.Mail.Headers.ContentType.ImageJpeg,
							Limilabs.Mail.Headers.ContentType.ImagePng,
							Limilabs.Mail.Headers.ContentType.ImageTiff,
							Limilabs.Mail.Headers.ContentType.ImageGif,
							Limilabs.Mail.Headers.ContentType.ImageBmp,
							Limilabs.Mail.Headers.ContentType.ApplicationOctetStream))) {

			if (Attachment.ContentType != Limilabs.Mail.Headers.ContentType.ImageGif
				&& Attachment.ContentType != Limilabs.Mail.Headers.ContentType.ImageJpeg
				&& Attachment.ContentType != Limilabs.Mail.Headers.ContentType.ImagePng
				&& Attachment.ContentType != Limilabs.Mail.Headers.ContentType.ImageTiff
				&& Attachment.ContentType != Limilabs.Mail.Headers.ContentType.ImageBmp
				&& Attachment.ContentType != Limilabs.Mail.Headers.ContentType.ApplicationOctetStream) { continue; }

			string ContentId = $"cid:{Attachment.ContentId}";
			// An attachment that the body does not reference is not written to disk.
			if (Result.IndexOf(ContentId, StringComparison.Ordinal) < 0) { continue; }

			string FolderName = Path.Combine(Path.GetTempPath(), this.attachmentFolder, @"Images\");
			// CreateDirectory also succeeds when the folder already exists, so repeating it for
			// each attachment does no harm.
			Directory.CreateDirectory(FolderName);

			// An octet-stream file name must contain "name=" with text after it. Otherwise the
			// method returns at once with the body as rewritten so far, and later attachments are
			// not processed.
			if (Attachment.ContentType == Limilabs.Mail.Headers.ContentType.ApplicationOctetStream) {
				string RelativeFileName = Attachment.FileName.Replace("\"", string.Empty);
				int Found = RelativeFileName.ToLower().IndexOf("name=", StringComparison.Ordinal);
				if (Found < 0) { return Result; }
				RelativeFileName = RelativeFileName.Substring(Found + "name=".Length, RelativeFileName.Length - Found - "name=".Length).Trim();
				if (RelativeFileName.Length <= 0) { return Result; }
			}

			string FileName = FolderName + Path.GetFileName(Attachment.FileName);
			int ConvertedLength = Attachment.Data.Length;

			FileStream Writer = null;
			try {
				// FileMode.Create overwrites any file of the same name left by an earlier
				// attachment or call.
				Writer = new FileStream(FileName, FileMode.Create, FileAccess.Write);
				Writer.Write(Attachment.Data, 0, ConvertedLength);
			} finally {
				Writer?.Dispose();
			}

			// Replace swaps every occurrence of the cid link, so repeated references all point to
			// the one written file.
			Result = Result.Replace(ContentId, FileName);
		}

		return Result;
	}

	#endregion

	#region Public  Methods

	public string RenderBody(string body) {
		// Bodies of five characters or fewer come back unchanged.
		if (body.Length <= 5) { return body; }

		var Start = body.ToLower().IndexOf("<a ", StringComparison.Ordinal);
		// After each rewrite the search restarts at the beginning of the body, because the
		// rewritten tag no longer contains "<a ". Closing anchor tags are left in place.
		while (Start >= 0) {
			var TagEnd = body.IndexOf(">", Start + 5, StringComparison.Ordinal);
			if (TagEnd < 0) { break; }

			var IndexHrefBegin = body.ToLower().IndexOf("href=", Start + 5, StringComparison.Ordinal);
			var IndexHrefEnd = IndexHrefBegin < 0 ? -1 : body.IndexOf(" ", IndexHrefBegin + 5, StringComparison.Ordinal);
			// The href value ends at the next space, or at the tag end when the href lies inside
			// this tag and no space comes before the tag end.
			if (IndexHrefBegin >= 0 && IndexHrefBegin < TagEnd && (IndexHrefEnd < 0 || IndexHrefEnd > TagEnd)) { IndexHrefEnd = TagEnd; }
			if (IndexHrefEnd < 0) {
				Start = body.ToLower().IndexOf("<a ", Start + 1, StringComparison.Ordinal);
				continue;
			}

			// The opening tag, from Start through TagEnd, becomes a space, the href text (quotes
			// kept) in parentheses, and another space.
			body = $"{body[..Start]} ({body.Substring(IndexHrefBegin + 5, IndexHrefEnd - IndexHrefBegin - 5)}) {body.Substring(TagEnd + 1, body.Length - TagEnd - 1)}";
			Start = body.ToLower().IndexOf("<a ", StringComparison.Ordinal);
		}

		if (body.Length <= "<img".Length) { return body; }

		Start = body.ToLower().IndexOf("<img", StringComparison.Ordinal);
		while (Start >= 0) {
			var End = body.IndexOf(">", Start + "<img".Length, StringComparison.Ordinal);
			if (End < 0) {
				Start = body.ToLower().IndexOf("<img", Start + 1, StringComparison.Ordinal);
				continue;
			}

			// For example, "<img src=x>" becomes "<img  src=x />", because the original attribute
			// text keeps its leading space.
			body = $"{body[..Start]}<img {body.Substring(Start + "<img".Length, End - Start - "<img".Length)} />{body.Substring(End + 1, body.Length - End - 1)}";
			// Searching from Start + 1 moves past the tag just rewritten.
			Start = body.ToLower().IndexOf("<img", Start + 1, StringComparison.Ordinal);
		}

		body = body.Replace("{AttachmentPath}", this.AttachmentPath);

		return body;
	}

	#endregion

}
