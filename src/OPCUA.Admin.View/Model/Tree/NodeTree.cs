/*
 * Tree item for an OPC tag that keeps the tag entity and returns the same icon name whether
 * expanded or not.
 */
using System.Collections.Generic;
using OPCUA.Admin.Model.Opc;

namespace OPCUA.Admin.View.Model.Tree
{
    public class NodeTree : TreeItem
    {
        public NodeTree(TagOpc node, TreeItem parent) : base(node, parent)
        {
            Node = node;
        }

        public NodeTree(TagOpc node, List<TreeItem> childrens) : base(node, childrens)
        {
            Node = node;
        }

        public TagOpc Node { get; set; }

        public override string ImageIcon => "TagText";
    }
}
