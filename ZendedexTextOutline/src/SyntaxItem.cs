/*
 * One item of a syntax pattern over values of type TValue, matched by running its list of match
 * operations in order. Occurrence bounds default to exactly once. The value constructors add a
 * single equality operation. The content placeholder constructors add none and instead mark the
 * item as standing for nested content, with caller-chosen bounds. Group settings are checked at
 * each Match, so an invalid group marker throws there rather than at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Zendedex.Text.Outline.SyntaxItemOperations;

namespace Zendedex.Text.Outline
{
    public class SyntaxItem<TValue> : ISimpleSyntaxItem<TValue>
    {
        public SyntaxItem()
        {
            MatchOperations = new List<SyntaxItemMatchOperation<TValue>>();
            // Defaults of 1 and 1 mean a required item that occurs exactly once unless a
            // constructor changes them.
            MinOccurance = 1;
            MaxOccurance = 1;
        }

        public SyntaxItem(string name, string attributeName, TValue value)
            :this()
        {
            Name = name;
            AttributeName = attributeName;
            // The given value becomes one EqualOperation, which is the item's only test.
            MatchOperations.Add(new EqualOperation<TValue>(value));
        }

        public SyntaxItem(string name, string attributeName, TValue value, GroupInformation groupInformation)
            :this()
        {
            Name = name;
            AttributeName = attributeName;
            MatchOperations.Add(new EqualOperation<TValue>(value));
            GroupInformation = groupInformation;
        }

        public SyntaxItem(string name, string attributeName, TValue value, bool isOptional)
            : this()
        {
            Name = name;
            AttributeName = attributeName;
            MatchOperations.Add(new EqualOperation<TValue>(value));
            // Optional only lowers MinOccurance to 0. MaxOccurance stays 1, so the item occurs
            // zero or one time.
            if (isOptional)
            {
                MinOccurance = 0;
            }
        }

        public SyntaxItem(string name, string attributeName, TValue value, int minOccurance, int? maxOccurance, GroupInformation groupInformation)
            : this()
        {
            Name = name;
            AttributeName = attributeName;
            MinOccurance = minOccurance;
            MaxOccurance = maxOccurance;
            GroupInformation = groupInformation;
            MatchOperations.Add(new EqualOperation<TValue>(value));
        }

        public SyntaxItem(string name, string attributeName, int minOccurance, int? maxOccurance, GroupInformation groupInformation, params SyntaxItemMatchOperation<TValue>[] operations)
            : this()
        {
            Name = name;
            AttributeName = attributeName;
            MinOccurance = minOccurance;
            MaxOccurance = maxOccurance;
            GroupInformation = groupInformation;
            // A null operations array leaves the list empty, and an item with no operations
            // matches every non-null value.
            if (operations != null)
            {
                this.MatchOperations.AddRange(operations);
            }
        }

        public SyntaxItem(string name, bool isContentHolderOptional)
            : this()
        {
            Name = name;
            // A placeholder with no upper bound: optional gives 0 or more occurrences, otherwise 1
            // or more.
            MinOccurance = isContentHolderOptional ? 0 : 1;
            MaxOccurance = null;
            IsContentPlaceHolder = true;
        }

        public SyntaxItem(string name, int contentHolderMinOccurance, int? contentHolderMaxOccurance)
            : this()
        {
            Name = name;
            MinOccurance = contentHolderMinOccurance;
            MaxOccurance = contentHolderMaxOccurance;
            IsContentPlaceHolder = true;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 一个组的定义方式类似于xml的Tag：必须有起始和结束。
        /// 例如：( 1 2 3 )、AND { 1 3 } OR { 2 0 }、{ // xml文档注释 }；
        /// 一个组中可以包含各种元素：操作符、普通单词、标识符、块。
        /// 一个组的本身可以成为一个单元：
        /// [GG:可以作为一个语法项目的子项目]、[GG:是语法项目的代码块]、
        /// [GG:可被语法项目的组包含]（可包含的元素是操作符、普通单词和标识符）、
        /// [GG:可被语法项目的语法-语句项目包含。]（可包含的元素是任何有效的词组件）；
        /// 语法树节点会有相应的属性来指示它是如何被选择的，例如是否需要下降到下层的处理中。
        /// </summary>
        public GroupInformation GroupInformation
        {
            get;
            set;
        }

        /// <summary>
        /// 这个的默认值是说这一级是否需要下层的处理
        /// </summary>
        public bool IsContentPlaceHolder
        {
            get;
            set;
        }

        public string AttributeName
        {
            get;
            set;
        }

        public List<SyntaxItemMatchOperation<TValue>> MatchOperations
        {
            get;
            private set;
        }

        public int MinOccurance
        {
            get;
            set;
        }

        /// <summary>
        /// MaxOccurance为null则表示没有最大限制。
        /// </summary>
        public int? MaxOccurance
        {
            get;
            set;
        }

        public virtual bool Match(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error)
        {
            // Group settings are validated before the null check, so a badly configured item
            // throws even for a null value.
            EnsureGroupSettings();

            // For a non-nullable value-type TValue this test is always false, so only reference or
            // nullable values can raise ArgumentNullException.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Operations run in list order. The first failure returns false with that operation's
            // error, and later operations are not run.
            foreach (var item in MatchOperations)
            {
                if (!item.Process(value, session, syntax, out error))
                {
                    return false;
                }
            }

            error = null;

            return true;
        }

        protected void EnsureGroupSettings()
        {
            if (GroupInformation != null)
            {
                // A group start must be required: MinOccurance 0 on a start marker throws.
                if (GroupInformation.IsGroupStart && this.MinOccurance == 0)
                {
                    throw new Exception("A SyntaxItem that starts or ends a group should have MinOccurance greater than 0.");
                }

                // A marker can open or close a group but not both, so both flags together throw.
                if (GroupInformation.IsGroupStart && GroupInformation.IsGroupEnd)
                {
                    throw new Exception("A SyntaxItem cannot starts and ends a group at the same time.");
                }
            }
        }
    }
}
