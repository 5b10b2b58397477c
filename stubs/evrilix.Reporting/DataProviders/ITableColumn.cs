// Stand-in for the report engine (see evrilix.Reporting.csproj): the column of a data provider's
// table, as the program's providers implement it for the engine to read.
using System;

namespace evrilix.Reporting.DataProviders
{
    public interface ITableColumn
    {
        string ColumnName { get; }

        Type DataType { get; }

        object Content { get; }

        LlFieldType FieldType { get; }
    }
}
