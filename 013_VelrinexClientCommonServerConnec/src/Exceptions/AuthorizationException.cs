/*
 * Exception for authorization failures that carries a message and, optionally, the exception that
 * caused it; it has no parameterless constructor.
 */
using System;

namespace Velrinex.Client.Common.ServerConnector.Exceptions
{
    public class AuthorizationException : Exception
    {
        public AuthorizationException(string message) : base(message)
        {
        }

        public AuthorizationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
