/*
 * Splits a stream of characters, fed one at a time to Buffer, into Word objects queued for Get,
 * Peek and GetAll. Separator symbols end the pending word and are dropped. Special single
 * characters end it and become one-character words. At the start of a word, literal syntaxes are
 * tried through a SyntaxFilter. Once one is chosen, each following character goes to that syntax
 * until it finishes, and the text becomes a word marked IsLiteral. A TextPositionTracker follows
 * each character so words carry start and end positions; it is untracked and tracked again
 * whenever a character is pushed back or fed again. State spans the whole stream, and Reset starts
 * a new one.
 */
using System;
using System.Collections.Generic;
using Zendedex.ContainerModel;
using System.Text;

namespace Zendedex.Text.Outline {
	public class WordBuffer : IWordBuffer {

		public WordBuffer() {
			buffer = new StringBuilder();
			SpecialSingleCharacterWords = new List<char>();
			SeparatorSymbols = new List<char>();
			bufferedWords = new Queue<Word>();
			LiteralSyntax = new SyntaxCollection<char>();
			positionTracker = new TextPositionTracker();
		}

		/// <summary>
		/// Separator and special-word characters come from the arguments, and each given syntax is
		/// added to LiteralSyntax. NewLineIndicator ('\n') and SpecialCharacters ('\r', '\n') are
		/// filled only by this constructor.
		/// </summary>
		public WordBuffer(char[] specialSingleCharacterWords, char[] separatorSymbols, params Syntax<char>[] literalSyntax)
			: this() {
			SpecialSingleCharacterWords = new List<char>(specialSingleCharacterWords);
			SeparatorSymbols = new List<char>(separatorSymbols);
			NewLineIndicator = new List<char>();
			SpecialCharacters = new List<char>();
			NewLineIndicator.Add('\n');
			SpecialCharacters.Add('\r');
			SpecialCharacters.Add('\n');
			LiteralSyntax.AddRange(literalSyntax);
		}

		public List<char> SpecialSingleCharacterWords { get; private set; }
		public List<char> SeparatorSymbols { get; private set; }
		public List<char> NewLineIndicator { get; private set; }
		public List<char> SpecialCharacters { get; private set; }
		public SyntaxCollection<char> LiteralSyntax { get; private set; }

		public bool HasWord { get { return bufferedWords.Count > 0; } }

		/// <summary>
		/// Queue.Dequeue and Queue.Peek throw InvalidOperationException on an empty queue, so check
		/// HasWord first.
		/// </summary>
		public Word Get() {
			return bufferedWords.Dequeue();
		}

		public Word Peek() {
			return bufferedWords.Peek();
		}

		/// <summary>
		/// Returns the queued words in arrival order and empties the queue.
		/// </summary>
		public Word[] GetAll() {
			var temp = bufferedWords.ToArray();
			bufferedWords.Clear();
			return temp;
		}

		/// <summary>
		/// Each character is tracked first. If no word start is marked, its position becomes the
		/// start of the next word.
		/// </summary>
		public void Buffer(char c) {
			Word word = null;
			positionTracker.Track(c);
			EnsureCurrentWordStartPositionSet(c);
			// An active literal syntax takes every character, separators included, until its
			// session is obsoleted.
			if (currentSyntax != null && !currentSyntaxSession.Obsoleted) {
				buffer.Append(c);

				var result = currentSyntax.ProcessValue(currentSyntaxSession, c);
				switch (result) {
					case HandleResult.Finished:
						EnqueueBuffer(out word);
						word.IsLiteral = true;
						break;
					// The syntax ended one character early, so c is not part of the literal. Its
					// tracking and its buffered copy are undone, the literal is queued, and c is
					// fed again from the start.
					case HandleResult.FinishedWithoutLastestValues:
						positionTracker.Untrack();
						buffer.Remove(buffer.Length - 1, 1);
						EnqueueBuffer(out word);
						word.IsLiteral = true;
						Buffer(c);// RePass the last value.
						return;
					case HandleResult.Failed:
						// syntax error happens here.
						throw new CodeElementParseException(string.Format("The code \"{0}\"(line {1} column {2}) cannot be parsed. \r\n\r\nError:\r\n{3}", c, positionTracker.CurrentLineNo, positionTracker.CurrentColumnIndex, currentSyntaxSession.Error == null ? "No message." : currentSyntaxSession.Error.Message));
				}

				// Once the session is obsoleted the syntax is dropped, so the next character
				// begins a fresh word scan.
				if (currentSyntaxSession.Obsoleted) {
					currentSyntaxSession = null;
					currentSyntax = null;
				}
			} else {
				// With nothing pending, a separator or special character is dealt with at once and
				// is never offered to the literal syntaxes.
				if (buffer.Length == 0 && _Buffer_HandleSymbolsAndSpecial(c)) {
					return;
				}

				// A character goes to the literal filter when it starts a new word or while the
				// filter is still part way through a match; otherwise it is added to the pending
				// plain word.
				if ((this.literalSyntaxFilter != null && literalSyntaxFilter.InputValuesCount > 0 && literalSyntaxFilter.NeedsValue) || buffer.Length == 0) {
					buffer.Append(c);

					Syntax<char> syntax;
					SessionBase session;
					char[] notProcessedValues;
					// While the filter still accepts characters, FindLiteralSyntax yields no
					// syntax, so currentSyntax stays null and the next character comes back
					// through this branch.
					if (this.FindLiteralSyntax(c, out syntax, out session, out notProcessedValues)) {
						currentSyntax = syntax;
						currentSyntaxSession = session;
					}

					// process remained not processed values with rule.
					if (notProcessedValues != null && notProcessedValues.Length > 0) {
						// Characters the filter read but did not use are taken off the end of the
						// buffer and the tracker. They are then replayed one by one as plain text,
						// where separators and special characters among them still split words.
						positionTracker.Untrack(notProcessedValues.Length);
						buffer.Remove(buffer.Length - notProcessedValues.Length, notProcessedValues.Length);
						foreach (var v in notProcessedValues) {
							positionTracker.Track(v);
							this._Buffer_WO_LiteralSyntax(v);
						}
					}
				} else {
					_Buffer_WO_LiteralSyntax(c);
				}
			}
		}

		/// <summary>
		/// Returns true when c was consumed. The character is untracked while the pending word is
		/// queued, so that word's end position stops before c, and then tracked again.
		/// </summary>
		bool _Buffer_HandleSymbolsAndSpecial(char c) {
			if (SeparatorSymbols.Contains(c)) {
				positionTracker.Untrack();
				Word word;
				EnqueueBuffer(out word);
				positionTracker.Track(c);
				return true;
			} else if (SpecialSingleCharacterWords.Contains(c)) {
				positionTracker.Untrack();
				Word word;
				EnqueueBuffer(out word);
				positionTracker.Track(c);
				EnqueueToBuffer(c, out word);
				return true;
			} else {
				return false;
			}
		}

		void _Buffer_WO_LiteralSyntax(char c) {
			if (!_Buffer_HandleSymbolsAndSpecial(c)) {
				buffer.Append(c);
			}
		}

		void EnsureCurrentWordStartPositionSet(char c) {
			if (!positionTracker.HasPositionMarked) {
				positionTracker.MarkCurrentPosition();
			}
		}

		// Warning: cannot have another thread use the same instance.
		protected bool FindLiteralSyntax(char c, out Syntax<char> foundSyntax, out SessionBase foundSyntaxSession, out char[] notProcessedValues) {
			// A new filter over LiteralSyntax is made when none exists or when the last one no
			// longer needs values.
			if (literalSyntaxFilter == null || !literalSyntaxFilter.NeedsValue) {
				literalSyntaxFilter = LiteralSyntax.GetFilter();
			}

			// A filter with no candidate needs no value and is not asked.
			if (!literalSyntaxFilter.NeedsValue || !literalSyntaxFilter.Filter(c)) {
				// Matching has ended, either because the filter finished or because it rejected c.
				// The syntax it settled on, if any, is reported together with the values it read
				// but did not use.
				foundSyntax = literalSyntaxFilter.FilteredSyntax;
				foundSyntaxSession = literalSyntaxFilter.FilteredSyntaxSession;
				notProcessedValues = literalSyntaxFilter.GetNotProcessedValues();

				return foundSyntax != null;
			}

			// The filter took c and needs more, so no syntax is chosen yet, although true is
			// returned.
			foundSyntax = null;
			foundSyntaxSession = null;
			notProcessedValues = null;
			return true;
		}

		/// <summary>
		/// Besides Clear, this drops any active literal syntax, any filter in progress and the
		/// tracked positions.
		/// </summary>
		public void Reset() {
			Clear();
			currentSyntax = null;
			currentSyntaxSession = null;
			// A literal filter part way through a match is dropped too.
			literalSyntaxFilter = null;
			positionTracker.Reset();
		}

		/// <summary>
		/// Discards pending text and queued words but keeps literal-syntax state and positions.
		/// </summary>
		public void Clear() {
			buffer = new StringBuilder();
			bufferedWords.Clear();
		}

		SyntaxFilter<char> literalSyntaxFilter;
		StringBuilder buffer;
		Queue<Word> bufferedWords;
		Syntax<char> currentSyntax;
		SessionBase currentSyntaxSession;
		TextPositionTracker positionTracker;

		/// <summary>
		/// Queues the pending text as a word spanning from the marked start to the current
		/// position. With nothing pending, no word is made and word stays null. The start mark is
		/// removed either way, so the next character marks a new start.
		/// </summary>
		void EnqueueBuffer(out Word word) {
			word = null;
			if (buffer.Length > 0) {
				word = new Word(buffer.ToString());
				bufferedWords.Enqueue(word);
				buffer.Remove(0, buffer.Length);
				word.StartPosition = positionTracker.GetMarkedPosition();
				word.EndPosition = positionTracker.GetCurrentPosition();
			}

			positionTracker.RemoveMark();
		}

		/// <summary>
		/// A one-character word starts and ends at the current position. The mark set and then
		/// removed here leaves no start mark for the next word.
		/// </summary>
		void EnqueueToBuffer(char c, out Word word) {
			EnsureCurrentWordStartPositionSet(c);
			word = new Word(c.ToString());
			word.StartPosition = positionTracker.GetCurrentPosition();
			word.EndPosition = positionTracker.GetCurrentPosition();
			bufferedWords.Enqueue(word);

			positionTracker.RemoveMark();
		}
	}
}
