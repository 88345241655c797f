namespace Zendedex.ContainerModel
{
    using System;

    public interface IContainerItem<T> : INamedObject, ICloneable
    {
        /// <summary>
        /// Gets the full path of current item from root the item's manager managed.
        /// Return null if the item is not under management of any manager or is root of one manager.
        /// </summary>
        string ItemPath
        {
            get;
        }
        /// <summary>
        /// Version number tied to ItemPath, settable by the manager and collections.
        /// </summary>
        int ItemPathVersion { get; set; }

        /// <summary>
        /// Items compared against a manager must reference that same instance to be accepted by it.
        /// </summary>
        ContainerItemManager<T> Manager { get; set; }

        /// <summary>
        /// Null for the root or for an item not yet added to a collection.
        /// </summary>
        IContainerItem<T> Parent { get; set;}

        ContainerItemCollection<T> Items
        {
            get;
        }

        T Value
        {
            get;
            set;
        }
    }
}
