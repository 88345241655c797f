/*
 * Describes the part a syntax item plays in a group: whether it opens or closes one, whether the
 * group is optional, and an optional group name. The static factories build the start and end
 * forms.
 */
namespace Zendedex.Text.Outline
{
    public class GroupInformation
    {
        protected GroupInformation()
        {
        }

        /// <summary>
        /// The constructor accepts start and end both true, but SyntaxItem.Match rejects that
        /// combination.
        /// </summary>
        public GroupInformation(string name, bool isGroupStart, bool isOptional, bool isGroupEnd)
            : this()
        {
            this.Name = name;
            this.IsGroupStart = isGroupStart;
            this.IsOptional = isOptional;
            this.IsGroupEnd = isGroupEnd;
        }

        public bool IsGroupStart
        {
            get;
            set;
        }

        public bool IsOptional
        {
            get;
            set;
        }

        public bool IsGroupEnd
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public static GroupInformation CreateGroupStart(string name, bool isOptional)
        {
            return new GroupInformation(name, true, isOptional, false);
        }

        public static GroupInformation CreateGroupStart(bool isOptional)
        {
            return new GroupInformation(null, true, isOptional, false);
        }

        /// <summary>
        /// An end marker has no name and is not optional.
        /// </summary>
        public static GroupInformation CreateGroupEnd()
        {
            return new GroupInformation(null, false, false, true);
        }
    }
}
