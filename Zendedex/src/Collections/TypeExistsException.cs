namespace Zendedex.Collections
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An exception that is thrown when a a type already exists within a collection.
    /// </summary>
    [Serializable]
    public class TypeExistsException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TypeExistsException"/> class.
        /// </summary>
        public TypeExistsException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeExistsException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public TypeExistsException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeExistsException"/> class.
        /// </summary>
        /// <param name="message">The message describing the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <remarks>An exception that is thrown as a direct result of a previous exception should include a reference to the previous exception in the InnerException property. The InnerException property returns the same value that is passed into the constructor, or a null reference (Nothing in Visual Basic) if the InnerException property does not supply the inner exception value to the constructor.</remarks>
        public TypeExistsException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeExistsException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The info parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or <see cref="Exception.HResult"/> is zero (0).</exception>
        protected TypeExistsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
