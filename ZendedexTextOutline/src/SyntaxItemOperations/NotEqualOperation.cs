/*
 * Matches any value that is not equal to one stored value, and fails with an UnexpectedValue error
 * when they are equal.
 */
using System;

namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	public class NotEqualOperation<TValue> : SyntaxItemMatchOperation<TValue> {
		string errorMessage;
		TValue _value;

		public NotEqualOperation(TValue value) {
			Value = value;
		}

		public TValue Value { 
			get { return _value; }
			// Every assignment, including the one in the constructor, rebuilds the error message
			// from the resource format, so the message always names the current Value.
			set { _value = value; errorMessage = String.Format(Zendedex.Text.Outline.Properties.Resources.ErrMsg_NotEqualOp_NotExpected, value); }
		}

		public override bool Process(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error) {
			// Uses the type's own equality (IEquatable<TValue> where it is implemented).
			if (!System.Collections.Generic.EqualityComparer<TValue>.Default.Equals(value, Value)) {
				error = null;
				return true;
			}

			error = new SessionError(OperationErrorCodes.UnexpectedValue, errorMessage);
			return false;
		}

		public override string ToString() {
			return string.Format("Not equals \"{0}\".", Value);
		}
	}
}
