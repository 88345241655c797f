/*
 * Declares a second serializable exception type that adds no fields or behaviour of its own; its
 * public constructors just forward an optional message and inner exception to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Zendedex.Text.Outline
{
    [Serializable]
    public class CodeOutlineNavigateException : Exception
    {
        public CodeOutlineNavigateException()
        {
        }

        public CodeOutlineNavigateException(string message)
            : base(message)
        {
        }

        public CodeOutlineNavigateException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Lets serialization rebuild the exception; the base class restores the message and inner
        /// exception from the stored data.
        /// </summary>
        protected CodeOutlineNavigateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            
        }
    }
}
