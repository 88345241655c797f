/*
 * Extends the item-and-node event data with a Cancel flag, false by default, that a handler can
 * set for the raiser to read.
 */
using Zendedex.ContainerModel;
using System.Windows.Forms;

namespace Zendedex.UI.Controls
{
    public class ContainerItemTreeNodeCancelEventArgs<T> : ContainerItemTreeNodeEventArgs<T>
    {
        public ContainerItemTreeNodeCancelEventArgs(IContainerItem<T> item, TreeNode node)
            : base(item, node)
        {
        }

        public bool Cancel{set;get;}
    }
}
