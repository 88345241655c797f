/*
 * Abstract session holding an error and an obsolete flag that can only be set to true. Subclasses
 * supply a typed Clone, which ICloneable.Clone forwards to.
 */
using System;

namespace Zendedex
{
    public abstract class SessionBase : System.ICloneable
    {
        public bool Obsoleted { get; private set; }

        public SessionError Error { get; set; }

        public virtual void SetObsoleted()
        {
            Obsoleted = true;
        }

        #region ICloneable Members

        public abstract SessionBase Clone();

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
