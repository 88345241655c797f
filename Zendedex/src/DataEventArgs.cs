/*
 * Event arguments wrapping a single value of any type, set at construction and exposed read-only.
 */
using System;

namespace Zendedex
{
    public class DataEventArgs<T> : EventArgs
    {
        private T _data;

        public DataEventArgs(T data)
        {
            this._data = data;
        }

        public T Data
        {
            get
            {
                return _data;
            }
        }
    }
}
