// Stand-in for the report engine (see evrilix.Reporting.csproj): a parent/child relation between
// two tables of a data provider.
namespace evrilix.Reporting.DataProviders
{
    public interface ITableRelation
    {
        string ChildColumnName { get; }

        string ChildTableName { get; }

        string ParentColumnName { get; }

        string ParentTableName { get; }

        string RelationName { get; }
    }
}
