// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the old and the new
// value of a property that changed.
using System;

namespace DevExpress.Xpf.Core
{
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }
}
