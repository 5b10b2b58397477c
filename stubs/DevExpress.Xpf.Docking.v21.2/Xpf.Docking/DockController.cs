// Stand-in for the WPF control suite's dock controller (see DevExpress.Xpf.Docking.v21.2.csproj):
// adds document groups and panels, activates items and moves them between their group, a float
// group and a dock target in the manager's layout tree.
using System.Windows;
using DevExpress.Xpf.Layout.Core;

namespace DevExpress.Xpf.Docking
{
    public class DockController
    {
        private readonly DockLayoutManager manager;

        public DockController(DockLayoutManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// A new document group; the caller places it in the layout (the dock type is not used).
        /// </summary>
        public DocumentGroup AddDocumentGroup(DockType type)
        {
            return new DocumentGroup();
        }

        /// <summary>A new document panel as the last tab of the group.</summary>
        public DocumentPanel AddDocumentPanel(DocumentGroup group)
        {
            DocumentPanel panel = new DocumentPanel();
            group.Items.Add(panel);
            return panel;
        }

        public void Activate(BaseLayoutItem item)
        {
            manager.ActiveDockItem = item;
        }

        /// <summary>Takes the item out of its group into a new float group.</summary>
        public FloatGroup Float(BaseLayoutItem item)
        {
            return Float(item, Rect.Empty);
        }

        /// <summary>
        /// Takes the item out of its group into a new float group at the given place and size.
        /// </summary>
        public FloatGroup Float(BaseLayoutItem item, Rect bounds)
        {
            if (item == null)
                return null;

            Detach(item);
            FloatGroup floatGroup = new FloatGroup();
            if (!bounds.IsEmpty)
            {
                floatGroup.FloatLocation = bounds.Location;
                floatGroup.FloatSize = bounds.Size;
            }
            floatGroup.Items.Add(item);
            manager.FloatGroups.Add(floatGroup);
            return floatGroup;
        }

        /// <summary>Brings the item back as a tab of the first document group.</summary>
        public bool Dock(BaseLayoutItem item)
        {
            DocumentGroup group = manager.FirstDocumentGroup();
            if (item == null || group == null)
                return false;

            Detach(item);
            group.Items.Add(item);
            return true;
        }

        /// <summary>
        /// Docks the item into the target: into the target itself when it is a group, else into
        /// the target's group after the target (the dock type is not used).
        /// </summary>
        public bool Dock(BaseLayoutItem item, BaseLayoutItem target, DockType type)
        {
            if (item == null || target == null)
                return false;

            LayoutGroup group = target as LayoutGroup ?? target.OwnerGroup;
            if (group == null)
                return false;

            Detach(item);
            int index = group == target ? group.Items.Count : group.Items.IndexOf(target) + 1;
            group.Items.Insert(index, item);
            return true;
        }

        private void Detach(BaseLayoutItem item)
        {
            LayoutGroup group = item.OwnerGroup;
            if (group == null)
                return;

            group.Items.Remove(item);
            // A float group that is left empty closes.
            if (group is FloatGroup floatGroup && floatGroup.Items.Count == 0)
                manager.FloatGroups.Remove(floatGroup);
        }
    }
}
