// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): handles the check of a row.
namespace DevExpress.Xpf.Grid
{
    public delegate void GridRowValidationEventHandler(object sender, GridRowValidationEventArgs e);
}
