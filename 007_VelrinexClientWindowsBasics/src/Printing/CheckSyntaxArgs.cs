/*
 * Routed event data for a syntax check, with up to four untyped parameters and their count,
 * decimal positions, the result type, and settable validity and error-text fields.
 */
using System.Windows;

namespace Velrinex.Client.Windows.Basics.Printing
{

    public class CheckSyntaxArgs:RoutedEventArgs
    {
        public CheckSyntaxArgs()
        {
        }

        public int DecimalPositions { get; set; }

        public string ErrorText { get; set; }

        public bool IsValid { get; set; }

        public int Parameters { get; set; }

        public object Parameter1 { get; set; }

        public object Parameter2 { get; set; }

        public object Parameter3 { get; set; }

        public object Parameter4 { get; set; }

        public ParamType ResultType { get; set; }
    }
}
