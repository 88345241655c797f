/*
 * A set of items in which each item is stored under itself in one dictionary and also listed under
 * the assembly-qualified name of its runtime type in a second dictionary. Add fills both
 * dictionaries and Remove clears both. The typed getters read a type's list and map each entry
 * back through the item dictionary. An optional per-type limit, fixed at construction, refuses a
 * second item of the same exact type.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Zendedex.Collections
{
    /// <summary>
    /// Stores items keyed by themselves and groups those keys by the runtime type's
    /// assembly-qualified name, so lookups match the exact type only, not base types.
    /// </summary>
    public class TypedDataCollection<T>: MarshalByRefObject, ITypedDataCollection<T>
    {
        /// <summary>
        /// When true, Add throws TypeExistsException for an item whose exact runtime type is
        /// already held. Only the constructors set it.
        /// </summary>
        private bool _oneInstanceForEachType;

        public TypedDataCollection()
        {
            _oneInstanceForEachType = false;
        }
        public TypedDataCollection(bool oneInstanceForEachType)
        {
            _oneInstanceForEachType = oneInstanceForEachType;
        }

        public bool OneInstanceForEachType
        {
            get { return _oneInstanceForEachType; }
        }

        public bool Contains(Type type)
        {
            // Only the exact type name matches, so a held instance of a derived type does not
            // count. A null type throws NullReferenceException.
            return dataTypes.ContainsKey(type.AssemblyQualifiedName);
        }

        public bool Contains<V>() where V: T
        {
            return Contains(typeof(V));
        }

        public IList<V> Get<V>() where V : T
        {
            // Returns null rather than an empty list when nothing of exactly type V is held.
            // Remove drops a type's list once it empties, so a list that is found always has at
            // least one entry.
            string typeName = typeof(V).AssemblyQualifiedName;
            List<T> positions = null;
            if(dataTypes.TryGetValue(typeName, out positions))
            {
                IList<V> retData = new List<V>();
                foreach (var element in positions)
                {
                    // The cast goes through object because T does not convert to V directly. Every
                    // entry in this list has exactly type V, so the cast succeeds.
                    retData.Add((V)(object)data[element]);
                }
                return retData;
            }
            return null;
        }

        public V GetFirst<V>() where V : T
        {
            string typeName = typeof(V).AssemblyQualifiedName;
            List<T> positions = null;
            // When nothing of type V is held, this stays default(V). Otherwise "first" is the
            // earliest-added item of that type still held, because the type's list keeps add
            // order.
            V retData = default(V);
            if (dataTypes.TryGetValue(typeName, out positions) && (positions.Count > 0))
            {
                T p = positions[0];
                retData = (V)(object)data[p];
            }
            return retData;
        }

        public IList Get(Type t)
        {
            string typeName = t.AssemblyQualifiedName;
            List<T> positions = null;
            if (dataTypes.TryGetValue(typeName, out positions))
            {
                // This is the untyped counterpart of Get<V>, so the entries come back as objects
                // in an ArrayList.
                ArrayList retData = new ArrayList();
                foreach (var element in positions)
                {
                    retData.Add(data[element]);
                }
                return retData;
            }
            return null;
        }

        public object GetFirst(Type t)
        {
            string typeName = t.AssemblyQualifiedName;
            List<T> positions = null;
            object retData = null;
            if (dataTypes.TryGetValue(typeName, out positions) && (positions.Count > 0))
            {
                T p = positions[0];
                retData = data[p];
            }
            return retData;
        }

        #region ICollection<T> Members

        public void Add(T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            // The same item can't be added twice.
            if (Contains(item))
                throw new ArgumentException();
            if (this.IsReadOnly)
                throw new Exception();

            string typeName = item.GetType().AssemblyQualifiedName;
            // The limit is tested as count == 1. With the flag fixed at construction, a type's
            // count can never pass one. For example, with one Foo held and the flag on, adding a
            // second Foo throws here.
            if (GetCountWithSameType(typeName) == 1 && OneInstanceForEachType)
                throw new TypeExistsException();

            // The item is its own key, so two unequal items with the same hash code both fit.
            data.Add(item, item);

            // The type name is computed again here. It gives the same key as the check above, so
            // the item joins its own type's list.
            AddType(item.GetType().AssemblyQualifiedName, item);
        }

        public void Clear()
        {
            if (this.IsReadOnly)
                throw new Exception();

            // Both dictionaries are emptied together, so no type list is left pointing at removed
            // items.
            this.dataTypes.Clear();
            this.data.Clear();
        }

        public bool Contains(T item)
        {
            // Items are their own keys, so this test uses T's Equals and GetHashCode.
            return data.ContainsKey(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // The items are copied in the dictionary's enumeration order, which need not match add
            // order.
            data.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return data.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            // The hash must be unchanged since Add or the item is not found. A type's emptied
            // position list is dropped, so Contains(Type) then reports false.
            T key = item;
            // A null item throws NullReferenceException here rather than returning false.
            string typeName = item.GetType().AssemblyQualifiedName;

            if (data.ContainsKey(key))
            {
                data.Remove(key);
                // List<T>.Remove uses default equality, which is the same rule the dictionary key
                // lookup just used.
                dataTypes[typeName].Remove(key);
                if (dataTypes[typeName].Count == 0)
                    dataTypes.Remove(typeName);
                return true;
            }
            return false;
        }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            // Enumeration yields the stored instances in the dictionary's order, not grouped by
            // type.
            return data.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return data.Values.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// This creates a type's list the first time that type is seen. Lists are created only here
        /// and dropped only in Remove or Clear, so any list held is non-empty.
        /// </summary>
        protected void AddType(string typeName, T item)
        {
            List<T> positions = null;
            if (!dataTypes.TryGetValue(typeName, out positions))
            {
                positions = new List<T>();
                dataTypes.Add(typeName, positions);
            }
            positions.Add(item);
        }

        /// <summary>
        /// Returns 0 for a type that has never been added, or whose list was dropped after its last
        /// item was removed.
        /// </summary>
        protected int GetCountWithSameType(string typeName)
        {
            if (dataTypes.ContainsKey(typeName))
            {
                List<T> l = dataTypes[typeName];
                return l.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Maps an assembly-qualified type name to the items of exactly that type, in add order.
        /// </summary>
        private Dictionary<string, List<T>> dataTypes = new Dictionary<string, List<T>>();
        /// <summary>
        /// Each item maps to itself, so a lookup by an equal item returns the stored instance.
        /// </summary>
        private Dictionary<T, T> data = new Dictionary<T, T>();
    }
}
