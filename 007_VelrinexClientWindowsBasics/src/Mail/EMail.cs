/*
 * Builds an SMTP mail message with an HTML view and inline images, and sends it. SendMailSMTP
 * first gets a message with its addresses from BuildMailMessage. If an image list is given,
 * AddImageViews rewrites each image source to a cid:PartN reference and attaches the image as a
 * linked resource, loaded from inline base64 data, a web address or a file path. Without a list,
 * the body alone becomes the HTML view. Attachments are added next, and the send runs inside
 * Task.Run only when both a username and a password are non-empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using System.Xml.Serialization;
using System.Net;

namespace Velrinex.Client.Windows.Basics.Mail
{
	public partial class EMail
	{
		public static List<EMailAccount> EMailAccounts = new List<EMailAccount>();
		IServerConnector serverConnector;

		string street;
		string bodyText;
		string postalCode;
		string country;
		string copyAddress;
		string replyAddress;
		string mailAddress;
		string letterSalutation;
		string title;
		string firstName;
		string lastName;
		string documentNumber;
		string documentDate;


		public string VentureGUID
		{
			get { return replyAddress; }
			set { replyAddress = value; }
		}
		public string MailAdress
		{
			get { return mailAddress; }
			set { mailAddress = value; }
		}
		public string LetterSalutation
		{
			get { return letterSalutation; }
			set { letterSalutation = value; }
		}
		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		public string FirstName
		{
			get { return firstName; }
			set { firstName = value; }
		}
		public string LastName
		{
			get { return lastName; }
			set { lastName = value; }
		}
		public string DocumentNumber
		{
			get { return documentNumber; }
			set { documentNumber = value; }
		}
		public string DocumentDate
		{
			get { return documentDate; }
			set { documentDate = value; }
		}

		private MailMessage mailMessage;

		private MailMessage GetMailMessage()
		{
			return mailMessage;
		}

		private void SetMailMessage(MailMessage value)
		{
			mailMessage = value;
		}

		/// <summary>
		/// Returns the text after the last backslash, so "C:\\a\\b.txt" gives "b.txt"; a string
		/// without a backslash is returned whole.
		/// </summary>
		private static string GetFileName(object SourceFile)
		{
			return SourceFile.ToString().Split('\\').Last();
		}

		/// <summary>
		/// Rejoins every dot-separated part except the last. For "report.final.pdf" the loop
		/// appends "report." and "final.", then at index 2 drops the trailing dot to give
		/// "report.final"; a name with no dot gives an empty string.
		/// </summary>
		private static string GetNameWithoutExtension(object SourceFile)
		{
			string[] splittedFileName = SourceFile.ToString().Split('.');
			string result = String.Empty;
			for (int i = 0; i < splittedFileName.Length; i++)
			{
				if (i > splittedFileName.Length - 2)
				{
					if (result.Length > 0)
					{
						result = result.Remove(result.Length - 1, 1);
						break;
					}
					result = string.Empty;
					break;
				}
				result += $"{splittedFileName[i]}.";
			}

			return result;
		}


		/// <summary>
		/// The HTML view is built from body with a trailing "&lt;br /&gt;\r\n", while Body gets an
		/// encoded copy; either way the filled message is returned, disposed when it was sent.
		/// </summary>
		public async Task<MailMessage> SendMailSMTP(string from, string to, string cc, string bcc, string subject, string body, string plainBody, List<string> images,
						   bool isHtml, List<MailAttachment> attachments, string server, int port, bool ssl, string username,
						   string password, bool createDocument)
		{

			MailMessage email = BuildMailMessage(to, cc, bcc, from);
			email.BodyEncoding = System.Text.Encoding.UTF8;
			email.Subject = subject;

			// Encoded before the line break below is appended, so Body does not carry that suffix.
			var HTMLBody = WebUtility.HtmlEncode(body);


			if (body.EndsWith("<br />\r\n") == false)
				body = body + "<br />\r\n";

			if (images != null)
			{
				AddImageViews(body, images, email);
			}
			else
			{

				// Without an image list, the HTML view holds only the body.
				string bd = body;
				email.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(bd, null, "text/html"));
			}


			email.Body = StringHelper.ParseToHtml(HTMLBody);
			email.IsBodyHtml = isHtml;
			// The subject uses ISO-8859-1 while the body uses UTF-8.
			email.SubjectEncoding = Encoding.GetEncoding("ISO-8859-1");

			// attachments must not be null, since foreach over null throws.
			foreach (MailAttachment attachment in attachments)
				email.Attachments.Add(new Attachment(attachment.File));

			return await Task.Run(() =>
			{


				// username and password must not be null; if either is empty no client is created
				// and the unsent, undisposed message is returned.
				if (username.Length > 0 && password.Length > 0)
				{
					SmtpClient client = new SmtpClient(server, port);
					client.UseDefaultCredentials = false;
					client.Credentials = new NetworkCredential(username, password);
					client.EnableSsl = ssl;
					// Idle connections close after 2 ms, and TCP keep-alive probes start after
					// 2000 ms and repeat every 2000 ms.
					client.ServicePoint.MaxIdleTime = 2;
					client.ServicePoint.SetTcpKeepAlive(true, 2000, 2000);
					// 5 * 60 * 1000 = 300000 ms, five minutes.
					client.Timeout = 5 * 60 * 1000;
					client.Send(email);
					email.Dispose();
				}
				return email;

			});


		}

		/// <summary>
		/// Each address string must be non-null because Length is read before splitting.
		/// </summary>
		private static MailMessage BuildMailMessage(string ToAddress, string CC, string BCC, string SenderAddress)
		{
			var email = new MailMessage();
			email.From = new MailAddress(SenderAddress);
			//Add receivers
			if (ToAddress.Length > 0)
			{
				// Entries are split on ';' and not trimmed; empty entries such as in "a@x;;b@x"
				// are skipped.
				string[] addMail = ToAddress.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < addMail.Length; i++)
				{
					string address = addMail[i];
					email.To.Add(address);
				}
			}

			//Add CCs
			if (CC.Length > 0)
			{
				string[] addMail = CC.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < addMail.Length; i++)
				{
					string address = addMail[i];
					email.CC.Add(address);
				}
			}

			//Add BCCs
			if (BCC.Length > 0)
			{
				string[] addMail = BCC.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < addMail.Length; i++)
				{
					string address = addMail[i];
					email.Bcc.Add(address);
				}
			}

			return email;
		}

		private static void AddImageViews(string body, List<string> images, MailMessage email)
		{
			int n = 1;
			foreach (string id in images)
			{
				// Both attribute casings are rewritten; if "logo.png" is the second image,
				// src="logo.png" becomes src="cid:Part2".
				body = body.Replace("src=\"" + id + "\"", "src=\"cid:Part" + n + "\"");
				body = body.Replace("SRC=\"" + id + "\"", "SRC=\"cid:Part" + n + "\"");
				n++;
			}

			AlternateView alternateView = AlternateView.CreateAlternateViewFromString(body, null, "text/html");

			int i = 1;

			foreach (string img in images)
			{
				// A comma marks inline data, and everything after the first comma is treated as
				// base64.
				int idx = img.IndexOf(",", 0, StringComparison.Ordinal);
				if (idx >= 0)
				{
					AddDataImage(img, idx, i, alternateView);
					i++;
				}
				else
				{
					// The image string needs at least four characters for Substring; "https"
					// addresses also start with "http".
					if (img.Substring(0, 4).ToLower().Contains("http"))
					{
						if (TryAddRemoteImage(img, i, alternateView))
							i++;
					}
					else
					{
						// Any other string is read as a file path.
						AddLinkedResource(img, i, alternateView);
						i++;
					}
				}
			}

			//add the views
			email.AlternateViews.Add(alternateView);
		}

		private static void AddLinkedResource(string src, int n, AlternateView alternateView)
		{
			// The file is labelled image/png whatever its real type; ContentId PartN matches the
			// cid:PartN written into the body.
			LinkedResource resource = new LinkedResource(src, "image/png");
			resource.ContentId = $"Part{n}" + "";
			resource.TransferEncoding = System.Net.Mime.TransferEncoding.Base64;
			alternateView.LinkedResources.Add(resource);
		}

		private static bool TryAddRemoteImage(string src, int n, AlternateView alternateView)
		{
			LinkedResource resource;
			Uri uri;
			// Create a web request for the specified URI.
			HttpWebRequest webRequest = WebRequest.Create(src) as HttpWebRequest;
			HttpWebResponse webResponse;
			// The response stream is handed to the resource, which reads it when the message is
			// sent.
			webResponse = webRequest?.GetResponse() as HttpWebResponse;
			if (webResponse != null)
			{
				resource = new LinkedResource(webResponse.GetResponseStream());
				resource.ContentId = $"Part{n}" + "";
				uri = new Uri(src);
				resource.ContentLink = uri;
				alternateView.LinkedResources.Add(resource);
			}
			else { return false; }
			return true;
		}


		private static void AddDataImage(string src, int commaIndex, int n, AlternateView alternateView)
		{
			// For "x,QUJD" commaIndex is 1, so start is 2 and "QUJD" is decoded into a memory
			// stream.
			int start = commaIndex + ",".Length;
			LinkedResource resource = new LinkedResource(new MemoryStream(Convert.FromBase64String(src.Substring(start, src.Length - start))));
			resource.ContentId = $"Part{n}" + "";
			resource.TransferEncoding = System.Net.Mime.TransferEncoding.Base64;
			alternateView.LinkedResources.Add(resource);
		}
	}
}
