namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	using System.Diagnostics;
	/// <summary>
	/// Inverts an inner operation. With no inner operation it always fails, and it fails without an
	/// error when the inner one succeeds.
	/// </summary>
	public class NotOperation<TValue> : SyntaxItemMatchOperation<TValue> {
		public NotOperation() {
		}
		public NotOperation(SyntaxItemMatchOperation<TValue> operation) {
			Operation = operation;
		}

		public SyntaxItemMatchOperation<TValue> Operation { get; set; }

		public override bool Process(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error) {
			error = null;

			// If the inner operation exists and failed, don't report an error,
			// the negated result counts as succeeded.
			if (Operation != null && !Operation.Process(value, session, syntax, out error)) {
				error = null;
				return true;
			} else {
				return false;
			}
		}
	}
}
