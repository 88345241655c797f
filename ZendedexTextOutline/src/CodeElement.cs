/*
 * A tree node for a piece of parsed text, holding an element name, the code text, optional start
 * and end positions and an attribute collection. Each node is its own container value. Its
 * character and line spans come from the two positions, and are zero when either position is
 * missing. Cloning rebuilds the node as its runtime type before the container base finishes the
 * copy.
 */
using System;
using Zendedex.ContainerModel;

namespace Zendedex.Text.Outline
{
    public class CodeElement : ContainerItem<CodeElement>, IEquatable<CodeElement>
    {
        /// <summary>
        /// Each parameterless instance takes a new GUID string as its container id.
        /// </summary>
        public CodeElement()
            : this(Guid.NewGuid().ToString())
        {
        }

        protected CodeElement(string id)
            : base(null, true, id)
        {
            // Attributes is assigned only here, so every instance has a collection.
            this.Attributes = new AttributeCollection();
        }

        public AttributeCollection Attributes
        {
            get;
            private set;
        }

        public string ElementName
        {
            get;
            set;
        }

        public string Code
        {
            get;
            set;
        }

        public virtual TextPosition StartPosition
        {
            get;
            set;
        }

        public virtual TextPosition EndPosition
        {
            get;
            set;
        }

        /// <summary>
        /// Reading returns this. Assigning any other instance throws NotSupportedException, and
        /// assigning the element itself does nothing.
        /// </summary>
        public override CodeElement Value
        {
            get 
            {
                return this;
            }
            set
            {
                if (value != this)
                {
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Inclusive count of characters from the start to the end position, across lines: text
        /// indexes 4 to 9 give 6.
        /// </summary>
        public int Characters
        {
            get
            {
                if (StartPosition != null && EndPosition != null)
                {
                    return EndPosition.Index - StartPosition.Index + 1;
                }

                return 0;
            }
        }

        public int Lines
        {
            get
            {
                if (StartPosition != null && EndPosition != null)
                {
                    return EndPosition.LineNumber - StartPosition.LineNumber + 1;
                }

                return 0;
            }
        }

        public override string ToString()
        {
            if (StartPosition == null || EndPosition == null)
            {
                return string.Format("\"{0}\" - {1} [?-?]", ElementName, Code);
            }

            return string.Format("\"{0}\" - {1} [{2}-{3}]", ElementName, Code, StartPosition.ToString(), EndPosition.ToString());
        }

        #region IEquatable<CodeElement> Members

        /// <summary>
        /// Only Code is compared, culture-invariantly, so elements with equal text but different
        /// names or positions are equal, and two null codes also match.
        /// </summary>
        bool IEquatable<CodeElement>.Equals(CodeElement other)
        {
            if (other == null)
            {
                return false;
            }

            return string.Equals(Code, other.Code, StringComparison.InvariantCulture);
        }

        #endregion

        /// <summary>
        /// Each element clones as its own type. The positions are shared with the source rather
        /// than copied (a statement takes them from its items), while each attribute is cloned.
        /// </summary>
        public override object Clone()
        {
            // CreateInstance needs a public parameterless constructor on the runtime type and
            // throws if a subclass lacks one.
            CodeElement result = (CodeElement)Activator.CreateInstance(GetType());
            result.Name = this.Name;

            result.Code = this.Code;
            result.ElementName = this.ElementName;
            if (!(result is Statement))
            {
                result.EndPosition = this.EndPosition;
                result.StartPosition = this.StartPosition;
            }

            foreach (var item in this.Attributes)
            {
                result.Attributes.Add((Attribute)item.Clone());
            }

            // The finished clone goes to the container base as both arguments.
            base.CompleteClone(result, result);

            return result;
        }
    }
}
