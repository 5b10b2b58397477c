// Stand-in for the report engine (see evrilix.Reporting.csproj): a table of a data provider, as
// the program's providers implement it for the engine to read, sort and filter.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace evrilix.Reporting.DataProviders
{
    public interface ITable
    {
        bool SupportsCount { get; }

        bool SupportsSorting { get; }

        bool SupportsAdvancedSorting { get; }

        bool SupportsFiltering { get; }

        int Count { get; }

        string TableName { get; }

        IEnumerable<ITableRow> Rows { get; }

        ReadOnlyCollection<string> SortDescriptions { get; }

        ITableRow SchemaRow { get; }

        void ApplySort(string sortDescription);

        void ApplyFilter(string filter);
    }
}
