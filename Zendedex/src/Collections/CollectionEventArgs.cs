/*
 * Event arguments holding a read-only snapshot of a sequence, so later changes to the source are
 * not seen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Zendedex.Collections
{
    public class CollectionEventArgs<T> : EventArgs
    {
        private System.Collections.ObjectModel.ReadOnlyCollection<T> _data;

        public CollectionEventArgs(IEnumerable<T> data)
        {
            // This copies the items now, and a null sequence throws here.
            List<T> l = new List<T>(data);
            this._data = new ReadOnlyCollection<T>(l);
        }

        public ReadOnlyCollection<T> Data
        {
            get
            {
                return _data;
            }
        }
    }
}
