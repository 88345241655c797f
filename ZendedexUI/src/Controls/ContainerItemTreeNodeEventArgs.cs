/*
 * Event data that pairs a container item with a tree node; both are fixed at construction,
 * read-only afterwards, and not checked for null.
 */
using System;
using System.Windows.Forms;
using Zendedex.ContainerModel;

namespace Zendedex.UI.Controls
{
    public class ContainerItemTreeNodeEventArgs<T> : EventArgs
    {

        public ContainerItemTreeNodeEventArgs(IContainerItem<T> item, TreeNode node)
        {
            Item = item;
            Node = node;
        }

        public IContainerItem<T> Item { get; private set; }

        public TreeNode Node { get; private set; }
    }
}
