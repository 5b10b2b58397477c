// Stand-in for the report engine (see evrilix.Reporting.csproj): one row of a data provider's
// table, as the program's providers implement it for the engine to read.
using System.Collections.ObjectModel;

namespace evrilix.Reporting.DataProviders
{
    public interface ITableRow
    {
        ReadOnlyCollection<ITableColumn> Columns { get; }

        bool SupportsGetParentRow { get; }

        string TableName { get; }

        ITable GetChildTable(ITableRelation relation);

        ITableRow GetParentRow(ITableRelation relation);
    }
}
