/*
 * A node in a named tree whose path is built from its parent's path and its own name, then cached.
 * Each item keeps a version for its cached path and remembers which parent version that path was
 * built from. Reading ItemPath rebuilds the path when the item's name, parent or manager changed,
 * or when the parent's version has moved on. A manager, when set, must match the parent's manager.
 * It is pushed down to loaded children, reshapes names through GenerateValidName and joins paths
 * through CombineItemPath.
 */
using System;
using System.Linq;
using Zendedex.Utilities;
using System.IO;

namespace Zendedex.ContainerModel
{
    public class ContainerItem<T> : IContainerItem<T>
    {
        /// <summary>
        /// The last path built. It stays valid while the version checks in ItemPath find nothing
        /// newer.
        /// </summary>
        private string itemPathCache;
        /// <summary>
        /// Set by changes to Name, Parent or Manager so that the next ItemPath read rebuilds the
        /// path.
        /// </summary>
        private bool itemPathRelatedPropertyUpdated;

        private string _name;
        private IContainerItem<T> _parent;
        private ContainerItemManager<T> _manager;
        private ContainerItemCollection<T> _items;

        public ContainerItem(T value)
            : this(value, true, System.Guid.NewGuid().ToString())
        { }

        public ContainerItem(T value, bool allowSubItems)
            : this(value, allowSubItems, System.Guid.NewGuid().ToString())
        { }

        public ContainerItem(T value, bool allowSubItems, string name)
        {
            // A null value is not assigned, which leaves Value at its default.
            if (value != null)
            {
                Value = value;
            }
            // Both versions start at -1, so the first ItemPath read always builds the path and
            // moves ItemPathVersion to 0.
            ItemPathVersion = -1;
            CurrentSyncParentItemPathVersion = -1;
            // A null or empty name is replaced by a new GUID string.
            if (String.IsNullOrEmpty(name))
            {
                name = System.Guid.NewGuid().ToString();
            }
            Name = name;
            AllowSubItems = allowSubItems;
            // The collection is created after AllowSubItems is set because it is built from that
            // flag.
            _items = new ContainerItemCollection<T>(AllowSubItems, this);
        }

        public bool AllowSubItems { get; private set; }

        private int CurrentSyncParentItemPathVersion { get; set; }

        public int ItemPathVersion { get; set; }

        public string ItemPath
        {
            get
            {
                // The parent's path is read first, so a rename or move higher up rebuilds it and
                // bumps its version before that version is compared below.
                string parentItemPath = Parent == null ? null : Parent.ItemPath;
                // Example: parent "a" is at version 0 and child "b" was built with sync version 0.
                // After the parent is renamed to "c", its read above moves it to version 1. Here 0
                // < 1, so the child rebuilds to Path.Combine("c", "b").
                if (ItemPathVersion == -1 || this.itemPathRelatedPropertyUpdated || Parent != null && CurrentSyncParentItemPathVersion < Parent.ItemPathVersion)
                {
                    if (Parent != null)
                    {
                        if (Manager == null)
                        {
                            itemPathCache = Path.Combine(parentItemPath, Name);
                        }
                        else
                        {
                            itemPathCache = Manager.CombineItemPath(parentItemPath, Name);
                        }
                        CurrentSyncParentItemPathVersion = Parent.ItemPathVersion;
                    }
                    else
                    {
                        this.itemPathCache = Name;
                    }
                    // Raising this item's version tells its own children that their cached paths
                    // are stale.
                    ItemPathVersion++;
                    this.itemPathRelatedPropertyUpdated = false;
                }

                return this.itemPathCache;
            }
        }

        public ContainerItemManager<T> Manager
        {
            get
            {
                // The parent's manager is taken lazily through the setter, and the parent check
                // there passes because the values match.
                if (Parent != null && Parent.Manager != this._manager)
                {
                    Manager = Parent.Manager;
                }
                return this._manager;
            }
            set
            {
                // A node can only take the manager its parent has.
                if (Parent != null && Parent.Manager != value)
                {
                    throw new InvalidOperationException("The parent has different manager, only one manager allowed in a container item tree. Remove the parent if you want to set another manager.");
                }
                if (this._manager != value)
                {
                    this._manager = value;
                    this.itemPathRelatedPropertyUpdated = true;

                    // A detached item keeps its slots; a new manager lists them again.
                    if (Items.LateLoadEnabled && value != null)
                    {
                        Items.InitializeLateLoadMode();
                    }
                    if (this._manager != null)
                    {
                        // Assigning the name again sends it through the new manager's
                        // GenerateValidName.
                        Name = Name;
                    }

                    // The manager is passed down so the whole subtree shares it. Late-loaded
                    // children take it from their parent when read.
                    if (!Items.LateLoadEnabled)
                    {
                        foreach (IContainerItem<T> item in Items)
                        {
                            item.Manager = value;
                        }
                    }
                }
            }
        }

        public IContainerItem<T> Parent
        {
            get { return _parent; }
            set
            {
                if (this._parent != value)
                {
                    _parent = value;
                    this.itemPathRelatedPropertyUpdated = true;

                    // Resetting to -1 forces the path to rebuild against the new parent, whatever
                    // that parent's version is.
                    CurrentSyncParentItemPathVersion = -1;
                }
            }
        }

        public ContainerItemCollection<T> Items
        {
            get
            {
                // Every read of Items runs BeforeAccessingItems first, which subclasses can
                // override; here it does nothing.
                BeforeAccessingItems();
                return this._items;
            }
        }

        public virtual T Value { get; set; }

        public string Name
        {
            get { return this._name; }
            protected set
            {
                if (Manager != null)
                {
                    value = Manager.GenerateValidName(value);
                }
                this._name = value;
                this.itemPathRelatedPropertyUpdated = true;
            }
        }

        protected virtual void BeforeAccessingItems()
        {
        }

        public override string ToString()
        {
            // Reading Items.Count runs the access hook, and reading ItemPath may rebuild the
            // cached path.
            return String.Format("Value=\"{2}\", ItemsCount={3}, Name=\"{0}\", Path=\"{1}\"", Name, ItemPath, Value, Items.Count);
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            // The copy has the same name and AllowSubItems setting but no parent or manager. Its
            // value is set in CompleteClone.
            ContainerItem<T> newObj = new ContainerItem<T>(default(T), AllowSubItems, Name);
            T newValue;
            if (Value == null)
            {
                newValue = default(T);
            }
            else
            {
                // A non-null value is copied through Utility.CloneObject.
                newValue = Zendedex.Utilities.Utility.CloneObject<T>(Value);
            }
            CompleteClone(newObj, newValue);

            return newObj;
        }

        protected void CompleteClone(ContainerItem<T> newObj, T value)
        {
            newObj.Value = value;
            if (AllowSubItems)
            {
                // Children are cloned one by one only when the collection is not late-loading or
                // has finished loading; otherwise the copy has no children.
                if (!Items.LateLoadEnabled || Items.LateLoadFinished)
                {
                    IContainerItem<T> newItem;
                    foreach (IContainerItem<T> item in Items)
                    {
                        newItem = item.Clone() as IContainerItem<T>;
                        newObj.Items.Add(newItem);
                    }
                }
            }
        }

        #endregion
    }
}
