/*
 * Exception for failed network communication, with three constructors: no arguments, a message, or
 * a message and the causing exception.
 */
using System;

namespace Velrinex.Client.Common.ServerConnector.Exceptions
{
    public class NetworkCommunicationException : Exception
    {
        public NetworkCommunicationException()
        {
        }

        public NetworkCommunicationException(string message) : base(message)
        {
        }

        public NetworkCommunicationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
