/*
 * Routed event data carrying a parameter index and an untyped list of values for auto-completion.
 */
using System.Collections;
using System.Windows;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public class AutoCompleteArgs : RoutedEventArgs
    {
        public AutoCompleteArgs()
        {
        }

        public int ParameterIndex { get; set; }

        public IList Values { get; set; }
    }
}
