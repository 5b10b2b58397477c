// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): whether a
// field is bound to a column of the data source or computed.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldUnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }
}
