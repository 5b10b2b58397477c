/*
 * Exception with only a parameterless constructor, so it always carries the default message.
 */
using System;

namespace Velrinex.Client.Common.ServerConnector.Exceptions
{
    public class PasswordExpiredException : Exception
    {
        public PasswordExpiredException() : base()
        {
        }
    }
}
