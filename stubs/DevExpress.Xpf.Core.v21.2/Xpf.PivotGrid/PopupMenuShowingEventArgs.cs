// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): a context
// menu of the pivot grid is about to open. The stand-in draws no menus and raises none.
using System;

namespace DevExpress.Xpf.PivotGrid
{
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(PivotGridMenuType menuType, PivotGridField field, object value)
        {
            MenuType = menuType;
            HitInfo = new PivotGridHitInfo(field);
            MenuInfo = new PivotGridMenuInfo(field);
            Value = value;
        }

        public PivotGridMenuType MenuType { get; }

        /// <summary>The element under the mouse.</summary>
        public PivotGridHitInfo HitInfo { get; }

        /// <summary>The element the menu is opened for.</summary>
        public PivotGridMenuInfo MenuInfo { get; }

        /// <summary>For a field value menu, the cell's PivotFieldValueEventArgs.</summary>
        public object Value { get; }
    }

    public class PivotGridHitInfo
    {
        public PivotGridHitInfo(PivotGridField field)
        {
            Field = field;
        }

        public PivotGridField Field { get; }
    }

    public class PivotGridMenuInfo
    {
        public PivotGridMenuInfo(PivotGridField field)
        {
            Field = field;
        }

        public PivotGridField Field { get; }
    }
}
