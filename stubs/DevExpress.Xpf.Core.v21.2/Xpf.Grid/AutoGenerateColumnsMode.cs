// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): which columns
// the grid makes from its rows.
namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew
    }
}
