/*
 * Defines plain data holders for popup menus: an item with its group, name, shortcut key, tag and
 * headers, and event data naming a method. No setter checks or derives a value, so callers must
 * fill every field themselves, including RealHeader.
 */
using System;

namespace Velrinex.Forms
{
    public class VelrinexPopupMenuItem
    {
        VelrinexPopupMenuGroup group;
        string name;
        string shortKey;
        object tag;
        string header;
        string realHeader;

        /// <summary>
        /// Group may stay null, because nothing here requires an item to belong to a group.
        /// </summary>
        public VelrinexPopupMenuGroup Group { get => group; set => group = value; }
        public string Name { get => name; set => name = value; }
        public string ShortKey { get => shortKey; set => shortKey = value; }
        public object Tag { get => tag; set => tag = value; }
        public string Header { get => header; set => header = value; }
        /// <summary>
        /// The shortcut letter of the entry, taken from its header.
        /// </summary>
        public string RealHeader { get => realHeader; set => realHeader = value; }
    }

    /// <summary>
    /// Event data for a menu method call. MethodHeader is typed object, unlike the item's string
    /// Header.
    /// </summary>
    public class PopupMenuDoMethodEventArgs : EventArgs
    {
        string methodName;
        object methodTag;
        object methodHeader;

        public string MethodName { get => methodName; set => methodName = value; }
        public object MethodTag { get => methodTag; set => methodTag = value; }
        public object MethodHeader { get => methodHeader; set => methodHeader = value; }
    }
}
