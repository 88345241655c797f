/*
 * Stores attributes as a multimap from name to the list of attributes added under that name, so
 * several attributes can share one name. Add, both Remove overloads and Clear keep a separate
 * running total in step with the lists, and Count returns it without walking them. Lookups by name
 * either copy the list out or return its first entry, and enumeration walks each name's list in
 * turn.
 */
using System;
using System.Collections.Generic;

namespace Zendedex.Text.Outline
{
    public class AttributeCollection : ICollection<Attribute>
    {
        /// <summary>
        /// Every key present maps to a list holding at least one attribute. Add creates the list
        /// together with its first entry, and both Remove overloads drop the key once its list is
        /// empty, which is what lets GetFirst read index 0.
        /// </summary>
        private Dictionary<string, List<Attribute>> attributes;
        /// <summary>
        /// Total number of attributes across all lists, changed by every add and remove.
        /// </summary>
        private int count;

        public AttributeCollection()
        {
            attributes = new Dictionary<string, List<Attribute>>();
        }

        public Attribute[] this[string name]
        { get { return Get(name); } }

        /// <summary>
        /// A view of the dictionary's keys, so it reflects later adds and removes.
        /// </summary>
        public ICollection<string> Names
        { get { return this.attributes.Keys; } }

        public Attribute GetFirst(string name)
        {
            List<Attribute> ars = null;
            if (attributes.TryGetValue(name, out ars))
            {
                return ars[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a new array copied from the list, so changing it leaves the collection alone; an
        /// unknown name gives an empty array rather than null.
        /// </summary>
        public Attribute[] Get(string name)
        {
            List<Attribute> ars = null;
            if (attributes.TryGetValue(name, out ars))
            {
                return ars.ToArray();
            }
            else
            {
                return new Attribute[0];
            }
        }

        public void Add(Attribute item)
        {
            List<Attribute> ars = null;
            // The attribute's Name is the dictionary key, so a null name makes the lookup throw.
            if (!attributes.TryGetValue(item.Name, out ars))
            {
                ars = new List<Attribute>();
                attributes.Add(item.Name, ars);
            }
            ars.Add(item);
            count++;
        }

        public bool Contains(Attribute item)
        {
            List<Attribute> ars = null;
            if (attributes.TryGetValue(item.Name, out ars))
            {
                return ars.Contains(item);
            }
            
            return false;
        }

        public bool ContainsKey(string key)
        {
            return this.attributes.ContainsKey(key);
        }

        /// <summary>
        /// Returns false when the name is absent.
        /// </summary>
        public bool Remove(string name)
        {
            List<Attribute> ars = null;
            if (attributes.TryGetValue(name, out ars))
            {
                if (attributes.Remove(name))
                {
                    // Subtracts the size of the whole list; for example, three attributes under
                    // one name lower Count by three.
                    count -= ars.Count;
                    return true;
                }
            }
            
            return false;
        }

        public bool Remove(Attribute item)
        {
            List<Attribute> ars = null;
            if (attributes.TryGetValue(item.Name, out ars))
            {
                if (ars.Remove(item))
                {
                    if (ars.Count == 0)
                        attributes.Remove(item.Name);
                    this.count--;
                    return true;
                }
            }

            return false;
        }

        public void Clear()
        {
            attributes.Clear();
            count = 0;
        }

        /// <summary>
        /// Writes in enumeration order starting at arrayIndex, so the array needs Count free slots
        /// from there.
        /// </summary>
        public void CopyTo(Attribute[] array, int arrayIndex)
        {
            foreach (Attribute att in this)
            {
                array[arrayIndex++] = att;
            }
        }

        IEnumerator<Attribute> IEnumerable<Attribute>.GetEnumerator()
        {
            foreach (List<Attribute> ars in attributes.Values)
            {
                foreach (Attribute ar in ars)
                {
                    yield return ar;
                }
            }
        }

        public int Count
        { get { return count; } }

        public bool IsReadOnly
        { get { return false; } }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Attribute>)this).GetEnumerator();
        }
    }
}
