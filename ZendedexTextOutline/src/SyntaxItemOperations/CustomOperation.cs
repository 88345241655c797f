/*
 * Match operation that passes each value, session and syntax, along with the error output, to the
 * Processor delegate given at construction and returns the delegate's result.
 */
namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	public class CustomOperation<TValue>: SyntaxItemMatchOperation<TValue>
	{
		private Processor<TValue> processor;
		public CustomOperation(Processor<TValue> processor)
		{
			this.processor = processor;
		}

		#region SyntaxItemMatchOperation<TValue> 成员

		public override bool Process(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error)
		{
			return processor(value, session, syntax, out error);
		}

		#endregion

		public void AppendErrorMessage(TValue value, SessionError error)
		{
		}
	}
}
