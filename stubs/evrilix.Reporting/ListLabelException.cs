// Stand-in for the report engine (see evrilix.Reporting.csproj): the base of its errors.
using System;

namespace evrilix.Reporting
{
    public class ListLabelException : Exception
    {
        public ListLabelException(string message)
            : base(message)
        {
        }
    }
}
