/*
 * Holds a value that changes to a fixed second value when disposed, so a using block can set a
 * state on entry and have it replaced by the disposed value on exit.
 */
using System;

namespace Velrinex.Client.Common.Utils.Helpers
{
    public class GenericFlag<T> : IDisposable
    {
        private T _value;
        private readonly T _disposedValue;

        //---------------------------------------------------------------------

        public T Value
        {
            get { return _value; }
        }

        //---------------------------------------------------------------------

        public GenericFlag(T initialValue, T disposedValue)
        {
            _value = initialValue;
            _disposedValue = disposedValue;
        }

        //---------------------------------------------------------------------

        public void Dispose()
        {
            // Dispose only overwrites the value, so calling it again changes nothing and Value
            // stays readable afterwards.
            _value = _disposedValue;
        }
    }
}
