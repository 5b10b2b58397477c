using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Tree node for field-selection lists, holding a field name and its child field nodes.
    /// </summary>
    public class CFieldNode:TreeNode
    {
        private List<TreeNode> subNodes;
        public override List<TreeNode> Children
        {
            get { return subNodes; }
            set { subNodes = value; }
        }
        string name;
        public override string Name { get => name; set { name = value; } }

        /// <summary>
        /// Starts with an empty child list and empty name, so a new node is never seen with null
        /// Children or Name.
        /// </summary>
        public CFieldNode()
        {
            subNodes = new List<TreeNode>();
            name = string.Empty;
        }

        /// <summary>
        /// The field's full name (its Name is relative to the parent node), as the field selection
        /// adds it to the field lists.
        /// </summary>
        public string FieldName { get; set; }
    }

}
