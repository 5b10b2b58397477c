// Stand-in for the report engine (see evrilix.Reporting.csproj): the designer's request for the
// values a function parameter may take.
using System;
using System.Collections;

namespace evrilix.Reporting
{
    public class ParameterAutoCompleteEventArgs : EventArgs
    {
        public int ParamIndex { get; set; }

        public IList Source { get; set; }
    }
}
