namespace Zendedex.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Zendedex.Utilities;

    /// <summary>
    /// A collection of named objects that can be accessed by both position and name.
    /// </summary>
    /// <typeparam name="T">The type of item to store within the collection.</typeparam>
    public class NamedObjectCollection<T> : MarshalByRefObject, ICollection<T> where T : INamedObject
    {
        /// <summary>
        /// The inner collection holding the items.
        /// </summary>
        private Dictionary<string, T> innerCollection;

        /// <summary>
        /// Stores the list of objects.
        /// </summary>
        /// <remarks>
        /// This list is used because a dictionary doesn't enter objects based on insertion order.
        /// </remarks>
        private List<T> items;

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedObjectCollection&lt;T&gt;"/> class.
        /// </summary>
        public NamedObjectCollection()
        {
            // The dictionary serves name lookups and the list keeps insertion order for index
            // access and enumeration, so every mutator must update both.
            this.innerCollection = new Dictionary<string, T>();
            this.items = new List<T>();
        }

        /// <summary>
        /// Gets the <see cref="NamedObjectCollection&lt;T&gt;"/> with the specified name.
        /// </summary>
        /// <value>
        /// A <see cref="NamedObjectCollection&lt;T&gt;"/> with the matching the specified name, or <c>null</c> if no matches are found.
        /// </value>
        /// <param name="name">The name of the item to get.</param>
        public T this[string name]
        {
            get
            {
                // A null name is rejected up front, since a Dictionary lookup throws on a null key
                // anyway.
                Guard.ThrowIfArgumentNull("name", name);
                T inner = default(T);

                // The default string comparer makes names case-sensitive; a missing name leaves
                // inner at default(T), which is null for reference types.
                innerCollection.TryGetValue(name, out inner);
                return inner;
            }
        }

        /// <summary>
        /// Gets the <see cref="NamedObjectCollection&lt;T&gt;"/> at the specified index.
        /// </summary>
        /// <value>
        /// A <see cref="NamedObjectCollection&lt;T&gt;"/>.
        /// </value>
        /// <param name="index">The zero-based index of the item to get.</param>
        public T this[int index]
        {
            get
            {
                // Positions follow insertion order; an index outside 0 to Count - 1 throws
                // ArgumentOutOfRangeException.
                return this.items[index];
            }
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(T item)
        {
            // Checked before either store changes so a read-only collection stays untouched.
            this.CheckReadOnly();
            // Names must be non-null and unique; the dictionary throws on a null or duplicate
            // name before the list changes.
            this.innerCollection.Add(item.Name, item);
            this.items.Add(item);
        }

        /// <summary>
        /// Removes all the items from the collection.
        /// </summary>
        public void Clear()
        {
            this.CheckReadOnly();
            this.items.Clear();
            this.innerCollection.Clear();
        }

        /// <summary>
        /// Determines whether this collection contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the specified item is found in the collection; otherwise, false.</returns>
        public bool Contains(T item)
        {
            // ContainsValue scans every value, so this takes time linear in Count rather than a
            // keyed lookup.
            return innerCollection.ContainsValue(item);
        }

        /// <summary>
        /// Copies the object to the specified array.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            // Copies in index order; the array needs room for Count items from arrayIndex.
            this.items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the item count.
        /// </summary>
        public int Count
        {
            get
            {
                return this.innerCollection.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public virtual bool IsReadOnly
        {
            get
            {
                // Virtual so a subclass can return true, which makes Add, Clear and Remove throw
                // through CheckReadOnly.
                return false;
            }
        }

        /// <summary>
        /// Removes the specified item from this collection.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the item was able to be removed; otherwise, <c>false</c>.</returns>
        public bool Remove(T item)
        {
            this.CheckReadOnly();
            // An item not held here is left alone, so a same-named item keeps its name entry.
            if (!this.items.Remove(item))
                return false;
            return this.innerCollection.Remove(item.Name);
        }

        /// <summary>
        /// Throws an exception if the <see cref="IsReadOnly"/> method call returns true.
        /// </summary>
        private void CheckReadOnly()
        {
            if (this.IsReadOnly)
                throw new System.Exception("The collection is readonly.");
        }

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        /// <anchor>GetEnumerator</anchor>
        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates the list, so items come back in insertion order; the cast boxes
            // List<T>.Enumerator.
            return (IEnumerator<T>)this.items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>IEnumerator [System.Collections.IEnumerator].</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)this.items.GetEnumerator();
        }

        #endregion

    }
}
