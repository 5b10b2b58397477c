// Replacement for the mail library (see Limilabs.Mail.csproj): the MIME type of a mail part
// ("type/subtype"); two content types are equal when their MIME type text is equal, ignoring case.
using System;

namespace Limilabs.Mail.Headers
{
    public sealed class ContentType : IEquatable<ContentType>
    {
        public static readonly ContentType ImageJpeg = new ContentType("image/jpeg");
        public static readonly ContentType ImagePng = new ContentType("image/png");
        public static readonly ContentType ImageTiff = new ContentType("image/tiff");
        public static readonly ContentType ImageGif = new ContentType("image/gif");
        public static readonly ContentType ImageBmp = new ContentType("image/bmp");
        public static readonly ContentType ApplicationOctetStream = new ContentType("application/octet-stream");

        public ContentType(string mimeType)
        {
            MimeType = mimeType ?? string.Empty;
        }

        public string MimeType { get; }

        public bool Equals(ContentType other) => other is not null && string.Equals(MimeType, other.MimeType, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => Equals(obj as ContentType);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(MimeType);

        public static bool operator ==(ContentType left, ContentType right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(ContentType left, ContentType right) => !(left == right);

        public override string ToString() => MimeType;
    }
}
