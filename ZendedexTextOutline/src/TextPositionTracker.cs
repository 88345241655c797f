using System.Collections.Generic;

namespace Zendedex.Text.Outline
{
	/// <summary>
	/// TextPositionTracker tracks the process of reading text line by line.
	/// TextPositionTracker keeps track of the current read point and previous
	/// read positions, and provides the possibility to revert to the previous 
	/// position.
	/// </summary>
	public class TextPositionTracker
	{
		/// <summary>
		/// Gets a value representing whether a position is remembered or not.
		/// </summary>
		public bool HasPositionMarked
		{
			get { return markedPosition != null; }
		}
		/// <summary>
		/// Gets a character that will be treated as new line
		/// while tracking current read point.
		/// </summary>
		public char NewLineCharacter
		{
			get;
			private set;
		}

		public int CurrentLineNo
		{
			get;
			private set;
		}

		public int CurrentColumnIndex
		{
			get;
			private set;
		}

		public int CurrentIndex
		{
			get;
			private set;
		}

		Stack<int> lineLastCharacterIndexes;
		TextPosition markedPosition;
		bool newLine;

		public TextPositionTracker()
		{
			NewLineCharacter = '\n';
			lineLastCharacterIndexes = new Stack<int>();
			Reset();
		}

		public void Reset()
		{
			lineLastCharacterIndexes.Clear();
			newLine = false;
			CurrentColumnIndex = -1;
			CurrentLineNo = 1;
			// Index starts at -1 so that the first tracked character gets index 0.
			CurrentIndex = -1;
		}

		/// <summary>
		/// Track tracks the process of reading text.
		/// This method will be called for each character.
		/// </summary>
		/// <param name="c">character.</param>
		public void Track(char c)
		{
			// A newline is applied lazily, on the next character, so the newline character itself
			// stays on its own line and column.
			if (newLine)
			{
				// Saves the newline's column so Untrack can restore it when stepping back over the
				// line break.
				lineLastCharacterIndexes.Push(CurrentColumnIndex);
				CurrentLineNo++;
				// Set to -1 because the increment below makes the first character of the new line
				// column 0.
				CurrentColumnIndex = -1;
				newLine = false;
			}

			if (c == NewLineCharacter)
			{
				newLine = true;
			}

			CurrentIndex++;
			CurrentColumnIndex++;
		}

		public void MarkCurrentPosition()
		{
			markedPosition = GetCurrentPosition();
		}

		public void RemoveMark()
		{
			markedPosition = null;
		}

		public void Untrack(int length)
		{
			for (int i = 0; i < length; i++)
			{
				Untrack();
			}
		}

		public void Untrack()
		{
			// Stepping back onto a newline re-arms the flag so the next Track starts the new line
			// again.
			newLine = false;
			if (CurrentColumnIndex == 0 && CurrentLineNo > 1)
			{
				newLine = true;
				CurrentLineNo--;
				CurrentColumnIndex = lineLastCharacterIndexes.Pop();
				CurrentIndex--;
			}
			// Before the first character of line 1 nothing changes.
			else if (CurrentColumnIndex >= 0)
			{
				CurrentColumnIndex--;
				CurrentIndex--;
			}
		}

		public TextPosition GetCurrentPosition()
		{
			return new TextPosition(CurrentIndex, CurrentLineNo, CurrentColumnIndex);
		}

		public TextPosition GetMarkedPosition()
		{
			return new TextPosition(markedPosition);
		}
	}
}
