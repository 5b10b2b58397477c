// Replacement for the mail library (see Limilabs.Mail.csproj): one attachment (MIME part) of a mail,
// taken from MimeKit's MimePart: its content type, content id, file name and decoded bytes.
using System.IO;
using Limilabs.Mail.Headers;
using MimePart = MimeKit.MimePart;

namespace Limilabs.Mail.MIME
{
    public class MimeData
    {
        public MimeData(MimePart part)
        {
            ContentType = new ContentType(part.ContentType?.MimeType);
            ContentId = part.ContentId;
            FileName = part.FileName;
            using (var stream = new MemoryStream())
            {
                part.Content?.DecodeTo(stream);
                Data = stream.ToArray();
            }
        }

        public ContentType ContentType { get; }

        public string ContentId { get; }

        public string FileName { get; }

        public byte[] Data { get; }
    }
}
