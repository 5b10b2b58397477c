/*
 * Routed event data for evaluating a function, with up to four untyped inputs and their count,
 * decimal positions, the result type and a settable ResultValue.
 */
using System.Windows;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public class EvaluateArgs : RoutedEventArgs
    {
        public EvaluateArgs()
        {
        }

        public int DecimalPositions { get; set; }

        public object Parameter1 { get; set; }

        public object Parameter2 { get; set; }

        public object Parameter3 { get; set; }

        public object Parameter4 { get; set; }

        public int Parameters { get; set; }

        public ParamType ResultType { get; set; }

        public object ResultValue { get; set; }

       
    }
}
