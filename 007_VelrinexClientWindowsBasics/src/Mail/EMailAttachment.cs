using System;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// A file sent along with a mail that the server transports (EmTransAttachments).
    /// </summary>
    public class EMailAttachment
    {
        public EMailAttachment(Guid guid, string fileName, byte[] content)
        {
            Guid = guid;
            FileName = fileName;
            Content = content;
        }

        public Guid Guid { get; }
        public string FileName { get; }
        public byte[] Content { get; }
    }
}
