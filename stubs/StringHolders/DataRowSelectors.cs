// Stand-in for a hidden call holder (see StringHolders.csproj): the selections it hides (which rows
// of the cached tables the desktop menu's task list reads, and under which names) are unknown, so
// each selects nothing: no row, no match, no name.
public sealed class DataRowSelectors
{
    public static readonly DataRowSelectors Instance = new DataRowSelectors();

    public object SelectTableRow(object table) => null;
    public object SelectFirstRow(object table) => null;
    public bool RowIsValid(object row) => false;
    public bool RowIsVisible(object row) => false;
    public string GetRowName(object row) => null;
    public string GetRowCaption(object row) => null;
}
