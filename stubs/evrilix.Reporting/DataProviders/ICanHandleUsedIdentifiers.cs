// Stand-in for the report engine (see evrilix.Reporting.csproj): a data provider that the engine
// tells which fields and variables a report uses, so it need load only those.
using System.Collections.ObjectModel;

namespace evrilix.Reporting.DataProviders
{
    public interface ICanHandleUsedIdentifiers
    {
        void SetUsedIdentifiers(ReadOnlyCollection<string> identifiers);
    }
}
