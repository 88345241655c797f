/*
 * Shows a hierarchy of container items in a tree view and builds nodes lazily. A node's children
 * are made only when it is expanded, when ExpandNode opens it, or when a path lookup passes
 * through it. An unexpanded node that has items gets one placeholder child so it still shows an
 * expand glyph, and SubItemContent records which of these states each node is in. ShowItem fills
 * the tree from any item; ShowManagerItems also subscribes to a manager. After that, selections
 * set the manager's current item, and the manager's add, move, remove, reset and current-item
 * events update only nodes already built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zendedex.ContainerModel;

namespace Zendedex.UI.Controls
{
    public class ContainerItemTreeViewCore<T> : TreeView
    {
        private bool _isManagerMode;
        private Zendedex.ContainerModel.ContainerItemManager<T> _manager;

        /// <summary>
        /// A handler that sets Cancel keeps the item, and with it the item's whole subtree, out of
        /// the tree.
        /// </summary>
        [Browsable(true)]
        public event EventHandler<ContainerItemTreeNodeCancelEventArgs<T>> BeforeAppendingContainerItem;
        /// <summary>
        /// Raised after a child node has been added to its collection, so a handler can change its
        /// text or look; the first-level node built by ShowItem does not raise it.
        /// </summary>
        [Browsable(true)]
        public event EventHandler<ContainerItemTreeNodeEventArgs<T>> FormatContainerItem;

        /// <summary>
        /// When true, the shown item gets a node of its own; when false, its children become the
        /// top-level nodes.
        /// </summary>
        public bool ShowFirstLevelItem { get; set; }
        public string RootNodeDefaultText { get; set; }
        public string NodeDefaultText { get; set; }

        protected ContainerItemManager<T> Manager { get { return _manager; } set { _manager = value; } }
        protected bool IsManagerMode { get { return _isManagerMode; } set { _isManagerMode = value; } }

        public void ShowManagerItems(ContainerItemManager<T> manager)
        {
            // Expands one level by default.
            ShowManagerItems(manager, 1);
        }

        public void ShowManagerItems(ContainerItemManager<T> manager, int initExpandLevel)
        {
            // Leaving the old manager first removes its handlers, so switching managers never
            // leaves the tree subscribed to two of them.
            if(IsManagerMode)
            {
                ExitManagerMode();
            }

            if(manager != null)
            {
                EnterManagerMode(manager);
                ShowItem(manager.Root, initExpandLevel);
            }
            else
            {
                // With no manager, the tree is simply cleared.
                ShowItem(null, initExpandLevel);
            }
        }

        public void ShowItem(IContainerItem<T> item, int initExpandLevel)
        {
            if(IsManagerMode)
            {
                // No item, or an item from another manager, ends manager mode, so selections no
                // longer reach the previous manager.
                if (item == null || item.Manager != Manager)
                {
                    ExitManagerMode();
                }
            }
            this.Nodes.Clear();
            if (item != null)
            {
                if (ShowFirstLevelItem)
                {
                    ContainerItemTreeViewCore<T>.ContainerItemNode containerItemNode = this.CreateTreeNode(item, this.RootNodeDefaultText);
                    this.AppendSubItems(item, containerItemNode);
                    this.Nodes.Add(containerItemNode);
                    // With initExpandLevel 1, this node is expanded and its children, passed level
                    // 0, stay collapsed.
                    this.ExpandNode(containerItemNode, initExpandLevel);
                }
                else
                {
                    foreach (IContainerItem<T> item2 in item.Items)
                    {
                        if (this.EnsureAppending(item2))
                        {
                            ContainerItemNode node = this.CreateTreeNode(item2, this.NodeDefaultText);
                            this.AppendSubItems(item2, node);
                            this.Nodes.Add(node);
                            this.OnFormatContainerItem(this, new ContainerItemTreeNodeEventArgs<T>(item2, node));
                            // Top-level children are opened one level less than the shown item
                            // would be, so level 1 leaves them collapsed and both modes show the
                            // same depth; level 0 stays 0 instead of becoming -1.
                            this.ExpandNode(node, (initExpandLevel == 0) ? 0 : (initExpandLevel - 1));
                        }
                    }
                }
                if (this.Nodes.Count > 0)
                {
                    // Scrolls the tree back to its first node after the rebuild.
                    this.Nodes[0].EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Set while ExpandNode expands a node. ExpandNode has already built the children, so
        /// OnBeforeExpand must not build them again.
        /// </summary>
        bool ignoreBeforeExpandEvent = false;

        protected void ExpandNode(TreeNode node, int expandLevel)
        {
            // A negative level never reaches 0, so it builds and expands the whole subtree down to
            // items without children.
            if (expandLevel != 0)
            {
                this.ignoreBeforeExpandEvent = true;
                this._OnBeforeExpand(node as ContainerItemNode);
                node.Expand();
                this.ignoreBeforeExpandEvent = false;
                // These child nodes were just built by _OnBeforeExpand.
                foreach (TreeNode node2 in node.Nodes)
                {
                    this.ExpandNode(node2, expandLevel - 1);
                }
            }
            else
            {
                node.Collapse();
            }
        }

        private void AppendSubItems(IContainerItem<T> item, ContainerItemTreeViewCore<T>.ContainerItemNode node)
        {
            // When late loading is on and the manager does not load sub-items itself, every child
            // is loaded first; an item with no manager skips this.
            if (item.Items.LateLoadEnabled && item.Manager != null && !item.Manager.AutoEnsureSubItemsLoaded)
            {
                item.Items.EnsureLoaded(0, item.Items.Count);
            }
            node.Nodes.Clear();
            foreach (IContainerItem<T> item2 in this.GetSubItems(item))
            {
                if (this.EnsureAppending(item2))
                {
                    TreeNode node2 = this.CreateTreeNode(item2, this.NodeDefaultText);
                    node.Nodes.Add(node2);
                    this.OnFormatContainerItem(this, new ContainerItemTreeNodeEventArgs<T>(item2, node2));
                }
            }
            // The new child nodes start as NotChecked and get their own placeholders only when
            // this node is expanded.
            node.SubItemContent = ContainerItemTreeViewCore<T>.SubItemContent.RealItems;
        }

        private void AppendMockedSubItems(IContainerItem<T> item, ContainerItemTreeViewCore<T>.ContainerItemNode node)
        {
            node.Nodes.Clear();
            // This counts item.Items rather than GetSubItems, so a placeholder can give way to no
            // nodes when filtered children are the only ones.
            if (item.Items.Count > 0)
            {
                // A plain TreeNode, not a ContainerItemNode; it is removed when AppendSubItems
                // rebuilds the children on expand.
                node.Nodes.Add("mock_node");
                node.SubItemContent = ContainerItemTreeViewCore<T>.SubItemContent.MokedItems;
            }
            else
            {
                node.SubItemContent = ContainerItemTreeViewCore<T>.SubItemContent.RealItems;
            }
        }

        protected bool EnsureAppending(IContainerItem<T> item)
        {
            // No node exists yet when handlers are asked, so they see a null node.
            ContainerItemTreeNodeCancelEventArgs<T> args = new ContainerItemTreeNodeCancelEventArgs<T>(item, null);
            this.OnBeforeAppendingContainerItem(this, args);
            return (!args.Cancel);
        }

        protected virtual IEnumerable<IContainerItem<T>> GetSubItems(IContainerItem<T> item)
        {
            foreach (IContainerItem<T> item2 in item.Items)
            {

                yield return item2;

            }
        }

        /// <summary>
        /// Override to return a subclass of ContainerItemNode; every node in the tree comes from
        /// here.
        /// </summary>
        protected virtual ContainerItemNode CreateTreeNode(IContainerItem<T> item, string defaultText)
        {
            ContainerItemNode node = new ContainerItemNode(item, defaultText);
            return node;
        }

        protected class ContainerItemNode : TreeNode
        {
            public ContainerItemNode(IContainerItem<T> item, string defaultText)
            {
                this.Item = item;
                // The item name is the node key that RemoveByKey and the key lookups in
                // FindNodeWithPath rely on.
                base.Name = item.Name;
                this.SubItemContent = ContainerItemTreeViewCore<T>.SubItemContent.NotChecked;
                // Text comes from an INamedObject value's Name, else from the value's ToString,
                // and only a null value falls back to defaultText.
                if (item.Value != null)
                {
                    if (item.Value is INamedObject)
                    {
                        this.Text = ((INamedObject)item.Value).Name;
                        return;
                    }
                    this.Text = item.Value.ToString();
                    return;
                }
                else
                {
                    this.Text = defaultText;
                    return;
                }
            }

            public IContainerItem<T> Item { get; set; }

            public ContainerItemTreeViewCore<T>.SubItemContent SubItemContent { get; set; }
        }
        /// <summary>
        /// NotChecked: children not yet looked at; MokedItems: only the placeholder; RealItems:
        /// children built from the item's items.
        /// </summary>
        protected enum SubItemContent
        {
            NotChecked,
            MokedItems,
            RealItems
        }

        private void EnterManagerMode(ContainerItemManager<T> manager)
        {
            Manager = manager;
            Manager.CurrentItemsChanged += new EventHandler(manager_CurrentItemsChanged);
            Manager.ItemAdded += new EventHandler<ContainerItemActionEventArgs<T>>(manager_ItemAdded);
            Manager.ItemMoved += new EventHandler<ContainerItemMoveEventArgs<T>>(manager_ItemMoved);
            Manager.ItemRemoved += new EventHandler<ContainerItemMoveEventArgs<T>>(manager_ItemRemoved);
            Manager.Reseted += new EventHandler(manager_Reseted);
            IsManagerMode = true;
        }

        private void ExitManagerMode()
        {
            if(Manager != null)
            {
                // Removing new delegates for the same methods on this instance unsubscribes the
                // handlers that EnterManagerMode added.
                Manager.CurrentItemsChanged -= new EventHandler(manager_CurrentItemsChanged);
                Manager.ItemAdded -= new EventHandler<ContainerItemActionEventArgs<T>>(manager_ItemAdded);
                Manager.ItemMoved -= new EventHandler<ContainerItemMoveEventArgs<T>>(manager_ItemMoved);
                Manager.ItemRemoved -= new EventHandler<ContainerItemMoveEventArgs<T>>(manager_ItemRemoved);
                Manager.Reseted -= new EventHandler(manager_Reseted);
                Manager = null;
            }
            IsManagerMode = false;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if(IsManagerMode)
            {
                // Pushes the selection to the manager, so the manager's current item follows the
                // user's clicks.
                Manager.CurrentItem = ((ContainerItemNode)e.Node).Item;
            }
        }

        void manager_Reseted(object sender, EventArgs e)
        {
            this.Nodes.Clear();
            // Passing Manager as an argument keeps the reference after ExitManagerMode clears the
            // property, so the same manager is entered again with a fresh tree expanded one level.
            this.ShowManagerItems(Manager);
        }

        void manager_ItemRemoved(object sender, ContainerItemMoveEventArgs<T> e)
        {
            // Only a parent whose children are already built needs changing; an unbuilt parent
            // reads the current items when it is next expanded.
            TreeNodeCollection oldNodes = FindBuiltSubNodesWithPath(e.OriginalParent.ItemPath);
            if(oldNodes != null)
            {
                oldNodes.RemoveByKey(e.Item.Name);
            }
        }

        void manager_ItemMoved(object sender, ContainerItemMoveEventArgs<T> e)
        {
            TreeNodeCollection oldNodes = FindBuiltSubNodesWithPath(e.OriginalParent.ItemPath);
            if (oldNodes != null)
            {
                oldNodes.RemoveByKey(e.Item.Name);
            }
            // The node is appended as an added item's is, last whatever the item's position among
            // its siblings.
            manager_ItemAdded(sender, new ContainerItemActionEventArgs<T>(e.Item, ContainerItemAction.Move));
        }

        void manager_ItemAdded(object sender, ContainerItemActionEventArgs<T> e)
        {
            TreeNodeCollection parentNodes = FindBuiltSubNodesWithPath(e.Item.Parent.ItemPath);
            // The item is added only if its parent's children are built, it survives the
            // GetSubItems filter (for example a file hidden by FileTreeView) and no handler
            // cancels it.
            if (parentNodes != null && GetSubItems(e.Item.Parent).Contains(e.Item) && EnsureAppending(e.Item))
            {
                ContainerItemNode node = CreateTreeNode(e.Item, NodeDefaultText);
                parentNodes.Add(node);
                OnFormatContainerItem(this, new ContainerItemTreeNodeEventArgs<T>(e.Item, node));
                // Like a node built on expand, it gets a placeholder when it has children.
                AppendMockedSubItems(e.Item, node);
            }
        }

        /// <summary>
        /// The child nodes of the item at the path when they are built, else null. Without
        /// ShowFirstLevelItem the root's children are the tree's own Nodes.
        /// </summary>
        TreeNodeCollection FindBuiltSubNodesWithPath(string path)
        {
            if (!ShowFirstLevelItem && Manager.IsRoot(path))
            {
                return Nodes;
            }
            ContainerItemNode node = FindNodeWithPath(path, Manager.ItemPathSeparator);
            return node != null && node.SubItemContent == SubItemContent.RealItems ? node.Nodes : null;
        }

        void manager_CurrentItemsChanged(object sender, EventArgs e)
        {
            // Nothing is current, so there is no node to select.
            if (Manager.CurrentItem == null)
            {
                return;
            }
            var node = FindNodeWithPath(Manager.CurrentItem.ItemPath, Manager.ItemPathSeparator);
            if (node != null)
            {
                // Only a node that differs from the selection is expanded and selected; the node
                // already selected is only scrolled into view.
                if (SelectedNode != node)
                {
                    node.Expand();
                    SelectedNode = node;
                }
                node.EnsureVisible();
            }
            
        }

        ContainerItemNode FindNodeWithPath(string path, string separator)
        {
            // For the path "root/a/b" with separator "/" and ShowFirstLevelItem false, the keys
            // are root, a and b; root is skipped, then Nodes["a"] and a's child "b" are looked up.
            string[] keys = path.Split(new string[] { separator }, StringSplitOptions.None);
            ContainerItemNode node = null;
            // Without ShowFirstLevelItem the root has no node, so its part of the path is skipped.
            foreach (string key2 in keys.Skip(ShowFirstLevelItem ? 0 : 1))
            {
                if (node == null)
                {
                    node = (ContainerItemNode)Nodes[key2];
                }
                else if (node.SubItemContent == SubItemContent.RealItems)
                {
                    node = (ContainerItemNode)node.Nodes[key2];
                }
                else
                {
                    // Builds the missing children along the way, so a path can be followed into
                    // branches that were never expanded.
                    AppendSubItems(node.Item, node);
                    node = (ContainerItemNode)node.Nodes[key2];
                }
                if (node == null)
                {
                    // A missing key gives null, and the whole lookup returns null.
                    break;
                }
            }
            return node;
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            // Builds children unless ExpandNode has already done so.
            base.OnBeforeExpand(e);
            if (!ignoreBeforeExpandEvent)
            {
                this._OnBeforeExpand(e.Node as ContainerItemNode);
            }
        }

        private void _OnBeforeExpand(ContainerItemNode node)
        {
            // BeginUpdate and EndUpdate stop redrawing while nodes are rebuilt.
            this.BeginUpdate();
            var item = node.Item;
            if (item != null)
            {
                if (node.SubItemContent != ContainerItemTreeViewCore<T>.SubItemContent.RealItems)
                {
                    this.AppendSubItems(item, node);
                }
                foreach (ContainerItemNode n in node.Nodes)
                {
                    // Each child is given a placeholder only if it has items, so the expand glyph
                    // appears only on nodes that can open.
                    if (n.SubItemContent == ContainerItemTreeViewCore<T>.SubItemContent.NotChecked)
                    {
                        this.AppendMockedSubItems(n.Item, n);
                    }
                }
            }
            this.EndUpdate();
        }

        protected virtual void OnBeforeAppendingContainerItem(object sender, ContainerItemTreeNodeCancelEventArgs<T> args)
        {
            // Copying the handler to a local first means a handler removed between the check and
            // the call cannot cause a null call.
            EventHandler<ContainerItemTreeNodeCancelEventArgs<T>> beforeAppendingContainerItem = this.BeforeAppendingContainerItem;
            if (beforeAppendingContainerItem != null)
            {
                beforeAppendingContainerItem(this, args);
            }
        }

        protected virtual void OnFormatContainerItem(object sender, ContainerItemTreeNodeEventArgs<T> args)
        {
            var formatContainerItem = this.FormatContainerItem;
            if (formatContainerItem != null)
            {
                formatContainerItem(this, args);
            }
        }
    }
}
