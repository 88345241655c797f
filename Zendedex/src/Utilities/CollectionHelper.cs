/*
 * Small static helpers over collections: reading the first item, filtering one collection against
 * another, comparing arrays element by element, and joining the items' string forms with a
 * separator. Each method works on its arguments alone, and the filters and joins return a new
 * result instead of changing their inputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Zendedex.Utilities
{
    public sealed class CollectionHelper
    {
        public static object GetFirstItem(IEnumerable collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            IEnumerator enumerator = collection.GetEnumerator();
            // For an empty collection, the result is whatever the enumerator's Current gives after
            // MoveNext returns false.
            enumerator.MoveNext();
            return enumerator.Current;
        }

        /// <summary>
        /// Returns the first item of the given collection.
        /// </summary>
        /// <typeparam name="T">The type of the collection and also the return object.</typeparam>
        /// <param name="collection">The collection to get first item from.</param>
        /// <returns>The first item from the collection.</returns>
        public static T GetFirstItem<T>(IEnumerable<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            // The enumerator is disposed when the using block exits, after Current has been read.
            using (IEnumerator<T> enumer = collection.GetEnumerator())
            {
                enumer.MoveNext();
                return enumer.Current;
            }
        }

        public static ICollection<T> IntersectCollection<T>(ICollection<T> collectionA, ICollection<T> collectionB)
        {
            Collection<T> ret = new Collection<T>();
            // Keeps A's order and its duplicates: A = [1, 2, 2, 3] and B = [2, 3] give [2, 2, 3].
            // Each item costs one Contains call on B.
            foreach (T item in collectionA)
            {
                if (collectionB.Contains(item))
                {
                    ret.Add(item);
                }
            }

            return ret;
        }

        public static ICollection<T> NotIn<T>(ICollection<T> collectionA, ICollection<T> collectionB)
        {
            Collection<T> ret = new Collection<T>();
            // A = [1, 2, 2, 3] and B = [2] give [1, 3].
            foreach (T item in collectionA)
            {
                if (!collectionB.Contains(item))
                {
                    ret.Add(item);
                }
            }

            return ret;
        }

        public static bool ArrayEquals<T>(T[] a, T[] b)
        {
            // The same reference, including both null, counts as equal; exactly one null does not.
            if (a == b)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }
            if (a.Length != b.Length)
            {
                return false;
            }
            // Uses T's default equality, so [1, 2] and [1, 3] differ at index 1 and the method
            // returns false.
            EqualityComparer<T> equalityComparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a.Length; i++)
            {
                if (!equalityComparer.Equals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public static string ToString<T>(IEnumerable<T> collection, string separator, bool removeEmptyStringEntry)
        {
            List<string> strings = new List<string>();
            string valueStr;
            foreach (T value in collection)
            {
                // A null element throws here because ToString is called on it.
                valueStr = value.ToString();
                // With removeEmptyStringEntry set, ["a", "", "b"] joined by "," gives "a,b";
                // without it, the result is "a,,b".
                if (!String.IsNullOrEmpty(valueStr) || !removeEmptyStringEntry)
                {
                    strings.Add(valueStr);
                }
            }
            return String.Join(separator, strings.ToArray());
        }

        public static string ToString(IEnumerable collection, string separator, bool removeEmptyStringEntry)
        {
            List<string> strings = new List<string>();
            string valueStr;
            foreach (object value in collection)
            {
                // Follows the same rule as the generic overload, for untyped collections.
                valueStr = value.ToString();
                if (!String.IsNullOrEmpty(valueStr) || !removeEmptyStringEntry)
                {
                    strings.Add(valueStr);
                }
            }
            return String.Join(separator, strings.ToArray());
        }
    }
}
