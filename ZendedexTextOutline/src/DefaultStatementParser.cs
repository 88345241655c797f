/*
 * A fallback statement parser that accepts any word and collects consecutive words into a
 * statement as children. Its per-statement state lives in a session object. The first word is
 * always taken, and a later word ends the statement as soon as the engine reports a parser that
 * can begin on it. When the parent branch is waiting for the start of content, each word is also
 * tried against a copy of the parent's session. If the parent would accept the word, the statement
 * finishes and keeps that word so GetNotProcessedValues can hand it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zendedex.Text.Outline
{
    public class DefaultStatementParser : IStatementParser
    {
        public SessionBase CreateSession()
        {
            return new DefaultStatementParserSession();
        }

        public string Name
        {
            get
            {
                return "DefaultStatementParser";
            }
        }

        /// <summary>
        /// Returns true for every word, so this parser can start on any input.
        /// </summary>
        public bool CanParse(Word word)
        {
            return true;
        }

        public HandleResult HandleWord(SessionBase session, CodeOutlineEngine engine, Word word, Zendedex.ContainerModel.IContainerItem<CodeOutlineEngine.ParserInfo> currentBranch, OutlineBuildingActionCollection actions)
        {
            DefaultStatementParserSession defaultSession = session as DefaultStatementParserSession;
            bool isKeyWordFormed = false;
            var parentBranch = currentBranch.Parent;
            int wordHashCode = word.GetHashCode();

            // A word with the same hash code as the previous call is appended again, skipping both
            // the parent test and the statement-ending check.
            if (defaultSession.LastTimeWordHashCode == wordHashCode)
            {
                actions.Add(OutlineBuildingActionName.AppendChild, word);

                return HandleResult.NeedNextValue;
            }

            defaultSession.LastTimeWordHashCode = wordHashCode;

            // Whether to try the parent is decided once per session, from the parent branch's last
            // result when the first distinct word arrives.
            if (!defaultSession.ShouldTryMatchWithParent_Tested)
            {
                if (parentBranch != null && parentBranch.Value != null)
                {
                    if (parentBranch.Value.LastHandleResult == HandleResult.ValueIsBeginOfConent
                        || parentBranch.Value.LastHandleResult == HandleResult.ValueIsBeginOfConentOrNextValue)
                    {
                        defaultSession.ShouldTryMatchWithParent = true;
                    }
                }

                defaultSession.ShouldTryMatchWithParent_Tested = true;
            }

            if (defaultSession.ShouldTryMatchWithParent)
            {
                // The trial runs on a cloned parent session with a throwaway action list, so a
                // failed probe leaves the parent's real state and this call's actions untouched.
                // Only on success is the real parent session advanced past its optional contents.
                var parentSession = parentBranch.Value.Session.Clone();
                parentBranch.Value.Parser.SkipOptionalContents(parentSession);
                HandleResult backwardMatchResult = parentBranch.Value.Parser.HandleWord(parentSession, engine, word, parentBranch,
                    new OutlineBuildingActionCollection());
                if (backwardMatchResult != HandleResult.Failed)
                {
                    parentBranch.Value.Parser.SkipOptionalContents(parentBranch.Value.Session);
                    isKeyWordFormed = true;
                }
            }

            if (!isKeyWordFormed)
            {
                // The first word joins the statement even when another parser could start on it.
                if (defaultSession.IsFirstTimeMatch) //第一次匹配
                {
                    defaultSession.IsFirstTimeMatch = false;
                    actions.Add(OutlineBuildingActionName.AppendChild, word);

                    return HandleResult.NeedNextValue;
                }
                else
                {
                    if (engine.FindParsersCountForWord(word) > 0) //如果下一个字符可以被某个语义开头的语法处理，那么请将下一个字符当为当前语法结束
                    {
                        return HandleResult.ValueIsBeginOfConentOrNextValue;
                    }
                    else
                    {
                        actions.Add(OutlineBuildingActionName.AppendChild, word);

                        return HandleResult.NeedNextValue;
                    }
                }
            }
            else
            {
                // The word is not appended here. It is kept for GetNotProcessedValues, and
                // CanSelect becomes true.
                defaultSession.CanSelect = true;
                defaultSession.wordFromLastBackMatch.Add(word);

                return HandleResult.FinishedWithoutLastestValues;
            }
        }

        public void SkipOptionalContents(SessionBase session)
        {
        }

        public bool CanSelect(SessionBase session)
        {
            DefaultStatementParserSession defaultSession = session as DefaultStatementParserSession;

            return defaultSession.CanSelect;
        }

        /// <summary>
        /// Copies the kept words into values starting at startIndex.
        /// </summary>
        public int GetNotProcessedValues(SessionBase session, Word[] values, int startIndex)
        {
            DefaultStatementParserSession defaultSession = (DefaultStatementParserSession)session;

            // values must have room for Count words from startIndex or CopyTo throws. With no
            // parent match nothing is copied and 0 is returned.
            defaultSession.wordFromLastBackMatch.CopyTo(0, values, startIndex, defaultSession.wordFromLastBackMatch.Count);

            return defaultSession.wordFromLastBackMatch.Count;
        }

        public class DefaultStatementParserSession : SessionBase
        {
            internal bool IsFirstTimeMatch = true;
            internal bool ShouldTryMatchWithParent;
            internal bool ShouldTryMatchWithParent_Tested;
            internal int LastTimeWordHashCode = -1;
            internal bool CanSelect;
            internal List<Word> wordFromLastBackMatch;

            public DefaultStatementParserSession()
            {
                wordFromLastBackMatch = new List<Word>();
            }

            public override SessionBase Clone()
            {
                // The clone copies the flags and the last hash code but starts with an empty
                // kept-word list.
                DefaultStatementParserSession newInstance = new DefaultStatementParserSession();

                newInstance.ShouldTryMatchWithParent = this.ShouldTryMatchWithParent;
                newInstance.ShouldTryMatchWithParent_Tested = this.ShouldTryMatchWithParent_Tested;
                newInstance.IsFirstTimeMatch = this.IsFirstTimeMatch;
                newInstance.LastTimeWordHashCode = this.LastTimeWordHashCode;
                newInstance.CanSelect = this.CanSelect;

                return newInstance;
            }
        }
    }
}
