// Stand-in for the report engine (see evrilix.Reporting.csproj): the engine object a program
// designs, prints and exports reports with.
using System;

namespace evrilix.Reporting
{
    public class ListLabel : IDisposable
    {
        public LlCore Core { get; } = new LlCore();

        public VariableCollection Variables { get; } = new VariableCollection();

        public void Dispose()
        {
        }
    }
}
