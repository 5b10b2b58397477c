// Stand-in for the mail server's web service client API (see Microsoft.Exchange.WebServices.csproj):
// an outgoing message. SendAndSaveCopy builds its MIME form with MimeKit and posts one CreateItem
// request (MessageDisposition SendAndSaveCopy) to the service's Url; a reply other than Success
// throws with the server's message text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using MimeKit;

namespace Microsoft.Exchange.WebServices.Data
{
    public class MessageBody
    {
        public MessageBody(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class EmailAddressCollection : List<string>
    {
    }

    public class AttachmentCollection
    {
        internal readonly List<MimePart> Parts = new List<MimePart>();

        /// <summary>Reads the file now, so a missing file throws here.</summary>
        public void AddFileAttachment(string fileName)
        {
            Parts.Add(new MimePart(MimeTypes.GetMimeType(fileName))
            {
                Content = new MimeContent(new MemoryStream(File.ReadAllBytes(fileName))),
                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                ContentTransferEncoding = ContentEncoding.Base64,
                FileName = Path.GetFileName(fileName)
            });
        }
    }

    public class EmailMessage
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Types = "http://schemas.microsoft.com/exchange/services/2006/types";
        static readonly XNamespace Messages = "http://schemas.microsoft.com/exchange/services/2006/messages";

        readonly ExchangeService service;

        public EmailMessage(ExchangeService service)
        {
            this.service = service;
        }

        public string Subject { get; set; }

        /// <summary>The sender's address; empty leaves the sender to the mail server (the account).</summary>
        public string From { get; set; }

        public MessageBody Body { get; set; }

        public EmailAddressCollection ToRecipients { get; } = new EmailAddressCollection();

        public EmailAddressCollection CcRecipients { get; } = new EmailAddressCollection();

        public EmailAddressCollection BccRecipients { get; } = new EmailAddressCollection();

        public AttachmentCollection Attachments { get; } = new AttachmentCollection();

        public async Task SendAndSaveCopy(WellKnownFolderName savedItemsFolder)
        {
            var request = new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XAttribute(XNamespace.Xmlns + "t", Types),
                new XAttribute(XNamespace.Xmlns + "m", Messages),
                new XElement(Soap + "Header",
                    new XElement(Types + "RequestServerVersion", new XAttribute("Version", service.RequestedServerVersion.ToString()))),
                new XElement(Soap + "Body",
                    new XElement(Messages + "CreateItem", new XAttribute("MessageDisposition", "SendAndSaveCopy"),
                        new XElement(Messages + "SavedItemFolderId",
                            new XElement(Types + "DistinguishedFolderId", new XAttribute("Id", savedItemsFolder.ToString().ToLowerInvariant()))),
                        new XElement(Messages + "Items",
                            new XElement(Types + "Message",
                                new XElement(Types + "MimeContent", new XAttribute("CharacterSet", "UTF-8"), Convert.ToBase64String(ToMime())))))));

            var handler = new HttpClientHandler();
            if (service.Credentials != null)
                handler.Credentials = new NetworkCredential(service.Credentials.UserName, service.Credentials.Password);
            using var client = new HttpClient(handler);
            using var response = await client.PostAsync(service.Url,
                new StringContent(request.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, "text/xml"));
            string reply = await response.Content.ReadAsStringAsync();

            XElement result = null;
            try
            {
                result = XDocument.Parse(reply).Descendants(Messages + "CreateItemResponseMessage").FirstOrDefault();
            }
            catch (System.Xml.XmlException)
            {
            }
            if (result == null)
                throw new HttpRequestException($"The mail server gave no CreateItem reply ({(int)response.StatusCode} {response.ReasonPhrase}).");
            // A failed reply throws InvalidOperationException here, where the real API throws
            // ServiceResponseException.
            if ((string)result.Attribute("ResponseClass") != "Success")
                throw new InvalidOperationException((string)result.Element(Messages + "MessageText") ?? (string)result.Element(Messages + "ResponseCode"));
        }

        byte[] ToMime()
        {
            var mime = new MimeMessage { Subject = Subject ?? string.Empty };
            if (!string.IsNullOrEmpty(From))
                mime.From.Add(MailboxAddress.Parse(From));
            mime.To.AddRange(ToRecipients.Select(MailboxAddress.Parse));
            mime.Cc.AddRange(CcRecipients.Select(MailboxAddress.Parse));
            mime.Bcc.AddRange(BccRecipients.Select(MailboxAddress.Parse));
            // The body text is sent as HTML, as the callers hand the HTML body when there is one.
            var multipart = new Multipart("mixed") { new TextPart("html") { Text = Body?.Text ?? string.Empty } };
            foreach (MimePart part in Attachments.Parts)
                multipart.Add(part);
            mime.Body = multipart;
            using var stream = new MemoryStream();
            mime.WriteTo(stream);
            return stream.ToArray();
        }
    }
}
