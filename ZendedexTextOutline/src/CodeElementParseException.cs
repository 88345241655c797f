/*
 * Declares a serializable exception type that adds nothing to Exception; its public constructors
 * pass any given message and inner exception straight to the base class.
 */
using System;
using System.Runtime.Serialization;
namespace Zendedex.Text.Outline
{
    [Serializable]
    public class CodeElementParseException : Exception
    {
        public CodeElementParseException()
        {
        }
        public CodeElementParseException(string message)
            : base(message)
        {
        }

        public CodeElementParseException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Needed for [Serializable] to work on this type: the runtime calls this when rebuilding
        /// the exception from serialized data.
        /// </summary>
        protected CodeElementParseException(SerializationInfo info,StreamingContext context) :base(info,context)
        {
            
        }
    }
}
