/*
 * Routed event data that carries the newly selected item, typed as T.
 */
using System.Windows;

namespace Velrinex.Client.Common.Lua.Common
{
    public class SelectedItemChangedEventArgs<T> : RoutedEventArgs
    {
        public T SelectedItem { get; set; }
    }
}
