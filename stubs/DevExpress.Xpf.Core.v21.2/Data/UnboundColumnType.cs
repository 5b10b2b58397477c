// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the value type of a column
// that no field of the rows backs.
namespace DevExpress.Data
{
    public enum UnboundColumnType
    {
        Decimal,
        String,
        Integer,
        Boolean,
        Object
    }
}
