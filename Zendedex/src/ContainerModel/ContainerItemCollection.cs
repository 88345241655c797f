/*
 * An ordered list of container items that also indexes them by name. Each added item is attached
 * to this collection's owner and to that owner's manager, and additions and removals are reported
 * to the manager. In late-load mode the list starts as null slots, one per name the manager
 * reports, with a parallel list of pending names. Loading a slot asks the manager for the item,
 * puts it in the slot and clears the pending name. Writes are refused when the collection was
 * built read-only or while late load is on. Reading an unloaded slot either loads it or throws,
 * depending on two flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zendedex.ContainerModel
{
    public class ContainerItemCollection<T> : IList<IContainerItem<T>>, ILateLoadList, IList
    {
        /// <summary>
        /// Keeps position order. In late-load mode a null entry marks a slot that has not been
        /// loaded yet.
        /// </summary>
        private List<IContainerItem<T>> items;
        /// <summary>
        /// Maps each name to its item. Unloaded names map to null, so a name being present here
        /// does not mean its item is loaded.
        /// </summary>
        private Dictionary<string, IContainerItem<T>> itemNames;
        /// <summary>
        /// Runs parallel to items by index. Each entry is the name of a slot still unloaded, or
        /// null once that slot is loaded. It is empty outside late-load mode.
        /// </summary>
        private List<string> lateLoad_NotLoadedNames;
        private bool allowWrite;

        private bool _enableLateLoad = false;
        private bool _autoEnsureLoaded = false;

        public ContainerItemCollection(bool allowWrite, IContainerItem<T> owner)
        {
            this.allowWrite = allowWrite;
            this.Owner = owner;
            this.items = new List<IContainerItem<T>>();
            this.itemNames = new Dictionary<string, IContainerItem<T>>();
            this.lateLoad_NotLoadedNames = new List<string>();
        }

        #region IList<IContainerItem<T>> Members

        /// <summary>
        /// A name that was never added returns null rather than throwing.
        /// </summary>
        public IContainerItem<T> this[string name]
        {
            get
            {
                if (LateLoadEnabled)
                {
                    if (lateLoad_NotLoadedNames.Contains(name))
                    {
                        // The item is loaded on demand when either the collection's obsolete flag
                        // or the manager's setting allows it. Otherwise the caller must call
                        // EnsureLoaded first.
                        if (AutoEnsureLoaded || Owner.Manager.AutoEnsureSubItemsLoaded)
                            EnsureLoaded(name);
                        else
                            throw new System.InvalidOperationException("The item hasn't been loaded yet, please call \"EnsureLoaded\" first.");
                    }
                }
                IContainerItem<T> i = null;
                itemNames.TryGetValue(name, out i);
                return i;
            }
        }



        internal IContainerItem<T> Owner { get;private set; }

        /// <summary>
        /// When true, added and removed items are not reported to the manager, although they are
        /// still attached and detached.
        /// </summary>
        internal bool CompressActionNotificationToManager
        {
            get;
            set;
        }

        /// <summary>
        /// True when no slot is still unloaded, so this is also true when late load was never
        /// enabled.
        /// </summary>
        public bool LateLoadFinished
        {
            // Loaded slots hold null names, so only non-null entries count as pending.
            get { return !lateLoad_NotLoadedNames.Exists(name => name != null); }
        }


        
        /// <summary>
        /// This triggers no loading, so an item in an unloaded slot is not found.
        /// </summary>
        public int IndexOf(IContainerItem<T> item)
        {
            return items.IndexOf(item);
        }
        

        public void Insert(int index, IContainerItem<T> item)
        {
            EnsureAllowWrite();

            // Configured as Add does, then indexed under its final name; a duplicate name throws
            // before the list changes.
            ConfigurateNewItem(item);
            itemNames.Add(item.Name, item);
            items.Insert(index, item);

            _OnItemAdded(item);
        }

        /// <summary>
        /// The item is looked up and then removed through Remove, so detaching and notification
        /// work exactly as they do there.
        /// </summary>
        public void RemoveAt(int index)
        {
            EnsureAllowWrite();

            IContainerItem<T> i = items[index];
            Remove(i);
        }

        public IContainerItem<T> this[int index]
        {
            get 
            {
                if (LateLoadEnabled)
                {
                    // Only this one slot is loaded, through the range overload with length 1.
                    if (lateLoad_NotLoadedNames[index] != null)
                    {
                        if (AutoEnsureLoaded || Owner.Manager.AutoEnsureSubItemsLoaded)
                            EnsureLoaded(index, 1);
                        else
                            throw new System.InvalidOperationException("The item hasn't been loaded yet, please call \"EnsureLoaded\" first.");
                    }
                }
                return items[index]; 
            }
            set 
            {
                EnsureAllowWrite();

                // The new item takes the old one's place.
                IContainerItem<T> i = items[index];
                // Remove and then Insert each check write access and notify the manager, so the
                // manager sees a removal followed by an addition. If value's name is already
                // taken, Insert throws after the old item has already been removed.
                Remove(i);
                Insert(index, value);
            }
        }

        #endregion

        #region ICollection<IContainerItem<T>>, IList Members

        /// <summary>
        /// This overload passes true where the next overload passes allowSubItems, so the new item
        /// accepts sub-items.
        /// </summary>
        public IContainerItem<T> AddNew(string name, T value)
        {
            ContainerItem<T> item = new ContainerItem<T>(value, true, name);
            Add(item);
            return item;
        }

        public IContainerItem<T> AddNew(string name, T value, bool allowSubItems)
        {
            ContainerItem<T> item = new ContainerItem<T>(value, allowSubItems, name);
            Add(item);
            return item;
        }

        public void Add(IContainerItem<T> item)
        {
            EnsureAllowWrite();

            // Must run before the item is indexed, since the manager may rename it, and before the
            // notification so the manager sees an item already attached to its owner and manager.
            ConfigurateNewItem(item);
            // Name uniqueness is enforced here: a duplicate throws before the list changes.
            itemNames.Add(item.Name, item);
            items.Add(item);

            _OnItemAdded(item);
        }

        /// <summary>
        /// The item's parent becomes this collection's owner, and its manager becomes the owner's
        /// manager, which may be null.
        /// </summary>
        private void ConfigurateNewItem(IContainerItem<T> item)
        {
            item.Parent = this.Owner;
            item.Manager = Owner.Manager;
        }

        /// <summary>
        /// This undoes ConfigurateNewItem, leaving the item attached to no parent and no manager.
        /// </summary>
        private void ConfigurateRemovedItem(IContainerItem<T> item)
        {
            item.Parent = null;
            item.Manager = null;
        }


        public void Clear()
        {
            EnsureAllowWrite();

            _Clear();
        }

        private void _Clear()
        {
            // Each item is reported and detached before the lists are emptied; in late-load mode
            // unloaded slots are null here and skipped.
            foreach (var item in items)
            {
                if (item == null)
                    continue;
                _OnItemRemoved(item);

                ConfigurateRemovedItem(item);
            }
            // Clearing the pending names leaves late-load mode with no slots, but the
            // LateLoadEnabled flag itself is not changed.
            this.lateLoad_NotLoadedNames.Clear();
            this.items.Clear();
            this.itemNames.Clear();
        }
        
        public bool Contains(IContainerItem<T> item)
        {
            // In late-load mode, an item whose name is still pending also counts as contained even
            // though its slot is null.
            if (!LateLoadEnabled)
                return items.Contains(item);
            else
                return items.Contains(item) || lateLoad_NotLoadedNames.Contains(item.Name);
        }

        public void CopyTo(IContainerItem<T>[] array, int arrayIndex)
        {
            if (LateLoadEnabled)
            {
                // Only the manager's flag triggers loading here, unlike the indexers, which also
                // honour AutoEnsureLoaded.
                if (Owner.Manager.AutoEnsureSubItemsLoaded)
                    EnsureLoaded(0, items.Count);

                if (lateLoad_NotLoadedNames.Exists(name => name != null))
                    throw new System.InvalidOperationException(Zendedex.Properties.Resources.ExMsg_ContainerModel_NotAllItemsInCollectionLoaded);
            }
            items.CopyTo(array, arrayIndex);
        }
        
        /// <summary>
        /// The count includes unloaded slots, since each of them is a null entry in items.
        /// </summary>
        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return !allowWrite; }
        }

        public bool Remove(IContainerItem<T> item)
        {
            EnsureAllowWrite();

            // An item not held here is left alone, so a same-named item keeps its index entry.
            if (!items.Contains(item))
                return false;

            // The name entry is removed before the list entry, and both are removed before the
            // notification, so the manager sees an item already taken out of the collection.
            itemNames.Remove(item.Name);

            items.Remove(item);

            // Reported while still attached, so the manager sees the item's path as it was.
            _OnItemRemoved(item);

            ConfigurateRemovedItem(item);

            return true;
        }

        #endregion

        #region IEnumerable<IContainerItem<T>> Members

        public IEnumerator<IContainerItem<T>> GetEnumerator()
        {
            if (LateLoadEnabled)
            {
                if (Owner.Manager.AutoEnsureSubItemsLoaded)
                    EnsureLoaded(0, items.Count);

                // Same rule as CopyTo: enumeration is refused while any slot is unloaded.
                if (lateLoad_NotLoadedNames.Exists(name => name != null))
                    throw new System.InvalidOperationException(Zendedex.Properties.Resources.ExMsg_ContainerModel_NotAllItemsInCollectionLoaded);
            }
            return items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// This forwards to the typed enumerator, so the same late-load rules apply to non-generic
        /// enumeration.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Only the name index is checked, so an unloaded name still counts and nothing is loaded.
        /// </summary>
        public bool Contains(string name)
        {
            return itemNames.ContainsKey(name);
        }

        /// <summary>
        /// Late-load mode blocks every write path that calls this method, whatever allowWrite says.
        /// </summary>
        private void EnsureAllowWrite()
        {
            if (!allowWrite || LateLoadEnabled)
                throw new Exception("Adding sub-items to this object is not allowed.");
        }

        private void _OnItemAdded(IContainerItem<T> item)
        {
            if ((Owner.Manager != null) && (!CompressActionNotificationToManager))
            {
                Owner.Manager._ContainerItemCollection_ItemAdded(this, item);
            }
        }

        private void _OnItemRemoved(IContainerItem<T> item)
        {
            if ((Owner.Manager != null) && (!CompressActionNotificationToManager))
            {
                Owner.Manager._ContainerItemCollection_ItemRemoved(this, item);
            }
        }

        #region ILateLoadList Members

        public bool LateLoadEnabled
        {
            get
            {
                return _enableLateLoad;
            }
            set
            {
                if (value != _enableLateLoad)
                {
                    if (value)
                    {
                        // Turning late load on requires an empty collection and a manager that
                        // supports late load for this owner. The slots are filled before the flag
                        // is set.
                        if (Count > 0)
                            throw new System.InvalidOperationException("The collection is not empty.");

                        if (Owner.Manager != null && Owner.Manager.LateLoad_Supported(Owner))
                            InitializeLateLoadMode();
                        else
                            throw new System.NotSupportedException("The late load mode is not supported by the manager.");
                    }
                    // Turning late load off only clears the flag. Slots that are still unloaded
                    // stay as null entries with their pending names.
                    _enableLateLoad = value;
                }
            }
        }

        /// <summary>
        /// This method is public and can be called again. Each call clears the current items,
        /// sending removal notices, and asks the manager for the names afresh.
        /// </summary>
        public void InitializeLateLoadMode()
        {
            this._Clear();
            string[] itemNames = Owner.Manager.LateLoad_GetItemNames(this.Owner);
            // A null result is treated as no names, which leaves the collection empty.
            if (itemNames == null)
                itemNames = new string[0];
            lateLoad_NotLoadedNames.AddRange(itemNames);
            // For example, the names {"a","b"} give items [null,null], pending names ["a","b"] and
            // the name map {a→null, b→null}.
            for (int i = 0; i < lateLoad_NotLoadedNames.Count; i++)
            {
                items.Add(null);
                // If the manager reports a name twice, this Add throws ArgumentException.
                this.itemNames.Add(lateLoad_NotLoadedNames[i], null);
            }
        }

        [Obsolete("Use the manager's AutoEnsureSubItemsLoaded property instead.")]
        public bool AutoEnsureLoaded
        {
            get
            {
                return _autoEnsureLoaded;
            }
            set
            {
                _autoEnsureLoaded = value;
            }
        }

        /// <summary>
        /// Collects the pending names in [startIndex, startIndex+length). For example, start 2 with
        /// length 3 checks slots 2, 3 and 4. An index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void EnsureLoaded(int startIndex, int length)
        {
            List<string> itemsToBeLoaded = new List<string>();
            for (int i = startIndex; i < startIndex + length; i++)
            {
                if (lateLoad_NotLoadedNames[i] != null)
                {
                    itemsToBeLoaded.Add(lateLoad_NotLoadedNames[i]);
                }
            }
            _EnsureLoaded(itemsToBeLoaded.ToArray());
        }

        public void EnsureLoaded(params string[] itemName)
        {
            // This tests the name dictionary, not the parameter, so an empty collection returns
            // with nothing to load.
            if (itemNames == null || itemNames.Count == 0)
                return;

            List<string> itemsToBeLoaded = new List<string>();
            foreach (var n in itemName)
            {
                // Names that are not pending, whether already loaded or unknown, are dropped, so
                // asking twice does not reload an item.
                if (lateLoad_NotLoadedNames.Contains(n))
                    itemsToBeLoaded.Add(n);
            }

            _EnsureLoaded(itemsToBeLoaded.ToArray());
        }

        private void _EnsureLoaded(string[] itemName)
        {
            if (itemName == null || itemName.Length == 0)
                return;

            if (Owner == null || Owner.Manager == null)
                throw new System.InvalidOperationException("Owner or Manager is missing, cannot load items.");

            // Each returned item is placed by its name, not by its position in the returned array.
            IContainerItem<T>[] items = Owner.Manager.LateLoad_GetItems(Owner, itemName);
            int index;
            foreach (var item in items)
            {
                index = lateLoad_NotLoadedNames.IndexOf(item.Name);
                if (index >= 0)
                    lateLoad_NotLoadedNames[index] = null;
                // The item is attached to the owner and manager as an added item would be, but no
                // added notification is sent.
                ConfigurateNewItem(item);
                this.items[index] = item;
                // The item replaces the null placeholder stored under its name.
                itemNames[item.Name] = item;
            }
        }


        /// <summary>
        /// Neither asynchronous loading overload is supported, and EndEnsureLoaded below always
        /// throws too.
        /// </summary>
        public IAsyncResult BeginEnsureLoaded(int startIndex, int length, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        public IAsyncResult BeginEnsureLoaded(string[] itemName, AsyncCallback callback, object state)
        {
            throw new NotSupportedException();
        }

        public bool EndEnsureLoaded(IAsyncResult asyncResult)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IList Members




        /// <summary>
        /// Add appends, so Count - 1 is the new item's index. A value that is not an
        /// IContainerItem&lt;T&gt; throws InvalidCastException.
        /// </summary>
        int IList.Add(object value)
        {
            Add((IContainerItem<T>)value);
            return Count - 1;
        }

        void IList.Clear()
        {
            Clear();
        }

        bool IList.Contains(object value)
        {
            return Contains((IContainerItem<T>)value);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf((IContainerItem<T>)value);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (IContainerItem<T>)value);
        }

        /// <summary>
        /// IsFixedSize, IsSynchronized, SyncRoot and the untyped CopyTo all throw
        /// NotSupportedException.
        /// </summary>
        bool IList.IsFixedSize
        {
            get { throw new NotSupportedException(); }
        }

        void IList.Remove(object value)
        {
            Remove((IContainerItem<T>)value);
        }

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (IContainerItem<T>)value;
            }
        }

        #endregion

        #region ICollection Members

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        int ICollection.Count
        {
            get { return Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { throw new NotSupportedException(); }
        }

        object ICollection.SyncRoot
        {
            get { throw new NotSupportedException(); }
        }

        #endregion
    }
}
