using System;
using System.Linq;

namespace Zendedex.Text.Outline
{
    /// <summary>
    /// Specifies a word buffer that dynamically increases the buffer size for a word being read.
    /// </summary>
    public interface IWordBuffer
    {
        /// <summary>
        /// Gets whether the current buffer appears to contain a complete word.
        /// </summary>
        bool HasWord { get; }
        /// <summary>
        /// Gets and removes the current word from the buffer and resets whole internal data.
        /// </summary>
        /// <returns>Returns the current word in the buffer.</returns>
        Word Get();
        /// <summary>
        /// Gets the current word from the buffer without removing it.
        /// </summary>
        /// <returns>Returns the current word in the buffer.</returns>
        Word Peek();
        /// <summary>
        /// Gets all words in the current buffer.
        /// </summary>
        Word[] GetAll();
        /// <summary>
        /// Buffers a specified character and checks if a complete word appears to be read.
        /// </summary>
        /// <param name="c">The character that has been read from the input stream reader.</param>
        void Buffer(char c);
        /// <summary>
        /// Clears the current buffer but doesn't reset the number of buffered words.
        /// </summary>
        void Clear();
        /// <summary>
        /// Clears the buffer and restes the number of buffered words to 0.
        /// </summary>
        void Reset();
    }
}
