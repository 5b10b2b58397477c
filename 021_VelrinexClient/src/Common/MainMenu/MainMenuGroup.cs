#pragma warning disable IDE1006

namespace Velrinex.Client.Common.MainMenu
{

    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A ribbon tab page that is itself the list of its items, so list methods work on it directly.
    /// </summary>
    public class MainMenuGroup
        : List<MainMenuItem>
    {
        private string caption;
        /// <summary>
        /// Gets or Sets the Caption for the Ribbon Tabpage
        /// </summary>
        public string Caption { get { return this.caption; } set { this.caption = value; } }

        private string name;
        /// <summary>
        /// Gets or Sets the name of the Ribbon tab page
        /// </summary>
        public string Name { get { return this.name; } set { this.name = value; } }

        private string uid;
        /// <summary>
        /// Gets or Sets the UID of the group row the tab page stands for
        /// </summary>
        public string UID { get { return this.uid; } set { this.uid = value; } }

        /// <summary>
        /// True only when the tab holds no items; a tab with a caption and name but no items still
        /// counts as empty.
        /// </summary>
        public bool IsEmpty { get { return this.Count == 0; } }
        /// <summary>
        /// creates a sub set of this instance
        /// </summary>
        /// <param name="caption">the caption of the ribbontabpage</param>
        /// <returns>the new instance</returns>
        public MainMenuGroup CreateFiltered( string caption )
        {
            MainMenuGroup result = new MainMenuGroup();
            result.Caption = this.Caption;
            result.Name = this.Name;
            // Keeps every item whose caption differs from the given one, so all items sharing that
            // caption are dropped. Items are shared, not copied, and the original group is left
            // unchanged.
            result.AddRange( this.Where( x => x.Caption != caption ) );
            return result;
        }
    }
}
