// Replacement for the mail library (see Limilabs.Mail.csproj): the error for a command that the
// SMTP server refused, with the server's status code.
using System;

namespace Limilabs.Client.SMTP
{
    public class SmtpResponseException : Exception
    {
        public SmtpResponseException(string message, SmtpResponseCode statusCode, Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        public SmtpResponseCode StatusCode { get; }
    }
}
