// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how the tree view finds
// a row's parent; Selfreference: through the key and parent fields of the rows; ChildNodesSelector:
// through the property of each row that holds its child rows (ChildNodesPath).
namespace DevExpress.Xpf.Grid
{
    public enum TreeDerivationMode
    {
        Selfreference,
        ChildNodesSelector
    }
}
