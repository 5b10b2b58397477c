/*
 * Exception type that only forwards an optional message to System.Exception and adds no state.
 */
using System;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    public class ServerExceptionBase : Exception
    {
        public ServerExceptionBase()
            : base()
        { }
        public ServerExceptionBase(string message)
       : base(message)
        { }

    }

}
