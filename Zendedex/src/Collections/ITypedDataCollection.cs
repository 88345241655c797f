namespace Zendedex.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Defines a collection to store and manage multiple objects of the same type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ITypedDataCollection<T> : ICollection<T>
    {
        /// <summary>
        /// True when the collection holds an object of the given type.
        /// </summary>
        bool Contains(Type type);
        bool Contains<V>() where V : T;
        /// <summary>
        /// Returns all items of type V; GetFirst returns only the first such item.
        /// </summary>
        IList<V> Get<V>() where V : T;
        IList Get(Type t);
        V GetFirst<V>() where V : T;
        object GetFirst(Type t);
    }
}
