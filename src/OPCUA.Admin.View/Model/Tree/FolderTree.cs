/*
 * Tree item for an OPC folder that keeps the folder entity next to the shared tree state. Its icon
 * name switches between open and closed as the item expands.
 */
using System.Collections.Generic;
using OPCUA.Admin.Model.Opc;

namespace OPCUA.Admin.View.Model.Tree
{
    public class FolderTree : TreeItem
    {
        public FolderTree(FolderOpc folder, TreeItem parent) : base(folder, parent)
        {
            Folder = folder;
        }

        public FolderTree(FolderOpc folder, List<TreeItem> childrens) : base(folder, childrens)
        {
            Folder = folder;
        }

        public FolderOpc Folder { get; set; }

        public override string ImageIcon => IsExpanded ? "FolderOpen" : "Folder";
    }
}
