/*
 * Match operation that accepts a value only when it equals the configured Value; otherwise it
 * fails with the UnexpectedValue code and a message.
 */
using System;

namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	public class EqualOperation<TValue>: SyntaxItemMatchOperation<TValue>
	{
        string errorMessage;
		TValue _value;
		public EqualOperation(TValue value)
		{
			this.Value = value;
		}
        public TValue Value
        {
            get
            {
                return _value;
            }
            // The message is formatted from a resource string whenever Value is set, so changing
            // Value also refreshes the message and Process does no formatting.
            set
            {
                _value = value;
                this.errorMessage = Properties.Resources.ErrMsg_EqualOp_NotExpected.FormatString(value);
            }
        }

		#region SyntaxItemMatchOperation<TValue> 成员

		public override bool Process(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error)
		{
			// Uses the type's own equality (IEquatable<TValue> where it is implemented).
			if (System.Collections.Generic.EqualityComparer<TValue>.Default.Equals(value, this.Value))
			{
				error = null;
				return true;
			}
			error = new SessionError(OperationErrorCodes.UnexpectedValue, errorMessage, null);
			return false;
		}

		#endregion



		public override string ToString()
		{
			return "Equals \"{0}\".".FormatString(this.Value);
		}
	}
}
