/*
 * A code element for a single word, adding a literal flag, a bracketed display form and equality
 * on code text alone.
 */
using System;

namespace Zendedex.Text.Outline
{
    public class Word : CodeElement, IEquatable<Word>
    {
        public Word()
        {
        }

        public Word(string code)
        {
            this.Code = code;
        }

        public bool IsLiteral
        {
            get;
            set;
        }

        public override object Clone()
        {
            // The base creates the clone as this runtime type, so the cast holds and only
            // IsLiteral is left to copy.
            Word result = (Word)base.Clone();
            result.IsLiteral = this.IsLiteral;
            return result;
        }

        #region IEquatable<Word> Members

        bool IEquatable<Word>.Equals(Word other)
        {
            if (other == null)
            {
                return false;
            }

            return string.Equals(Code, other.Code, StringComparison.InvariantCulture);
        }

        #endregion

        public override string ToString()
        {
            if (StartPosition == null || EndPosition == null)
            {
                // Without both positions, only the bracketed code is shown.
                return string.Format("[{0}]", Code);
            }

            return string.Format("[{0}] [{1}-{2}]", Code, StartPosition.ToString(), EndPosition.ToString());
        }
    }
}
