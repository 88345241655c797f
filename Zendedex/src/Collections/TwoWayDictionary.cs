using System;
using System.Collections.Generic;
using System.Linq;

namespace Zendedex.Collections
{
    /// <summary>
    /// Provides a dictionary in which key and value are one-to-one mapping.
    /// </summary>
    public class TwoWayDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Both maps hold the same pairs, mirrored, and every change must update both to keep
        /// lookups in either direction consistent.
        /// </summary>
        private Dictionary<TKey, TValue> keyValueDic = new Dictionary<TKey, TValue>();
        private Dictionary<TValue, TKey> valueKeyDic = new Dictionary<TValue, TKey>();

        /// <summary>
        /// Gets the key of a specified value.
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>Key</returns>
        public TKey GetKey(TValue value)
        {
            // Throws KeyNotFoundException when no key maps to the value.
            return valueKeyDic[value];
        }

        /// <summary>
        /// Gets the key of a specified value.
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="key">Key</param>
        /// <returns>If the value is not fount, return false.</returns>
        public bool TryGetKey(TValue value, out TKey key)
        {
            return valueKeyDic.TryGetValue(value, out key);
        }

        /// <summary>
        /// Adds a key-value pair
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            // The value check runs before either map changes, so a duplicate value leaves both
            // maps untouched.
            if (valueKeyDic.ContainsKey(value))
                throw new ArgumentException("The value exists.", "value");
            // A duplicate key throws here, before the reverse map is written, so the two maps stay
            // in step.
            keyValueDic.Add(key, value);
            valueKeyDic.Add(value, key);
        }

        /// <summary>
        /// Determines the dictionary contains specified key.
        /// </summary>
        public bool ContainsKey(TKey key)
        {
            return keyValueDic.ContainsKey(key);
        }

        /// <summary>
        /// Gets all the keys.
        /// </summary>
        public ICollection<TKey> Keys
        {
            get { return keyValueDic.Keys; }
        }

        /// <summary>
        /// Removes the key-value pair.
        /// </summary>
        public bool Remove(TKey key)
        {
            TValue value = default(TValue);
            if (TryGetValue(key, out value))
            {
                // The value found through the forward map locates the reverse entry, so both
                // entries are removed together; a null value has no reverse entry.
                if (value != null)
                    valueKeyDic.Remove(value);
                return keyValueDic.Remove(key);
            }
            return false;
        }

        /// <summary>
        /// Gets a value.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            return keyValueDic.TryGetValue(key, out value);
        }

        /// <summary>
        /// Gets all the values.
        /// </summary>
        public ICollection<TValue> Values
        {
            get { return keyValueDic.Values; }
        }

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        /// <param name="key">Key mapped to value</param>
        public TValue this[TKey key]
        {
            get
            {
                return keyValueDic[key];
            }
            set
            {
                TKey valueKey;
                // As in Add, a value may map from one key only; the maps are left untouched.
                if (value != null && valueKeyDic.TryGetValue(value, out valueKey) && !EqualityComparer<TKey>.Default.Equals(valueKey, key))
                    throw new ArgumentException("The value exists.", "value");
                TValue oldValue;
                // Null values never enter the reverse map because Dictionary rejects null keys, so
                // only non-null old values need unmapping there.
                if (keyValueDic.TryGetValue(key, out oldValue) && oldValue != null)
                    valueKeyDic.Remove(oldValue);
                keyValueDic[key] = value;
                // A null value is stored only in the forward map, so GetKey and TryGetKey cannot
                // find it.
                if (value != null)
                    valueKeyDic[value] = key;
            }
        }

        /// <summary>
        /// Adds a key-value pair.
        /// </summary>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            // This check runs first so the exception names "item" rather than "value".
            if (valueKeyDic.ContainsKey(item.Value))
                throw new ArgumentException("The value exists.", "item");
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Removes all the key-value pairs.
        /// </summary>
        public void Clear()
        {
            // Both maps are cleared so no stale reverse entries remain.
            keyValueDic.Clear();
            valueKeyDic.Clear();
        }

        /// <summary>
        /// Determines the dictionary contains the specified key-value pair.
        /// </summary>
        /// <returns>True if the key-value pair exists, or false.</returns>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // The pair only matches when both the key and its value are equal.
            return ((ICollection<KeyValuePair<TKey, TValue>>)keyValueDic).Contains(item);
        }

        /// <summary>
        /// Copies key-value pairs to specified array from specified position.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)keyValueDic).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets count of key-value pairs.
        /// </summary>
        public int Count
        {
            get { return keyValueDic.Count; }
        }

        /// <summary>
        /// Gets whether the dictionary is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            // Always false, because Dictionary is never read-only.
            get { return ((ICollection<KeyValuePair<TKey, TValue>>)keyValueDic).IsReadOnly; }
        }

        /// <summary>
        /// Removes the specified key-value pair.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            if (!Contains(item))
                return false;
            return Remove(item.Key);
        }

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return keyValueDic.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return keyValueDic.GetEnumerator();
        }
    }
}
