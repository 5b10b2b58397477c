// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the data of a grid's
// spreadsheet-style filter drop-down. It only keeps the name of the filter shown as loaded.
namespace DevExpress.Xpf.Grid
{
    public class GridFilterPopupExcelDataControl
    {
        public string LoadedFilterName { get; set; }
    }
}
