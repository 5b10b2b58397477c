// Stand-in for a hidden call holder (see StringHolders.csproj): the calls it hides are unknown, so
// each does nothing and returns null (an awaited one a finished task).
public static class ToolButtonTags
{
    public static readonly object AddNew = null;
    public static readonly object AttachObject = null;
    public static readonly object CancelDocumentEdit = null;
    public static readonly object CheckIn = null;
    public static readonly object CheckOut = null;
    public static readonly object CopyToClipboard = null;
    public static readonly object Delete = null;
    public static readonly object Edit = null;
    public static readonly object ExportExcel = null;
    public static readonly object History = null;
    public static readonly object Preview = null;
    public static readonly object SelectAll = null;

    public static dynamic Invoke(params object[] args) => null;
}
