/*
 * Exception type that adds only a constructor taking a message.
 */
using System;

namespace Velrinex.Client.Windows.Basics
{
    public class EmailClientNotFoundException : Exception
    {
        public EmailClientNotFoundException(String message) : base(message)
        {
        }
    }
}
