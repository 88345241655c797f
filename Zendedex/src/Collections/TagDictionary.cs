/*
 * Stores values under any number of tags and looks them up by tag. Each value is kept once in a
 * map keyed by its hash code. Each tag maps to a list of those hash codes in the order they were
 * added, so tag lists never hold the values themselves. Add writes the value entry first, then
 * appends its hash to each tag's list. Remove walks the value's own tag array to take its hash out
 * of every list, then drops tags left with empty lists. Values with equal hash codes count as the
 * same item everywhere, including Contains, Remove and GetTags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zendedex.Utilities;

namespace Zendedex.Collections
{
    /// <summary>
    /// Enumeration, GetValues() and CopyTo follow the order of the values map, not the order of any
    /// tag.
    /// </summary>
    public class TagDictionary<TTag, TValue> : IEnumerable<TValue>
    {
        /// <summary>
        /// Maps each tag to the hash codes of its values. RemoveEmptyTags deletes tags whose list
        /// is empty, so after a Remove every present tag has at least one entry.
        /// </summary>
        private Dictionary<TTag, List<int>> tags;
        /// <summary>
        /// Maps a value's hash code to that value plus the tags it was added under. The key comes
        /// from TaggedValue.GetHashCode, which is the value's own hash code.
        /// </summary>
        private Dictionary<int, TaggedValue> values;

        public TagDictionary()
        {
            this.tags = new Dictionary<TTag, List<int>>();
            this.values = new Dictionary<int, TaggedValue>();
        }

        /// <summary>
        /// An unknown tag gives an empty array rather than throwing. The order is that of the tag's
        /// list, which is the order values were added under it.
        /// </summary>
        public TValue[] GetValues(TTag tag)
        {
            List<TValue> ret = new List<TValue>();
            List<int> valueHashCodes = null;
            if (this.tags.TryGetValue(tag, out valueHashCodes))
            {
                foreach (int valueHashCode in valueHashCodes)
                {
                    ret.Add(this.values[valueHashCode].Value);
                }
            }

            return ret.ToArray();
        }

        public TValue[] GetValues()
        {
            List<TValue> ret = new List<TValue>();
            foreach (TaggedValue item in this.values.Values)
            {
                ret.Add(item.Value);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Gets the first value of first item with specified tag.
        /// </summary>
        public TValue GetFirstValue(TTag tag)
        {
            List<int> valueHashCodes = null;
            if (this.tags.TryGetValue(tag, out valueHashCodes))
            {
                // Index 0 exists because Remove prunes emptied tag lists. A tag that was never
                // used falls through to the IndexOutOfRangeException below.
                TaggedValue taggedValue = this.values[valueHashCodes[0]];
                return taggedValue.Value;
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Gets the first value of last item with specified tag.
        /// </summary>
        public TValue GetLastValue(TTag tag)
        {
            List<int> valueHashCodes = null;
            if (this.tags.TryGetValue(tag, out valueHashCodes))
            {
                TaggedValue taggedValue = this.values[valueHashCodes[valueHashCodes.Count - 1]];
                return taggedValue.Value;
            }
            throw new IndexOutOfRangeException();
        }

        public void Add(TValue item, params TTag[] tags)
        {
            var taggedValue = new TaggedValue(item, tags);
            // The key is the value's hash code, so a null item fails here. A second value with an
            // equal hash code makes values.Add throw ArgumentException before any tag list is
            // touched.
            int itemHashCode = taggedValue.GetHashCode();
            // A null tag is refused before anything is stored.
            Array.ForEach(tags, tag => Guard.ThrowIfArgumentNull("tag", tag));
            this.values.Add(itemHashCode, taggedValue);
            // A tag repeated in one call appends the same hash twice to that tag's list, so
            // GetCountByTag counts it twice.
            foreach (TTag tag in tags)
            {
                AddToTag(tag, itemHashCode);
            }
        }

        public void Clear()
        {
            this.tags.Clear();
            this.values.Clear();
        }

        public bool Contains(TValue item)
        {
            // Membership is decided by hash code alone: any value whose GetHashCode matches a
            // stored one is reported as contained.
            return this.values.ContainsKey(item.GetHashCode());
        }

        public bool ContainsTag(TTag tag)
        {
            return this.tags.ContainsKey(tag);
        }

        public int GetCountByTag(TTag tag)
        {
            List<int> hashValues = null;
            if (this.tags.TryGetValue(tag, out hashValues))
            {
                return hashValues.Count;
            }

            return 0;
        }

        /// <summary>
        /// Values are gathered in the order of the values map. List.CopyTo throws if the array has
        /// too little room from arrayIndex on.
        /// </summary>
        public void CopyTo(TValue[] array, int arrayIndex)
        {
            List<TValue> values = new List<TValue>();
            foreach (TaggedValue item in this.values.Values)
            {
                values.Add(item.Value);
            }
            values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return this.values.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(TValue item)
        {
            Guard.ThrowIfArgumentNull("item", item);

            int itemHash = item.GetHashCode();

            bool ret = false;

            TaggedValue taggedValue = null;
            // Every tag the value was added under loses this hash. The value entry itself is
            // dropped only after the tag lists are updated.
            if (this.values.TryGetValue(itemHash, out taggedValue))
            {
                foreach (TTag tag in taggedValue.Tags)
                {
                    RemoveFromTag(tag, itemHash);
                }
                // Scans every tag, not just this value's, and deletes any list that became empty.
                // This keeps ContainsTag and GetFirstValue consistent with what is stored.
                RemoveEmptyTags();
                this.values.Remove(itemHash);
                ret = true;
            }

            return ret;
        }

        public int RemoveByTag(TTag tag)
        {
            Guard.ThrowIfArgumentNull("tag", tag);

            int ret = 0;
            List<int> hashValues = null;
            if (this.tags.TryGetValue(tag, out hashValues))
            {
                // The list is copied to an array because Remove edits this same list and may
                // delete the tag while the loop runs. The count returned is the number of entries
                // listed before removal.
                int[] values = hashValues.ToArray();
                ret = values.Length;
                TaggedValue taggedValue;
                foreach (int value in values)
                {
                    if (this.values.TryGetValue(value, out taggedValue))
                    {
                        // Removing by value also takes the hash out of every other tag the value
                        // carries.
                        this.Remove(taggedValue.Value);
                    }
                }
            }

            return ret;
        }

        #region IEnumerable<TValue> Members

        public IEnumerator<TValue> GetEnumerator()
        {
            foreach (TaggedValue item in this.values.Values)
            {
                yield return item.Value;
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        private void AddToTag(TTag tag, int valueHashCode)
        {
            Guard.ThrowIfArgumentNull("tag", tag);

            List<int> valueHashCodes = null;

            lock (this.tags)
            {
                valueHashCodes = null;
                // The first use of a tag creates its list.
                if (!this.tags.TryGetValue(tag, out valueHashCodes))
                {
                    valueHashCodes = new List<int>();
                    this.tags.Add(tag, valueHashCodes);
                }

                valueHashCodes.Add(valueHashCode);
            }
        }

        private bool RemoveFromTag(TTag tag, int valueHashCode)
        {
            Guard.ThrowIfArgumentNull("tag", tag);

            bool ret = false;

            List<int> valueHashCodes = null;

            if (this.tags.TryGetValue(tag, out valueHashCodes))
            {
                ret = valueHashCodes.Remove(valueHashCode);
            }


            return ret;
        }

        /// <summary>
        /// Tags with a null or empty list are collected first and removed after the scan, because a
        /// Dictionary cannot be changed while it is being enumerated.
        /// </summary>
        public void RemoveEmptyTags()
        {
            List<TTag> tagsToRemove;
            lock (this.tags)
            {
                tagsToRemove = new List<TTag>();
                foreach (KeyValuePair<TTag, List<int>> tagPair in this.tags)
                {
                    if (tagPair.Value == null || tagPair.Value.Count == 0)
                    {
                        tagsToRemove.Add(tagPair.Key);
                    }
                }
                foreach (TTag tag in tagsToRemove)
                {
                    this.tags.Remove(tag);
                }
            }
        }

        /// <summary>
        /// Returns the dictionary's live key collection, so later Add or Remove calls show through
        /// it.
        /// </summary>
        public IEnumerable<TTag> GetTags()
        {
            return this.tags.Keys;
        }

        /// <summary>
        /// Returns the tag array stored by Add, or null when no value with that hash code is
        /// stored.
        /// </summary>
        public IEnumerable<TTag> GetTags(TValue value)
        {
            TaggedValue taggedValue = null;
            if (this.values.TryGetValue(value.GetHashCode(), out taggedValue))
            {
                return taggedValue.Tags;
            }
            return null;
        }

        /// <summary>
        /// Pairs a value with its tags. Hashing and equality both defer to the value's hash code.
        /// </summary>
        private class TaggedValue
        {
            public TTag[] Tags { get; private set; }
            public TValue Value { get; private set; }
            public TaggedValue(TValue value, TTag[] tags)
            {
                this.Tags = tags;
                this.Value = value;
            }

            public override int GetHashCode()
            {
                return this.Value.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                if (obj is TaggedValue)
                {
                    TaggedValue taggedValueObj = (TaggedValue)obj;
                    // Two wrappers are equal when their values' hash codes match, even if the
                    // values themselves differ.
                    return taggedValueObj.GetHashCode() == this.GetHashCode();
                }
                return false;
            }
        }
    }
}
