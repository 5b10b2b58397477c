using System;
using System.Net;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// An error the server reported (DoError) or a call the server did not answer with success
    /// (RestServiceClient).
    /// </summary>
    public class ServerException : ServerExceptionBase
    {
        public enum ServerErrorCode
        {
            NA,
            ServerRestarted
        }

        public ServerException(string message, ServerErrorCode errorCode)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public ServerException(string message, HttpStatusCode statusCode, ServerErrorCode errorCode)
            : this(message, errorCode)
        {
            StatusCode = statusCode;
        }

        public ServerErrorCode ErrorCode { get; }

        public HttpStatusCode? StatusCode { get; }
    }
}
