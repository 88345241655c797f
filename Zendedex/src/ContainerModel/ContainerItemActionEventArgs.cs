using System;

namespace Zendedex.ContainerModel
{
    /// <summary>
    /// Event arguments about an action involving a container item
    /// </summary>
    public class ContainerItemActionEventArgs<T> : EventArgs
    {
        private IContainerItem<T> _item;
        private ContainerItemAction _action;

        public ContainerItemActionEventArgs(IContainerItem<T> item, ContainerItemAction action)
        {
            this._item = item;
            this._action = action;
        }

        /// <summary>
        /// The container item involed in the change
        /// </summary>
        public IContainerItem<T> Item
        {
            get { return _item; }
        }

        /// <summary>
        /// The action involving the item
        /// </summary>
        public ContainerItemAction Actions
        {
            get { return _action; }
        }

        public override string ToString()
        {
            // Reading ItemPath here can rebuild the item's cached path.
            return String.Format("{0} - {1}", Actions.ToString(), Item.ItemPath);
        }
    }
}
