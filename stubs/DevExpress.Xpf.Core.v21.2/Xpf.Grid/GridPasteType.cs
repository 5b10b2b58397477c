// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how text pasted into a
// grid is taken (the grid's attached GridPasteType).
namespace DevExpress.Xpf.Grid
{
    public enum GridPasteType
    {
        /// <summary>The grid takes no paste of its own.</summary>
        None,
        /// <summary>The pasted values go into the cells of the current item.</summary>
        CellValue,
        /// <summary>The pasted values go into new rows.</summary>
        Row
    }
}
