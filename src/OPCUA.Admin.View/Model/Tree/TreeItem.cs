/*
 * Base for the browse tree of OPC folders and tags, with expand and select state for binding. One
 * constructor builds a whole subtree from the OPC model through CreateItem. The other wraps
 * existing items and is used by SearchByName to assemble a filtered copy. Expanding an item also
 * expands its chain of parents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.Opc;

namespace OPCUA.Admin.View.Model.Tree
{
    public abstract class TreeItem : ViewModelBase
    {
        private TreeItem _parent;
        private bool _isExpanded;
        private bool _isSelected;

        public string NodeId { get; set; }
        public string Name { get; set; }
        public List<TreeItem> Childrens { get; set; } = new();

        public TreeItem Parent => _parent;

        public abstract string ImageIcon { get; }

        protected TreeItem(ITreeOpc treeItem, TreeItem parent)
        {
            NodeId = treeItem.NodeId;
            Name = treeItem.Name;
            _parent = parent;
            // Each child is built with this item as its parent, recursing until the OPC model has
            // no more children.
            treeItem.Childrens.ForEach(c => { Childrens.Add(CreateItem(c, this)); });
        }

        protected TreeItem(ITreeOpc treeItem, List<TreeItem> childrens)
        {
            NodeId = treeItem.NodeId;
            Name = treeItem.Name;
            // Filtered copies start expanded; _parent is still null at this point, so no ancestor
            // is affected.
            IsExpanded = true;
            // AddParent keeps any parent already set, so original children passed in keep their
            // original parent and only new copies point here.
            childrens.ForEach(x => { x.AddParent(this); });
            Childrens = childrens;
        }

        public static TreeItem CreateItem(ITreeOpc treeItem, TreeItem parent) =>
            treeItem switch
            {
                FolderOpc folder => new FolderTree(folder, parent),
                TagOpc node => new NodeTree(node, parent),
                _ => throw new ArgumentOutOfRangeException(nameof(treeItem))
            };

        public static TreeItem CreateItem(TreeItem treeItem, List<TreeItem> childrens) =>
            treeItem switch
            {
                FolderTree folder => new FolderTree(folder.Folder, childrens),
                NodeTree node => new NodeTree(node.Node, childrens),
                _ => throw new ArgumentOutOfRangeException(nameof(treeItem))
            };

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    RaisePropertyChanged(nameof(IsExpanded));
                    RaisePropertyChanged(nameof(ImageIcon));
                }

                // Runs even when the value is unchanged, so setting true again still pushes
                // expansion up to the parent and on to the root.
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
                    RaisePropertyChanged(nameof(IsSelected));
                }
            }
        }

        /// <summary>
        /// Case-insensitive substring match. A matching item is copied with all its original
        /// children. Otherwise each child is searched, and the item is copied with only the
        /// children that matched, or null when none did. For example, "pump" under folder "Area"
        /// with tags "Pump1" and "Valve" yields a copy of "Area" holding only "Pump1".
        /// </summary>
        public TreeItem SearchByName(string txtName)
        {
            if (Name.ToLowerInvariant().Contains(txtName.ToLowerInvariant())) return CreateItem(this, Childrens);

            var filteredChildrens = new List<TreeItem>();

            foreach (var children in Childrens)
            {
                var filteredChildren = children.SearchByName(txtName);
                if (filteredChildren != null)
                    filteredChildrens.Add(filteredChildren);
            }

            return filteredChildrens.Any() ? CreateItem(this, filteredChildrens) : null;
        }

        protected void AddParent(TreeItem parent)
        {
            _parent ??= parent;
        }
    }
}
