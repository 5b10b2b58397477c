/*
 * Exception type that only passes its message on to the base Exception.
 */
using System;

namespace Velrinex.Client.Exceptions
{
    public class ClientNotSetException : Exception
    {
        public ClientNotSetException(string message) : base(message) { }
    }
}
