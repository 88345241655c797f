namespace Zendedex.ContainerModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Zendedex.Utilities;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// Contains and manages <see cref="IContainerItem{T}"/> objects.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ContainerItemManager<T> : ICloneable
    {
        #region Events

        /// <summary>
        /// The compiler-generated add and remove accessors lock on the instance, so subscribing and
        /// unsubscribing from several threads does not lose handlers.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler Reseted;

        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler<ContainerItemActionEventArgs<T>> ItemAdded;

        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler<ContainerItemMoveEventArgs<T>> ItemMoved;

        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler<ContainerItemMoveEventArgs<T>> ItemRemoved;

        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler CurrentItemsChanged;
        #endregion
        #region Private Fields

        /// <summary>
        /// Never null after Initialize; an empty array means no current item, and index 0 is what
        /// CurrentItem returns.
        /// </summary>
        private IContainerItem<T>[] _currentItems;

        #endregion
        #region Constructors

        public ContainerItemManager(string pathSeparator)
        {
            // A null or empty separator would make every path unsplittable, so it falls back to a
            // backslash.
            if (string.IsNullOrEmpty(pathSeparator))
            {
                ItemPathSeparator = "\\";
            }
            else
            {
                ItemPathSeparator = pathSeparator;
            }
            // Initialize is virtual and runs here before a derived constructor body, so an
            // override sees derived fields still unset.
            Initialize();
        }
        public ContainerItemManager()
            : this(null)
        {
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the root of items under management of this object.
        /// </summary>
        public IContainerItem<T> Root
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets or sets the string used to separate each item name used in a full item path.
        /// </summary>
        /// <remarks>
        /// The default value is "\".
        /// </remarks>
        public string ItemPathSeparator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether multiple items can be set and returned by <see cref="CurrentItems"/>.
        /// </summary>
        /// <remarks>
        /// The default value is false.
        /// </remarks>
        public bool MultiCurrentItems
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether IContainerModel objects provide a collection to get subitems should ensure that subitem information has been loaded when a subitem is returned by subitem collection.
        /// If true, items whose information has not been loaded will be loaded as they are returned.
        /// </summary>
        /// <remarks>
        /// The value of this property will be copied to instances of <see cref="ContainerItemCollection{T}"/> and used as it's <see cref="ContainerItemCollection{T}.AutoEnsureSubItemsLoaded"/> property.
        /// See also <see cref="ContainerItemCollection{T}.AutoEnsureSubItemsLoaded"/> and <see cref="ILateLoadItem"/>.
        /// The default value is true.
        /// </remarks>
        public bool AutoEnsureSubItemsLoaded
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the item currently being managed.
        /// </summary>
        /// <exception cref="ArgumentException">If the item is not under management of this mangaer, a <see cref="ArgumentException"/> will be thrown.</exception>
        public IContainerItem<T> CurrentItem
        {
            get
            {
                // Returns null rather than throwing when nothing is selected.
                if (_currentItems == null || _currentItems.Length ==0)
                {
                    return null;
                }
                return _currentItems[0];
            }
            set
            {
                // Assigning null clears the selection and still raises CurrentItemsChanged.
                if (value == null)
                {
                    SetCurrentItem(new IContainerItem<T>[] { });
                    return;
                }
                SetCurrentItem(new IContainerItem<T>[] { value });
            }
        }

        /// <summary>
        /// Gets or sets the item currently being managed.
        /// </summary>
        /// <exception cref="ArgumentException">If the item is not under management of this mangaer, a <see cref="ArgumentException"/> will be thrown.</exception>
        public IContainerItem<T>[] CurrentItems
        {
            get
            {
                return _currentItems;
            }
            set
            {
                SetCurrentItem(value);
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// For example, "Root" and "A" with separator "\" give "Root\A"; no separator is trimmed or
        /// collapsed.
        /// </summary>
        public string CombineItemPath(string path1, string path2)
        {
            return path1 + ItemPathSeparator + path2;
        }

        /// <summary>
        /// Replaces the whole tree and selection; AutoEnsureSubItemsLoaded is set back to true
        /// here, overwriting any earlier value.
        /// </summary>
        public virtual void Initialize()
        {
            Root = CreateRoot();
            Root.Manager = this;
            _currentItems = new IContainerItem<T>[] { };
            AutoEnsureSubItemsLoaded = true;
        }

        protected virtual IContainerItem<T> CreateRoot()
        {
            return new ContainerItemRoot<T>(this);
        }
        /// <summary>
        /// Remove all items and clear current item setting.
        /// </summary>
        public void Reset()
        {
            Initialize();
            OnReseted();
        }

        /// <summary>
        /// Gets the item at the specified path starting from root.
        /// </summary>
        /// <param name="itemFullPath">Full path of the item that to be returned. This must start with the name of Root item.</param>
        /// <returns>The item at the specified path.</returns>
        /// <exception cref="ContainerItemNotFoundException">If no item at the specified path found, a ContainerItemNotFoundException will be thrown.</exception>
        public IContainerItem<T> GetItem(string itemFullPath)
        {
            if (string.IsNullOrEmpty(itemFullPath))
            {
                throw new ArgumentNullException("name");
            }

            // StringSplitOptions.None keeps empty segments, so "Root\\A" asks for a child with an
            // empty name and fails the lookup.
            string[] names = itemFullPath.Split(Utility.ToArray(ItemPathSeparator), StringSplitOptions.None);

            IContainerItem<T> result = null;
            // The first segment must match the root's name exactly; a path of only that name
            // returns Root itself.
            if (names[0] == Root.Name)
            {
                result = Root;

                for (int i = 1; i < names.Length; i++)
                {
                    string name = names[i];
                    ContainerItemCollection<T> subItemCollection = null;
                    if (i > 1)
                    {
                        subItemCollection = result.Items;
                    }
                    else
                    {
                        subItemCollection = Root.Items;
                    }
                    if (subItemCollection.Contains(name))
                    {
                        // Each step looks up the name in the current item's collection, which may
                        // trigger late loading of that level.
                        result = result.Items[name];
                    }
                    else
                    {
                        throw new ContainerItemNotFoundException(itemFullPath);
                    }
                }
            }
            else
            {
                throw new ContainerItemNotFoundException(itemFullPath);
            }
            return result;
        }

        /// <summary>
        /// Gets the item at the specified path starting from Root.
        /// <para>
        /// Please note that in this method, except Root, all items are got from <see cref="ContainerItemCollection{T}"/> collections rather than directly from the specified items.
        /// </para>
        /// </summary>
        /// <param name="itemFullPath">Full path of the item that to be returned. This must start with the name of Root item.</param>
        /// <returns>The item at the specified path.</returns>
        /// <exception cref="ContainerItemNotFoundException">If no item at the specified path found, a ContainerItemNotFoundException will be thrown.</exception>
        public IContainerItem<T> GetItemAsInterfaceObject(string itemFullPath)
        {
            if (string.IsNullOrEmpty(itemFullPath))
            {
                throw new ArgumentNullException("name");
            }

            string[] names = itemFullPath.Split(Utility.ToArray(ItemPathSeparator), StringSplitOptions.None);

            IContainerItem<T> result = Root;
            if (names[0] == Root.Name)
            {
                for (int i = 1; i < names.Length; i++)
                {
                    string name = names[i];
                    ContainerItemCollection<T> subItemCollection = result.Items;
                    if (subItemCollection.Contains(name))
                    {
                        result = result.Items[name];
                    }
                    else
                    {
                        throw new ContainerItemNotFoundException(itemFullPath);
                    }
                }
            }
            else
            {
                throw new ContainerItemNotFoundException(itemFullPath);
            }
            return result;
        }

        public ContainerItemCollection<T> GetSubItemCollection(string itemFullPath)
        {

            if (string.IsNullOrEmpty(itemFullPath))
            {
                throw new ArgumentNullException("name");
            }

            // Comparison against Root.Name is ordinal and case-sensitive.
            if (IsRoot(itemFullPath))
            {
                return Root.Items;
            }
            else
            {
             
                return GetItem(itemFullPath).Items;
            }

        }

        public bool IsRoot(string itemFullPath)
        {
            return itemFullPath.Equals(Root.Name);
        }

        public void AddItem(IContainerItem<T> item, string newParentName)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (string.IsNullOrEmpty(newParentName))
            {
                throw new ArgumentNullException("newParentName");
            }

            // Throws ContainerItemNotFoundException when the parent path does not resolve.
            ContainerItemCollection<T> subItemCollection = GetSubItemCollection(newParentName);
            subItemCollection.Add(item);
        }

        public void MoveItem(string itemFullPath, string newParentFullPath)
        {
            IContainerItem<T> item = GetItem(itemFullPath);
            // The target is resolved through the collections; the moved item goes through GetItem.
            IContainerItem<T> newParent = GetItemAsInterfaceObject(newParentFullPath);
            MoveItem(item, newParent);
        }

        public bool IsContainer(string containerPath, string itemPath)
        {
            // The item is the container itself or lies under it, so "Root\Ab" is not inside
            // "Root\A".
            return itemPath == containerPath || itemPath.StartsWith(containerPath + ItemPathSeparator, StringComparison.Ordinal);
        }

        public void MoveItem(IContainerItem<T> item, IContainerItem<T> targetParent)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (targetParent == null)
            {
                throw new ArgumentNullException("targetParent");
            }

            if (item.Manager != this || targetParent.Manager != this)
            {
                throw new Exception("The item and target parent must be under managerment of this object.");
            }
            // The item must have a parent; a root or detached item has no Parent and fails here.
            IContainerItem<T> oldParent = item.Parent;
            // Compression is switched on around the remove and add so the collections do not
            // report them to the manager as separate events; a single ItemMoved is raised instead.
            oldParent.Items.CompressActionNotificationToManager = true;
            targetParent.Items.CompressActionNotificationToManager = true;
            oldParent.Items.Remove(item);
            targetParent.Items.Add(item);
            oldParent.Items.CompressActionNotificationToManager = false;
            targetParent.Items.CompressActionNotificationToManager = false;

            OnItemMoved(item, oldParent);
        }

        public void RemoveItem(IContainerItem<T> item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item.Manager != this)
            {
                throw new Exception("The item and target parent must be under managerment of this object.");
            }

            // An item with no parent is left in place without an error or event.
            if (item.Parent != null)
            {
                item.Parent.Items.Remove(item);
            }
        }
        #endregion
        #region Internals

        internal void _ContainerItemCollection_ItemAdded(ContainerItemCollection<T> collection, IContainerItem<T> item)
        {
            OnItemAdded(item);
        }

        internal void _ContainerItemCollection_ItemRemoved(ContainerItemCollection<T> collection, IContainerItem<T> item)
        {
            // The selection is updated before ItemRemoved fires, so handlers already see the
            // reduced selection.
            RemoveCurrentItem(item);
            OnItemRemoved(item, collection.Owner);
        }

        /// <summary>
        /// The base manager does not late-load; derived managers override these three members to
        /// supply children on demand.
        /// </summary>
        internal virtual bool LateLoad_Supported(IContainerItem<T> container)
        {
            return false;
        }

        internal virtual IContainerItem<T>[] LateLoad_GetItems(IContainerItem<T> container, string[] names)
        {
            return new IContainerItem<T>[] { };
        }

        internal virtual string[] LateLoad_GetItemNames(IContainerItem<T> container)
        {
            return new string[] { };
        }
        #endregion
        #region Protected Methods

        public virtual string GenerateValidName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // A null or empty name gets a fresh GUID string so every item still has a distinct
                // path segment.
                return Guid.NewGuid().ToString();
            }
            if (name.Contains(ItemPathSeparator))
            {
                // Removes every separator occurrence, for example "a|b" becomes "ab" with
                // separator "|"; the recursive call handles a result that is empty.
                return GenerateValidName(name.Replace(ItemPathSeparator, string.Empty));
            }
            return name;
        }
        #endregion
        #region Private Methods

        private void SetCurrentItem(IList<IContainerItem<T>> items)
        {
            // Reassigning the same single item is a no-op without an event; items are matched by
            // path, not reference.
            if (!MultiCurrentItems && items.Count == 1 && CurrentItem!= null && CurrentItem.ItemPath == items[0].ItemPath)
            {
                return;
            }

            // All items are checked before any state changes, so a rejected list leaves the
            // selection untouched.
            foreach (IContainerItem<T> item in items)
            {
                if (item.Manager != this)
                {
                    throw new ArgumentException("The item is not under management of this object.");
                }
            }

            if (items.Count > 1)
            {
                if (MultiCurrentItems)
                {
                    _currentItems = new IContainerItem<T>[items.Count];
                    items.CopyTo(_currentItems, 0);
                }
                else
                {
                    throw new InvalidOperationException("Multiple current items is not allowed when property MultiCurrentItems is false.");
                }
            }
            else if (items.Count == 1)
            {
                _currentItems = new IContainerItem<T>[items.Count];
                _currentItems[0] = items[0];
            }
            else
            {
                _currentItems = new IContainerItem<T>[] { };
            }


            OnCurrentItemsChanged();
        }

        private void RemoveCurrentItem(IContainerItem<T> item)
        {
            // Works on a copy and removes every entry that is the item or lies under it.
            List<IContainerItem<T>> items = new List<IContainerItem<T>>(_currentItems);
            items.RemoveAll(i => IsContainer(item.ItemPath, i.ItemPath));
            // Always reassigns, so CurrentItemsChanged fires even when the removed item was not
            // selected.
            SetCurrentItem(items.ToArray());
        }

        private void OnReseted()
        {
            // The handler is copied to a local so an unsubscribe on another thread cannot null it
            // between the check and the call.
            EventHandler handler = Reseted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnItemAdded(IContainerItem<T> item)
        {
            EventHandler<ContainerItemActionEventArgs<T>> handler = ItemAdded;
            if (handler != null)
            {
                handler(this, new ContainerItemActionEventArgs<T>(item, ContainerItemAction.New));
            }
        }

        private void OnItemMoved(IContainerItem<T> item, IContainerItem<T> originalContainer)
        {
            EventHandler<ContainerItemMoveEventArgs<T>> handler = ItemMoved;
            if (handler != null)
            {
                handler(this, new ContainerItemMoveEventArgs<T>(originalContainer, item, ContainerItemAction.Move));
            }
        }

        private void OnItemRemoved(IContainerItem<T> item, IContainerItem<T> originalContainer)
        {
            EventHandler<ContainerItemMoveEventArgs<T>> handler = ItemRemoved;
            if (handler != null)
            {
                handler(this, new ContainerItemMoveEventArgs<T>(originalContainer, item, ContainerItemAction.Remove));
            }
        }

        private void OnCurrentItemsChanged()
        {
            EventHandler handler = CurrentItemsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion
        #region ICloneable Members
        /// <summary>
        /// Derived managers override this to create their own type and then call CompleteClone.
        /// </summary>
        public virtual object Clone()
        {
            ContainerItemManager<T> obj = new ContainerItemManager<T>();
            CompleteClone(obj);
            return obj;
        }

        protected void CompleteClone(ContainerItemManager<T> newObj)
        {
            newObj.ItemPathSeparator = ItemPathSeparator;
            newObj.AutoEnsureSubItemsLoaded = AutoEnsureSubItemsLoaded;
            newObj.MultiCurrentItems = MultiCurrentItems;
            // The root is cloned first so the selection can be rebuilt for the new tree.
            newObj.Root = Root.Clone() as IContainerItem<T>;
            newObj.Root.Manager = newObj;
            List<IContainerItem<T>> items = new List<IContainerItem<T>>();
            foreach (IContainerItem<T> item in CurrentItems)
            {
                // Selected items are looked up again by path, so a selected item that is no longer
                // reachable by its path throws here.
                items.Add(newObj.GetItem(item.ItemPath));
            }
            // Called directly rather than through the property so MultiCurrentItems, copied just
            // above, already governs the check.
            newObj.SetCurrentItem(items);
        }
        #endregion
    }
}
