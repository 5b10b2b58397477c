// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the data of a bar
// item's click.
using System;

namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        /// <summary>The clicked item.</summary>
        public BarItem Item { get; }

        /// <summary>Set by a handler that has dealt with the click.</summary>
        public bool Handled { get; set; }
    }
}
