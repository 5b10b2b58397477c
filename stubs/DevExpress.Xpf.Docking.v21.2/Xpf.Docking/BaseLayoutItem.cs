// Stand-in for the WPF control suite's docking items (see DevExpress.Xpf.Docking.v21.2.csproj): a
// WPF content control that keeps the flags the callers set on a docked item (close, float, hide,
// move, drag, dock, context menu, buttons); it docks nothing.
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class BaseLayoutItem : ContentControl
    {
        public bool AllowClose { get; set; } = true;

        public bool AllowContextMenu { get; set; } = true;

        public bool AllowDock { get; set; } = true;

        public bool AllowDrag { get; set; } = true;

        public bool AllowFloat { get; set; } = true;

        public bool AllowHide { get; set; } = true;

        public bool AllowMove { get; set; } = true;

        public bool ShowCloseButton { get; set; } = true;

        /// <summary>The group that holds the item (set when a group's Items change).</summary>
        public LayoutGroup OwnerGroup { get; internal set; }

        /// <summary>The group that holds the item, as the suite names it.</summary>
        public new LayoutGroup Parent => OwnerGroup;
    }

    /// <summary>A docked panel that shows one content.</summary>
    public class LayoutPanel : BaseLayoutItem
    {
        public bool ShowMaximizeButton { get; set; } = true;

        public bool ShowPinButton { get; set; }
    }
}
