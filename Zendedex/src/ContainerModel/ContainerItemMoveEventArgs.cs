using System;

namespace Zendedex.ContainerModel
{
    /// <summary>
    /// Event arguments about moving a container item
    /// </summary>
    public class ContainerItemMoveEventArgs<T> : EventArgs
    {
        private IContainerItem<T> _originalParent;
        private bool _cancel;
        private IContainerItem<T> _item;
        private ContainerItemAction _action;

        /// <param name="originalParent">The original parent of the item</param>
        /// <param name="item">The item in question</param>
        /// <param name="action">Whether the item is about to move or is inserted</param>
        public ContainerItemMoveEventArgs(IContainerItem<T> originalParent, IContainerItem<T> item, ContainerItemAction action)
        {
            // The original parent is kept so that handlers can compare it with the new location.
            this._originalParent = originalParent;
            this._item = item;
            this._action = action;
        }

        /// <summary>
        /// The original parent of the item
        /// </summary>
        public IContainerItem<T> OriginalParent
        {
            get { return _originalParent; }
        }

        /// <summary>
        /// Whether to cancel the operation
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
        }

        /// <summary>
        /// The item in question
        /// </summary>
        public IContainerItem<T> Item
        {
            get { return _item; }
        }

        /// <summary>
        /// Whether the item is about to be moved or inserted
        /// </summary>
        public ContainerItemAction Action
        {
            get { return _action; }
        }
    }
}
