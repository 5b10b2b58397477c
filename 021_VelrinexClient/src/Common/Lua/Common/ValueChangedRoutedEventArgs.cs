/*
 * Routed event data that carries a value of type T before and after the change.
 */
using System.Windows;

namespace Velrinex.Client.Common.Lua.Common
{
    public class ValueChangedRoutedEventArgs<T> : RoutedEventArgs
    {
        public T OldValue { get; set; }

        public T NewValue { get; set; }
    }
}
