/*
 * Event data pairing a container item with the tree node it is being appended under, plus a
 * handler-settable Cancel flag.
 */
using System;
using System.Windows.Forms;
using Zendedex.ContainerModel;

namespace Zendedex.UI.Controls {

	public class AppendingContainerItemTreeNodeEventArgs<T> : EventArgs {
		public AppendingContainerItemTreeNodeEventArgs(IContainerItem<T> item, TreeNode node) {
			Item = item;
			ParentNode = node;
		}
		public IContainerItem<T> Item { get; private set; }
		public TreeNode ParentNode { get; private set; }
		/// <summary>
		/// Starts false until a handler sets it.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
