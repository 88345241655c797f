/*
 * Top node of a container item tree. It has no parent and no value, and its fixed name doubles as
 * its path. It holds the manager that child items read through their parent.
 */
using System;

using Zendedex.Utilities;

namespace Zendedex.ContainerModel
{
    public class ContainerItemRoot<T> : IContainerItem<T>
    {
        private ContainerItemManager<T> _manager;
        private ContainerItemCollection<T> _items;

        public ContainerItemRoot(ContainerItemManager<T> manager)
        {
            _items = new ContainerItemCollection<T>(true, this);
            _manager = manager;
        }

        #region IContainerItem<T> Members

        public string ItemPath
        {
            get { return Name; }
        }

        /// <summary>
        /// Always 0, so a child's stored parent version never falls behind. The root therefore
        /// never forces a child's path to rebuild.
        /// </summary>
        public int ItemPathVersion
        {
            get { return 0; }

            set { }
        }

        public ContainerItemManager<T> Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        public IContainerItem<T> Parent
        {
            get { return null; }

            // A root cannot be placed under another item, so any assignment throws.
            set { throw new InvalidOperationException("This is the root of a container item tree, it cannot be conatined by another item."); }
        }

        public ContainerItemCollection<T> Items
        {
            get { return _items; }
        }

        #endregion

        #region INamedObject Members

        public T Value
        {
            get { return default(T); }
            set { throw new InvalidOperationException(); }
        }

        public string Name
        {
            get { return "$root$"; }
        }

        #endregion

        #region ICloneable Members

        public virtual object Clone()
        {
            // The copy starts without a manager. Children are cloned only when none are still
            // pending a late load.
            ContainerItemRoot<T> newObj = new ContainerItemRoot<T>(null);
            CompleteClone(newObj);

            return newObj;
        }

        protected void CompleteClone(ContainerItemRoot<T> newObj)
        {
            if (!Items.LateLoadEnabled || Items.LateLoadFinished)
            {
                foreach (IContainerItem<T> item in Items)
                {
                    IContainerItem<T> newItem = item.Clone() as IContainerItem<T>;
                    newObj.Items.Add(newItem);
                }
            }
        }

        #endregion
    }
}
