/*
 * Matches a stream of values, one at a time, against an ordered list of syntax items, each with a
 * minimum and an optional maximum occurrence count. A SyntaxValueProcessSession from CreateSession
 * holds the position, the occurrence count, flags for a pending advance or group skip, and the
 * values seen and left unprocessed. ProcessValue moves that session forward and returns a
 * HandleResult for each value. Simple items test a single value, while complex items, including a
 * nested Syntax through its explicit interface members, get a child session stored on the parent's
 * session. A value an item does not consume is fed back into ProcessValue, or kept for
 * GetNotProcessedValues when nothing follows; once a run ends, the session is obsoleted and later
 * checked calls throw.
 */
using System;
using System.Collections.Generic;

namespace Zendedex.Text.Outline
{
    public class Syntax<TValue> : IComplexSyntaxItem<TValue>
    {
        /// <summary>
        /// State of one run through a Syntax. CurrentItemIndex starts at 0 because it is left at
        /// its default, and the pending flags are acted on at the top of the next ProcessValue call
        /// rather than at once.
        /// </summary>
        public class SyntaxValueProcessSession : SessionBase
        {
            protected internal SyntaxValueProcessSession()
                : base()
            {
                HistoryValues = new List<TValue>();
                ProcessHistory = new List<Syntax<TValue>.ProcessHistory>();
            }

            public int CurrentItemIndex
            { get; set; }

            public int CurrentItemOccuranceTime
            { get; set; }

            public List<TValue> HistoryValues
            { get; private set; }

            public List<ProcessHistory> ProcessHistory
            { get; private set; }

            public bool ToIncreaseItemIndex
            { get; set; }

            public bool ToSkipCurrentGroup
            { get; set; }

            public bool InnerFinished
            { get; set; }

            public bool EnableProcessHistory
            { get; set; }

            public int NotProcessedValuesStartIndex
            { get; set; }

            public override void SetObsoleted()
            {
                base.SetObsoleted();
                ToIncreaseItemIndex = false;
            }

            /// <summary>
            /// Copies both lists into the clone's own lists, but CurrentComplexItemSession is the
            /// same object in both, so feeding values to a nested item through one copy also moves
            /// the other's child session. The obsolete state is reapplied through SetObsoleted,
            /// which also clears the ToIncreaseItemIndex value copied just before.
            /// </summary>
            public override SessionBase Clone()
            {
                SyntaxValueProcessSession cloned = new SyntaxValueProcessSession();
                cloned.CurrentItemIndex = this.CurrentItemIndex;
                cloned.CurrentItemOccuranceTime = this.CurrentItemOccuranceTime;
                cloned.InnerFinished = this.InnerFinished;
                cloned.ToIncreaseItemIndex = this.ToIncreaseItemIndex;
                cloned.ToSkipCurrentGroup = this.ToSkipCurrentGroup;
                cloned.HistoryValues.AddRange(this.HistoryValues);
                cloned.CurrentComplexItemSession = this.CurrentComplexItemSession;
                cloned.EnableProcessHistory = this.EnableProcessHistory;
                cloned.Error = this.Error;
                cloned.NotProcessedValuesStartIndex = this.NotProcessedValuesStartIndex;
                cloned.ProcessHistory.AddRange(this.ProcessHistory);
                if (this.Obsoleted)
                {
                    cloned.SetObsoleted();
                }
                return cloned;
            }

            public SessionBase CurrentComplexItemSession
            { get; set; }
        }

        /// <summary>
        /// One entry per ProcessValue call, replays included, recorded when EnableProcessHistory is
        /// set. It holds the input value, the result, and the item index and occurrence count as
        /// they stood after the call.
        /// </summary>
        public class ProcessHistory
        {
            protected ProcessHistory()
            {
            }

            public ProcessHistory(TValue value,
                HandleResult result,
                int syntaxItemIndex,
                int syntaxItemOccurance)
                : this()
            {
                Value = value;
                Result = result;
                SyntaxItemIndex = syntaxItemIndex;
                SyntaxItemOccurance = syntaxItemOccurance;
            }

            public TValue Value
            { get; set; }

            public HandleResult Result
            { get; set; }

            public int SyntaxItemIndex
            { get; set; }

            public int SyntaxItemOccurance
            { get; set; }

            public override string ToString()
            {
                return string.Format("{0}: v[{1}] si[{2}] occ[{3}]", Result, Value, SyntaxItemIndex, SyntaxItemOccurance);
            }
        }

        private string _name;

        public Syntax()
        {
            Items = new List<ISyntaxItem<TValue>>();
        }

        public Syntax(params ISyntaxItem<TValue>[] items)
        {
            Items = new List<ISyntaxItem<TValue>>(items);
        }

        public IList<ISyntaxItem<TValue>> Items
        { get; private set; }

        /// <summary>
        /// Checks only that no value failed and that no value is left once the run has ended. A
        /// sequence that ends before the required items are reached still returns true.
        /// </summary>
        public bool MatchValues(params TValue[] values)
        {
            var session = CreateSession();
            foreach (TValue value in values)
            {
                // Checked before each value because ProcessValue throws on an obsoleted session.
                if (session.Obsoleted)
                    return false;
                HandleResult code = ProcessValue(session, value);
                if (code == HandleResult.Failed)
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Each public method taking a session, except GetCurrentSyntaxItem, goes through here. A
        /// null session, a session of another type, or a session whose run has ended all raise
        /// ArgumentException.
        /// </summary>
        private static SyntaxValueProcessSession CheckAndConvertSession(SessionBase session)
        {
            Syntax<TValue>.SyntaxValueProcessSession syntaxSession = session as Syntax<TValue>.SyntaxValueProcessSession;
            if (syntaxSession == null)
            {
                throw new ArgumentException("Session object is null or the type is not supported.");
            }

            if (session.Obsoleted)
            {
                throw new ArgumentException("The session has been obsoleted.", "session");
            }

            return syntaxSession;
        }

        /// <summary>
        /// Works in three stages. It first applies the advance or group skip left pending by the
        /// previous call. It then tests the value against the current item and updates the
        /// occurrence count. Finally, on the last item it turns the result into a finish, and it
        /// obsoletes the session on Failed, Finished or FinishedWithoutLastestValues. Example with
        /// items A and B, each min 1 and max 1: a matches A, sets the advance and returns
        /// NeedNextValue; b moves to B, matches, and on the last item NeedNextValue becomes
        /// Finished.
        /// </summary>
        public HandleResult ProcessValue(SessionBase session, TValue value)
        {
            Syntax<TValue>.SyntaxValueProcessSession syntaxSession = CheckAndConvertSession(session);

            HandleResult handleResult = HandleResult.None;

            // Appended first, so a replayed value is the tail entry removed before the replay adds
            // it back.
            syntaxSession.HistoryValues.Add(value);

            // -1 with an advance pending, as SkipOptionalContents leaves it before a required
            // first item, reaches 0 through the advance below.
            if (syntaxSession.CurrentItemIndex < 0 && !syntaxSession.ToIncreaseItemIndex)
            {
                // Start
                syntaxSession.CurrentItemIndex = 0;
            }

            if (syntaxSession.ToSkipCurrentGroup)
            {
                // Jumps past the matching end item of an optional group whose first item rejected
                // this value; the value arrives here as a replay.
                int endIndex = FindGroupEndIndex(syntaxSession.CurrentItemIndex);
                if (endIndex == -1)
                {// Should not run to here
                    throw new Exception(string.Format("Syntax error found, a group starts from index {0} cannot find a end SyntaxItem match.", syntaxSession.CurrentItemIndex));
                }
                syntaxSession.CurrentItemIndex = endIndex + 1;
                syntaxSession.CurrentItemOccuranceTime = 0;
                syntaxSession.ToIncreaseItemIndex = false;
                syntaxSession.ToSkipCurrentGroup = false;
            }
            else if (syntaxSession.ToIncreaseItemIndex)
            {
                syntaxSession.ToIncreaseItemIndex = false;
                syntaxSession.CurrentItemOccuranceTime = 0;
                syntaxSession.CurrentItemIndex++;
            }

            List<TValue> notProcessedValues = new List<TValue>();
            bool keepLastestValue = true;
            // Running past the last item, for example after SkipOptionalContents passed every
            // remaining item, or past a last placeholder at its maximum, leaves the value
            // unconsumed. It is stored as unprocessed, the index becomes -1 and the run ends.
            if (syntaxSession.CurrentItemIndex >= Items.Count
                || syntaxSession.InnerFinished)
            {
                handleResult = HandleResult.FinishedWithoutLastestValues;
                notProcessedValues.Add(value);
                keepLastestValue = false;
                syntaxSession.CurrentItemIndex = -1;
                syntaxSession.SetObsoleted();
            }
            else
            {
                // Reset for each value; it is set again further on, here or in a replay.
                syntaxSession.NotProcessedValuesStartIndex = -1;
                ISyntaxItem<TValue> current = Items[syntaxSession.CurrentItemIndex];
                ISimpleSyntaxItem<TValue> simpleItem = current as ISimpleSyntaxItem<TValue>;
                IComplexSyntaxItem<TValue> complexItem = current as IComplexSyntaxItem<TValue>;

                if (simpleItem != null)
                {
                    SessionError error = null;
                    if (simpleItem.Match(value, syntaxSession, this, out error))
                    {
                        ++syntaxSession.CurrentItemOccuranceTime;
                        // With no maximum this comparison is false, so the item keeps taking
                        // matching values until one is rejected.
                        if (syntaxSession.CurrentItemOccuranceTime == simpleItem.MaxOccurance)
                        {
                            syntaxSession.ToIncreaseItemIndex = true;
                        }

                        // For placeholder, need to check next value too. 
                        if (simpleItem.IsContentPlaceHolder)
                        {
                            // The matched value starts free content, so it is reported and stored
                            // as unprocessed rather than consumed.
                            handleResult = HandleResult.ValueIsBeginOfConent;

                            // Occurrence was already incremented, so minus one tests whether the
                            // minimum was met before this value. While still under the minimum,
                            // the value can only be content. A placeholder that is the last item
                            // has no next item, so the value can only be content then too.
                            if (syntaxSession.CurrentItemOccuranceTime - 1 >= simpleItem.MinOccurance
                                && syntaxSession.CurrentItemIndex + 1 < Items.Count)
                            {
                                // Example with a placeholder of minimum 1 followed by item X. The
                                // first value gives occurrence 1, and 0 is below 1, so X is not
                                // tried. The second value gives occurrence 2, and 1 meets the
                                // minimum, so if X also matches, the result says the value may
                                // belong to X instead.
                                bool nextCanMatch = false;
                                if (Items[syntaxSession.CurrentItemIndex + 1] is ISimpleSyntaxItem<TValue>)
                                {
                                    nextCanMatch = ((ISimpleSyntaxItem<TValue>)Items[syntaxSession.CurrentItemIndex + 1]).Match(value, syntaxSession, this, out error);
                                }
                                else
                                {
                                    nextCanMatch = ((IComplexSyntaxItem<TValue>)Items[syntaxSession.CurrentItemIndex + 1]).MatchFirstItem(value, syntaxSession, this, out error);
                                }
                                
                                if (nextCanMatch)
                                {
                                    handleResult = HandleResult.ValueIsBeginOfConentOrNextValue;
                                }
                            }

                            notProcessedValues.Add(value);
                            keepLastestValue = false;
                        }
                        else
                        {
                            handleResult = HandleResult.NeedNextValue;
                        }
                    }
                    else if (current.GroupInformation != null
                        && current.GroupInformation.IsGroupStart
                        && current.GroupInformation.IsOptional
                        && syntaxSession.CurrentItemOccuranceTime == 0)
                    {
                        // The first item of an optional group rejected the value before taking
                        // any. The group is skipped and the value is replayed against the item
                        // after the group's end.
                        syntaxSession.ToSkipCurrentGroup = true;
                        notProcessedValues.Add(value);
                        keepLastestValue = true;
                    }
                    else
                    {
                        // The item already has enough occurrences and may take more, so the
                        // rejection only ends the item: the advance is set and the value is
                        // replayed against the next item. The nullable comparison is false when
                        // MaxOccurance is null, hence the separate HasValue test; for example, min
                        // 0 with no max passes at occurrence 0.
                        if (syntaxSession.CurrentItemOccuranceTime >= simpleItem.MinOccurance
                            && (syntaxSession.CurrentItemOccuranceTime < simpleItem.MaxOccurance || !simpleItem.MaxOccurance.HasValue))
                        {
                            syntaxSession.ToIncreaseItemIndex = true;
                            notProcessedValues.Add(value);
                            keepLastestValue = true;
                            goto HandleEndToLoop;
                        }

                        // The item still needed this value, so the error from Match is kept and
                        // the session is ended below.
                        syntaxSession.Error = error;
                        handleResult = HandleResult.Failed;
                    }
                }
                else if (complexItem != null)
                {
                    // The child session is made on the item's first value and reused until it is
                    // obsoleted, which carries one occurrence of the item across several values.
                    IRestful restfulItem = complexItem as IRestful;
                    SessionBase complexItemSession = syntaxSession.CurrentComplexItemSession;
                    if (complexItemSession == null)
                    {
                        complexItemSession = restfulItem.CreateSession();
                        syntaxSession.CurrentComplexItemSession = complexItemSession;
                    }

                    handleResult = complexItem.Match(complexItemSession, value, syntaxSession, this);
                    switch (handleResult)
                    {
                        case HandleResult.Failed:
                            // Once the minimum is met, a failure ends the item instead of the run,
                            // and the values the item hands back are replayed. On the last item
                            // the run finishes without them instead. Below the minimum, the whole
                            // run ends.
                            if (syntaxSession.CurrentItemOccuranceTime >= complexItem.MinOccurance)
                            {
                                syntaxSession.ToIncreaseItemIndex = true;
                                notProcessedValues.AddRange(complexItem.GetNotProcessedValues(complexItemSession));
                                keepLastestValue = true;
                                if (syntaxSession.CurrentItemIndex == Items.Count - 1)
                                {
                                    handleResult = HandleResult.FinishedWithoutLastestValues;
                                    keepLastestValue = false;
                                }
                                else
                                {
                                    handleResult = HandleResult.NeedNextValue;
                                }
                            }
                            else
                            {
                                syntaxSession.SetObsoleted();
                            }
                            break;

                        case HandleResult.Finished:
                            // One complete occurrence; matching goes on with NeedNextValue, and
                            // with max 2 the second Finished sets the advance.
                            syntaxSession.CurrentItemOccuranceTime++;

                            handleResult = HandleResult.NeedNextValue;

                            // A complex item with no maximum never reaches it.
                            if (syntaxSession.CurrentItemOccuranceTime == complexItem.MaxOccurance)
                            {
                                syntaxSession.ToIncreaseItemIndex = true;
                            }
                            break;

                        case HandleResult.FinishedWithoutLastestValues:
                            syntaxSession.CurrentItemOccuranceTime++;
                            // The item's leftover values are replayed. At the maximum they go to
                            // the next item; below it they go to this item again. On the last item
                            // at its maximum they are stored instead.
                            notProcessedValues.AddRange(complexItem.GetNotProcessedValues(complexItemSession));
                            keepLastestValue = true;

                            handleResult = HandleResult.NeedNextValue;

                            if (syntaxSession.CurrentItemOccuranceTime == complexItem.MaxOccurance)
                            {
                                if (syntaxSession.CurrentItemIndex == Items.Count - 1)
                                {
                                    handleResult = HandleResult.FinishedWithoutLastestValues;
                                    keepLastestValue = false;
                                }
                                else
                                {
                                    syntaxSession.ToIncreaseItemIndex = true;
                                }
                            }
                            break;

                        case HandleResult.NeedNextValue:
                            break;

                        case HandleResult.ValueIsBeginOfConent:
                            break;

                        case HandleResult.ValueIsBeginOfConentOrNextValue:
                            break;
                    }

                    // Dropping the ended child session makes this item's next value start a new
                    // occurrence.
                    if (complexItemSession.Obsoleted)
                    {// An inner syntax item's run ended.
                        syntaxSession.Error = complexItemSession.Error;
                        syntaxSession.CurrentComplexItemSession = null;
                    }
                }

            HandleEndToLoop:
                #region Check state about the input value
                if (syntaxSession.CurrentItemIndex == Items.Count - 1)
                {// On the last item
                    keepLastestValue = false;
                    if (syntaxSession.CurrentItemOccuranceTime == current.MaxOccurance)
                    {
                        switch (handleResult)
                        {
                            case HandleResult.NeedNextValue:
                                handleResult = HandleResult.Finished;
                                break;

                            case HandleResult.ValueIsBeginOfConent:
                                syntaxSession.InnerFinished = true;
                                break;
                        }
                    }
                    else if (syntaxSession.CurrentItemOccuranceTime >= current.MinOccurance
                        && (current.MaxOccurance.HasValue && syntaxSession.CurrentItemOccuranceTime < current.MaxOccurance.Value))
                    {
                        // Between the minimum and a set maximum, a failure on the last item counts
                        // as a finish that does not consume the value.
                        if (handleResult == HandleResult.Failed)
                        {
                            handleResult = HandleResult.FinishedWithoutLastestValues;
                            keepLastestValue = false;
                        }
                    }
                }
                #endregion //Check state about the input value

                switch (handleResult)
                {
                    case HandleResult.Failed:
                        syntaxSession.SetObsoleted();
                        break;

                    case HandleResult.Finished:
                        syntaxSession.SetObsoleted();
                        break;

                    case HandleResult.FinishedWithoutLastestValues:
                        syntaxSession.SetObsoleted();
                        break;
                }
            }

            if (syntaxSession.EnableProcessHistory)
            {
                ProcessHistory processHistory = new ProcessHistory(value, handleResult, syntaxSession.CurrentItemIndex, syntaxSession.CurrentItemOccuranceTime);
                syntaxSession.ProcessHistory.Add(processHistory);
            }

            if (keepLastestValue
                && notProcessedValues.Count > 0)
            {
                // Each replayed call appends its value again, so the same number of tail entries
                // is removed first.
                syntaxSession.HistoryValues.RemoveRange(syntaxSession.HistoryValues.Count - notProcessedValues.Count, notProcessedValues.Count);

                int processedIndex = -1;
                bool valueProcessed = false;
                // Stops at the first result that ends the run, because ProcessValue on the
                // obsoleted session would throw, and the method then returns that replay's result.
                // Example: replaying v1, v2 and v3 where v2 returns Finished leaves processedIndex
                // at 2, just past the stopping value.
                for (processedIndex = 0; processedIndex < notProcessedValues.Count; processedIndex++)
                {
                    TValue notProcessedValue = notProcessedValues[processedIndex];
                    handleResult = ProcessValue(session, notProcessedValue);

                    switch (handleResult)
                    {
                        case HandleResult.Failed:
                            valueProcessed = true;
                            ++processedIndex;
                            break;

                        case HandleResult.Finished:
                            valueProcessed = true;
                            ++processedIndex;
                            break;

                        case HandleResult.FinishedWithoutLastestValues:
                            valueProcessed = true;
                            ++processedIndex;
                            break;
                    }

                    if (valueProcessed)
                    {
                        break;
                    }
                }

                // Only what is left after the stopping value is kept as unprocessed.
                if (processedIndex < notProcessedValues.Count)
                {
                    syntaxSession.NotProcessedValuesStartIndex = syntaxSession.HistoryValues.Count;

                    for (int i = processedIndex; i < notProcessedValues.Count; i++)
                    {
                        syntaxSession.HistoryValues.Add(notProcessedValues[i]);
                    }
                }
            }
            else
            {
                // Covers the cases with nothing to replay and the last item: the values are kept
                // from this start index for GetNotProcessedValues, possibly none.
                syntaxSession.NotProcessedValuesStartIndex = syntaxSession.HistoryValues.Count;
                syntaxSession.HistoryValues.AddRange(notProcessedValues);
            }

            return handleResult;
        }

        /// <summary>
        /// Moves the position past placeholder items whose minimum is 0, starting at the current
        /// one, so the next value meets the first item that is not optional. It stops one short and
        /// sets the pending advance, which ProcessValue applies on the next value. Example: with
        /// optional placeholder P then Q, the loop stops at Q, steps back to 0, and the advance
        /// lands on Q. If every remaining item is optional, the index ends at Items.Count and the
        /// next value returns FinishedWithoutLastestValues.
        /// </summary>
        public void SkipOptionalContents(SessionBase session)
        {
            Syntax<TValue>.SyntaxValueProcessSession syntaxSession = CheckAndConvertSession(session);

            int currentItemIndex = syntaxSession.CurrentItemIndex;
            for (; currentItemIndex < Items.Count; currentItemIndex++)
            {
                if (!Items[currentItemIndex].IsContentPlaceHolder || Items[currentItemIndex].MinOccurance > 0)
                {// Not optional
                    currentItemIndex--;
                    break;
                }
            }
            
            syntaxSession.CurrentItemIndex = currentItemIndex;
            syntaxSession.ToIncreaseItemIndex = true;
            syntaxSession.ToSkipCurrentGroup = false;
        }

        /// <summary>
        /// Copies the history from NotProcessedValuesStartIndex to its end: the values the last
        /// call left unconsumed, such as a placeholder's first content value. It goes through
        /// CheckAndConvertSession, so it throws once the run has ended.
        /// </summary>
        public TValue[] GetNotProcessedValues(SessionBase session)
        {
            Syntax<TValue>.SyntaxValueProcessSession syntaxSession = CheckAndConvertSession(session);
            TValue[] values = new TValue[syntaxSession.HistoryValues.Count - syntaxSession.NotProcessedValuesStartIndex];
            syntaxSession.HistoryValues.CopyTo(syntaxSession.NotProcessedValuesStartIndex, values, 0, values.Length);
            return values;
        }

        /// <summary>
        /// Copies the same slice into the caller's array at startIndex, which needs that much room,
        /// and returns the number copied.
        /// </summary>
        public int GetNotProcessedValues(SessionBase session, TValue[] values, int startIndex)
        {
            Syntax<TValue>.SyntaxValueProcessSession syntaxSession = CheckAndConvertSession(session);
            int count = syntaxSession.HistoryValues.Count - syntaxSession.NotProcessedValuesStartIndex;

            syntaxSession.HistoryValues.CopyTo(syntaxSession.NotProcessedValuesStartIndex, values, startIndex, count);

            return count;
        }

        /// <summary>
        /// Scans forward for the end item that closes the group starting at groupStartIndex. A
        /// nested group start makes it recurse and continue after that group's end; for example,
        /// start at 0, start at 1, end at 2 and end at 3 gives 3. It returns -1 when no end is
        /// found.
        /// </summary>
        private int FindGroupEndIndex(int groupStartIndex)
        {
            int groupEnd = -1;
            for (int i = groupStartIndex + 1; i < this.Items.Count; i++)
            {
                GroupInformation groupInformation = Items[i].GroupInformation;
                if (groupInformation != null)
                {
                    if (groupInformation.IsGroupStart)
                    {
                        i = FindGroupEndIndex(i);
                    }
                    else if (groupInformation.IsGroupEnd)
                    {
                        groupEnd = i;
                        break;
                    }
                }
            }
            return groupEnd;
        }

        public SessionBase CreateSession()
        {
            return CreateSession(false);
        }

        public SessionBase CreateSession(bool enableProcessHistory)
        {
            SyntaxValueProcessSession session = new SyntaxValueProcessSession();
            session.EnableProcessHistory = enableProcessHistory;
            return session;
        }

        /// <summary>
        /// Unlike the other methods, it does not reject an ended session, so it can be read after a
        /// run; an index of -1, as set when a run passes its last item, gives null.
        /// </summary>
        public ISyntaxItem<TValue> GetCurrentSyntaxItem(SessionBase session)
        {
            Syntax<TValue>.SyntaxValueProcessSession syntaxSession = session as Syntax<TValue>.SyntaxValueProcessSession;
            if (syntaxSession == null)
            {
                throw new ArgumentException("Session object is null or the type is not supported.");
            }

            if (syntaxSession.CurrentItemIndex == -1)
            {
                return null;
            }

            return this.Items[syntaxSession.CurrentItemIndex];
        }

        /// <summary>
        /// Lets a Syntax be an item of another Syntax: the parent passes its stored child session
        /// here, and the value runs through this syntax's own items.
        /// </summary>
        HandleResult IComplexSyntaxItem<TValue>.Match(SessionBase session, TValue value
            , Syntax<TValue>.SyntaxValueProcessSession syntaxSession, Syntax<TValue> syntax)
        {
            return ProcessValue(session, value);
        }

        /// <summary>
        /// Checks a value against this syntax's first item without consuming it, passing the
        /// parent's session and syntax through; an empty syntax accepts any value.
        /// </summary>
        bool IComplexSyntaxItem<TValue>.MatchFirstItem(TValue value
            , Syntax<TValue>.SyntaxValueProcessSession syntaxSession, Syntax<TValue> syntax, out SessionError error)
        {
            error = null;
            if (this.Items.Count > 0)
            {
                ISimpleSyntaxItem<TValue> simpleItem = this.Items[0] as ISimpleSyntaxItem<TValue>;
                IComplexSyntaxItem<TValue> complexItem = this.Items[0] as IComplexSyntaxItem<TValue>;
                if (simpleItem != null)
                {
                    return simpleItem.Match(value, syntaxSession, syntax, out error);
                }
                else
                {
                    return complexItem.MatchFirstItem(value, syntaxSession, syntax, out error);
                }
            }

            return true;
        }

        /// <summary>
        /// Settable only through the interface; these describe this syntax as an item of an
        /// enclosing syntax, not its own items.
        /// </summary>
        GroupInformation ISyntaxItem<TValue>.GroupInformation
        { get; set; }

        bool ISyntaxItem<TValue>.IsContentPlaceHolder
        { get; set; }

        int ISyntaxItem<TValue>.MinOccurance
        { get; set; }

        int? ISyntaxItem<TValue>.MaxOccurance
        { get; set; }

        string INamedObject.Name
        { get { return _name; } }

        string ISyntaxItem<TValue>.AttributeName
        { get; set; }

        SessionBase IRestful.CreateSession()
        {
            return CreateSession();
        }
    }
}
