// Stand-in for the WPF control suite's docking (see DevExpress.Xpf.Docking.v21.2.csproj): the
// context menu of a docked item, as ShowingMenu hands it to its handlers.
namespace DevExpress.Xpf.Docking.VisualElements
{
    public class ItemContextMenu
    {
        public ItemContextMenu(BaseLayoutItem item)
        {
            Item = item;
        }

        /// <summary>The item the menu belongs to.</summary>
        public BaseLayoutItem Item { get; }
    }
}
