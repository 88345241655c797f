/*
 * Applies an inner match operation to an earlier value from the session history instead of to the
 * incoming value.
 */
namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	public class BackMatchOperation<TValue> : SyntaxItemMatchOperation<TValue> {
		public BackMatchOperation(int backIndexes, SyntaxItemMatchOperation<TValue> operation) {
			BackIndexes = backIndexes;
			Operation = operation;
		}
		public int BackIndexes { get; set; }
		public SyntaxItemMatchOperation<TValue> Operation { get; set; }
		/// <summary>
		/// BackIndexes counts back from the newest history entry: 0 takes the last entry and 1 the
		/// one before it. The history therefore must hold at least BackIndexes + 1 values.
		/// </summary>
		public override bool Process(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error) {
			var v = session.HistoryValues[session.HistoryValues.Count - 1 - BackIndexes];
			return Operation.Process(v, session, syntax, out error);
		}

		public void AppendErrorMessage(TValue value, SessionError error) {
		}
	}
}
