/*
 * Tree nodes for collection-plan folders and plans, with expand, select and done state for
 * binding. The first constructor builds a whole subtree from entities. The second wraps a node
 * around an existing child list, which SearchByName uses to return filtered copies of the tree.
 * Expanding a node also expands all of its ancestors.
 */
using GalaSoft.MvvmLight;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.WinJALRATO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OPCUA.Admin.View.Model.TreeWinJALRATO
{
    public abstract class TreeItemWinJALRATO : ViewModelBase
    {
        private TreeItemWinJALRATO _parent;
        private bool _isExpanded;
        private bool _isSelected;
        private bool? _isDone;

        protected TreeItemWinJALRATO(ITreeWinJALRATO treeItem, TreeItemWinJALRATO parent)
        {
            Id = treeItem.Id;
            Name = treeItem.Name;
            _parent = parent;

            // Carrega os itens da propria
            treeItem.Childrens.ForEach(c => Childrens.Add(CreateItem(c, this)));
        }

        protected TreeItemWinJALRATO(ITreeWinJALRATO treeItem, List<TreeItemWinJALRATO> childrens)
        {
            Id = treeItem.Id;
            Name = treeItem.Name;
            IsExpanded = true;
            // Children taken from the original tree already have a parent and keep it. Only newly
            // built filtered copies adopt this node. No parent is set here, so setting IsExpanded
            // above cannot propagate upward.
            childrens.ForEach(x => x.AddParent(this));
            Childrens = childrens;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public abstract string ImageIcon { get; }
        public bool? IsDone
        {
            get => _isDone;
            set
            {
                _isDone = value;
                RaisePropertyChanged();
            }
        }

        public TreeItemWinJALRATO Parent => _parent;

        public List<TreeItemWinJALRATO> Childrens { get; set; } = new List<TreeItemWinJALRATO>();

        public static TreeItemWinJALRATO CreateItem(ITreeWinJALRATO treeItem, TreeItemWinJALRATO parent)
        {
            switch (treeItem)
            {
                case CollectionPlanFolder item:
                    return new CollectionPlanFolderTree(item, parent);

                case CollectionPlan item:
                    return new CollectionPlanTree(item, parent);

                default:
                    throw new ArgumentOutOfRangeException(nameof(treeItem));
            }
        }

        /// <summary>
        /// Rebuilds a node of the same kind from its underlying entity, giving it the supplied
        /// children.
        /// </summary>
        public static TreeItemWinJALRATO CreateItem(TreeItemWinJALRATO treeItem, List<TreeItemWinJALRATO> childrens)
        {
            switch (treeItem)
            {
                case CollectionPlanFolderTree item:
                    return new CollectionPlanFolderTree(item.CollectionPlanFolder, childrens);

                case CollectionPlanTree item:
                    return new CollectionPlanTree(item.CollectionPlan, childrens);

                default:
                    throw new ArgumentOutOfRangeException(nameof(treeItem));
            }
        }

        public string FullPath
        {
            get
            {
                var ret = "";

                if (_parent != null)
                    ret += _parent.FullPath;

                // Only nodes that have children add their name. For example, root A with folder B
                // holding leaf plan C gives C a FullPath of "/A/B", and a childless root gives "".
                ret += Childrens.Any() ? "/" + Name : "";
                return ret;
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged(() => ImageIcon);
                }


                // This runs even when the value did not change, so setting true on an already
                // expanded node still expands its ancestors. Setting false never collapses
                // anything upward.
                if (_isExpanded && _parent != null)
                    _parent.IsExpanded = true;
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Performs a case-insensitive substring match. A matching node is copied with all of its
        /// children. Otherwise the copy keeps only children whose subtrees match, and null means
        /// nothing matched. An empty search text matches every node, and a null text throws.
        /// </summary>
        public TreeItemWinJALRATO SearchByName(string txtName)
        {
            if (Name.ToLowerInvariant().Contains(txtName.ToLowerInvariant()))
                return CreateItem(this, Childrens);

            var filteredChildrens = new List<TreeItemWinJALRATO>();
            foreach (var children in Childrens)
            {
                var filteredChildren = children.SearchByName(txtName);
                if (filteredChildren != null)
                    filteredChildrens.Add(filteredChildren);
            }

            if (filteredChildrens.Any())
                return CreateItem(this, filteredChildrens);

            return null;

        }

        protected void AddParent(TreeItemWinJALRATO parent)
        {
            _parent ??= parent;
        }
    }
}
