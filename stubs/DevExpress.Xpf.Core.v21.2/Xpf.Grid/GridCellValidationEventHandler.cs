// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the handler of
// ValidateCell.
namespace DevExpress.Xpf.Grid
{
    public delegate void GridCellValidationEventHandler(object sender, GridCellValidationEventArgs e);
}
