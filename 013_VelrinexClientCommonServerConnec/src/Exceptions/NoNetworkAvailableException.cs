/*
 * Exception for when no network is available, marked with the UsedByPlugins attribute, with
 * constructors taking nothing, a message, or a message and inner exception.
 */
using System;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.ServerConnector.Exceptions
{
    [UsedByPlugins]
    public class NoNetworkAvailableException : System.Exception
    {
        public NoNetworkAvailableException()
        {
        }

        public NoNetworkAvailableException(string message) : base(message)
        {
        }

        public NoNetworkAvailableException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
