// Stand-in for the report engine (see evrilix.Reporting.csproj): the data a report is printed
// from, served by the program as named tables and relations.
using System.Collections.ObjectModel;

namespace evrilix.Reporting.DataProviders
{
    public interface IDataProvider
    {
        bool SupportsAnyBaseTable { get; }

        ReadOnlyCollection<ITable> Tables { get; }

        ReadOnlyCollection<ITableRelation> Relations { get; }

        ITable GetTable(string tableName);

        ITableRelation GetRelation(string relationName);
    }
}
