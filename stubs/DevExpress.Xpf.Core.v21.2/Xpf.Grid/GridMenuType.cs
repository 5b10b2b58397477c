// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the part of the grid whose
// context menu opens.
namespace DevExpress.Xpf.Grid
{
    public enum GridMenuType
    {
        Column,
        RowCell
    }
}
