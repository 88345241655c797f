/*
 * Narrows a set of candidate syntaxes down to one by feeding the same values to each. Each
 * candidate has its own session, kept in a dictionary keyed by the syntax's hash code. Filter
 * drops candidates that fail and stops at the first one that reaches content or finishes.
 * NeedsValue tells the caller when to stop, after which FilteredSyntax and FilteredSyntaxSession
 * give the winner and its session. Reset restores every candidate with a fresh session.
 */
using System;
using System.Collections.Generic;

namespace Zendedex.Text.Outline
{
    public class SyntaxFilter<T> : IEnumerable<Syntax<T>>
    {
        private Dictionary<int, SessionBase> sessions;
        private List<Syntax<T>> candidates;
        private List<T> inputValues;

        /// <summary>
        /// The result that picked the winner; GetNotProcessedValues reads it to decide whether to
        /// hand back the last input value.
        /// </summary>
        private HandleResult foundSyntaxLastProcessResult;

        public SyntaxFilter(IEnumerable<Syntax<T>> items)
        {
            this.sessions = new Dictionary<int, SessionBase>();
            this.candidates = new List<Syntax<T>>();
            this.Syntaxes = new List<Syntax<T>>();
            this.inputValues = new List<T>();

            this.Syntaxes.AddRange(items);
            Reset();
        }

        protected List<Syntax<T>> Syntaxes
        { get; private set; }

        public int InputValuesCount
        { get { return inputValues.Count; } }

        public Syntax<T> FilteredSyntax
        {
            get
            {
                if (candidates.Count == 1)
                {
                    return candidates[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Turns false both when one candidate remains and when none remain; a fresh filter with
        /// one candidate still needs a value to test it.
        /// </summary>
        public bool NeedsValue
        {
            get { return candidates.Count > 1 || candidates.Count == 1 && inputValues.Count == 0; }
        }

        public SessionBase FilteredSyntaxSession
        {
            get
            {
                Syntax<T> syntax = FilteredSyntax;
                if (syntax != null)
                {
                    return GetSession(syntax);
                }
                return null;
            }
        }

        public bool StopAtContentBegin
        { get; set; }

        /// <summary>
        /// The constructor calls this too. A repeated hash code, as from listing one syntax twice,
        /// makes the dictionary's Add throw.
        /// </summary>
        public void Reset()
        {
            candidates.Clear();
            sessions.Clear();
            inputValues.Clear();
            foundSyntaxLastProcessResult = HandleResult.None;

            this.candidates.AddRange(Syntaxes);
            
            foreach (Syntax<T> syntax in candidates)
            {
                SessionBase session = syntax.CreateSession();
                sessions.Add(syntax.GetHashCode(), session);
            }
        }

        /// <summary>
        /// Feeds the value to each remaining candidate in order. The first one to return a content
        /// or finish result wins, and the rest are dropped, including those not yet given this
        /// value. Example: with two candidates where the first fails on the first value, one
        /// candidate remains and NeedsValue turns false, so it becomes FilteredSyntax even though
        /// it only asked for more. Calling this once NeedsValue is false throws
        /// InvalidOperationException.
        /// </summary>
        public bool Filter(T value)
        {
            if (this.NeedsValue)
            {
                Syntax<T> foundSyntax = null;

                inputValues.Add(value);

                for (int i = 0; i < candidates.Count; i++)
                {
                    Syntax<T> syntax = candidates[i];
                    SessionBase session = GetSession(syntax);

                    HandleResult handleResult = syntax.ProcessValue(session, value);

                    syntax.GetCurrentSyntaxItem(session);

                    switch (handleResult)
                    {
                        case HandleResult.ValueIsBeginOfConent:
                            foundSyntax = syntax;
                            break;

                        case HandleResult.ValueIsBeginOfConentOrNextValue:
                            foundSyntax = syntax;
                            break;

                        case HandleResult.Failed:
                            // Stepping i back keeps the next candidate from being skipped after
                            // the removal.
                            candidates.RemoveAt(i);
                            i--;
                            break;

                        case HandleResult.Finished:
                            foundSyntax = syntax;
                            break;

                        case HandleResult.FinishedWithoutLastestValues:
                            foundSyntax = syntax;
                            break;

                        case HandleResult.NeedNextValue:
                            break;
                    }

                    if (foundSyntax != null)
                    {
                        candidates.Clear();
                        candidates.Add(foundSyntax);
                        foundSyntaxLastProcessResult = handleResult;
                        break;
                    }
                }

                return NeedsValue;
            }

            throw new InvalidOperationException("No value needed.");
        }

        /// <summary>
        /// While filtering is still under way, nothing is returned. If every candidate failed, all
        /// input values are handed back. If the winner finished without its latest value, that last
        /// input value is returned alone.
        /// </summary>
        public T[] GetNotProcessedValues()
        {
            if (NeedsValue)
            {
                return new T[0];
            }
            else if (FilteredSyntax == null)
            {
                return inputValues.ToArray();
            }

            if (foundSyntaxLastProcessResult == HandleResult.FinishedWithoutLastestValues)
            {
                if (inputValues.Count > 0)
                {
                    return new T[] { inputValues[inputValues.Count - 1] };
                }
            }

            return new T[0];
        }

        private SessionBase GetSession(Syntax<T> syntax)
        {
            SessionBase session = null;
            sessions.TryGetValue(syntax.GetHashCode(), out session);
            return session;
        }

        IEnumerator<Syntax<T>> IEnumerable<Syntax<T>>.GetEnumerator()
        {
            return Syntaxes.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Syntax<T>>)this).GetEnumerator();
        }
    }
}
