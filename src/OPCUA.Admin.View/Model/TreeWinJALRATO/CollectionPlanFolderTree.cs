/*
 * Tree item for a collection plan folder that keeps the folder entity. Its icon path switches
 * between open and closed folder images as it expands or collapses. One constructor takes a parent
 * and the other takes a ready list of children, both passed on to the base.
 */
using System.Collections.Generic;
using OPCUA.Admin.Model.WinJALRATO;

namespace OPCUA.Admin.View.Model.TreeWinJALRATO
{
    public class CollectionPlanFolderTree : TreeItemWinJALRATO
    {
        public CollectionPlanFolderTree(CollectionPlanFolder collectionPlanFolder,TreeItemWinJALRATO parent) : base(collectionPlanFolder,parent)
        {
            CollectionPlanFolder = collectionPlanFolder;
        }

        public CollectionPlanFolderTree(CollectionPlanFolder collectionPlanFolder, List<TreeItemWinJALRATO> childrens) : base(collectionPlanFolder,childrens)
        {
            CollectionPlanFolder = collectionPlanFolder;
        }

        public CollectionPlanFolder CollectionPlanFolder { get; set; }

        public override string ImageIcon => IsExpanded ? "/Images/folder_open.png" : "/Images/folder_closed.png";
    }
}
