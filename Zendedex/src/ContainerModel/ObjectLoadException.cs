/*
 * Exception type for object-loading failures with an optional message and inner exception; the
 * protected constructor lets it be rebuilt by binary serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Zendedex.ContainerModel
{
    [Serializable]
    public class ObjectLoadException : Exception
    {
        public ObjectLoadException() { }
        public ObjectLoadException(string message) : base(message) { }
        public ObjectLoadException(string message, Exception inner) : base(message, inner) { }
        protected ObjectLoadException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }

    }
}
