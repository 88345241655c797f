/*
 * Combines two match operations as a logical and, where an operand that is not set counts as a
 * match.
 */
namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	public class AndOperation<TValue> : SyntaxItemMatchOperation<TValue> {
		public AndOperation() {
		}
		public AndOperation(SyntaxItemMatchOperation<TValue> operation1, SyntaxItemMatchOperation<TValue> operation2) {
			Operation1 = operation1;
			Operation2 = operation2;
		}

		public SyntaxItemMatchOperation<TValue> Operation1 { get; set; }
		public SyntaxItemMatchOperation<TValue> Operation2 { get; set; }

		/// <summary>
		/// Operation2 runs only when Operation1 matched and reported no error, and any error makes
		/// the result false. With both operands null, the result is true and error stays null.
		/// </summary>
		public override bool Process(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error) {
			var result1 = true;
			var result2 = true;
			error = null;
			if (Operation1 != null) {
				result1 = Operation1.Process(value, session, syntax, out error);
			}

			if (result1 && error == null && Operation2 != null) {
				result2 = Operation2.Process(value, session, syntax, out error);
			}

			if (error != null) {
				return false;
			} else {
				if (result1) {
					return result2;
				} else {
					return false;
				}
			}
		}

		public void AppendErrorMessage(TValue value, SessionError error) {
		}
	}
}
