// Stand-in for the report engine (see evrilix.Reporting.csproj): the call of a designer function
// that the engine hands to the program to evaluate; the program sets ResultValue.
using System;

namespace evrilix.Reporting
{
    public class EvaluateFunctionEventArgs : EventArgs
    {
        public int DecimalPositions { get; set; }

        public object Parameter1 { get; set; }

        public object Parameter2 { get; set; }

        public object Parameter3 { get; set; }

        public object Parameter4 { get; set; }

        public int Parameters { get; set; }

        public LlParamType ResultType { get; set; }

        public object ResultValue { get; set; }
    }
}
