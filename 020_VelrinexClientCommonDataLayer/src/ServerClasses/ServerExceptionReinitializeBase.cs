/*
 * Exception type, not derived from ServerExceptionBase, that only forwards an optional message to
 * System.Exception.
 */
using System;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public class ServerExceptionReinitializeBase : Exception
    {
        public ServerExceptionReinitializeBase()
            : base()
        { }
        public ServerExceptionReinitializeBase(string message)
       : base(message)
        { }

    }

}
