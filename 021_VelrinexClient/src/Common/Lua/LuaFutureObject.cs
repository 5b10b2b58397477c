/*
 * Signals when an asynchronous result is ready by raising an event, exposing the result value and
 * a success flag.
 */
using System.Windows;

namespace Velrinex.Client.Common.Lua
{
    public class LuaFutureObject : ILuaFutureObject
    {
        public event RoutedEventHandler Complete;

        /// <summary>
        /// If nothing is subscribed, this does nothing. Handlers see whatever Result and Succeed
        /// held when this was called.
        /// </summary>
        public void Completed()
        {
            if(Complete != null)
                Complete(this, new RoutedEventArgs());
        }

        public object Result
        {
            get;
            set;
        }

        public bool Succeed
        {
            get;
            set;
        }

        /// <summary>
        /// The object starts as not succeeded, and Result stays null until it is assigned.
        /// </summary>
        public LuaFutureObject()
        {
            Succeed = false;
        }
    }
}
