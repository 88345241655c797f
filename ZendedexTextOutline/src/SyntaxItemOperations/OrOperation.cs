/*
 * Match operation that succeeds when any one of its operations succeeds, trying them in array
 * order.
 */
namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	public class OrOperation<TValue> : SyntaxItemMatchOperation<TValue>
	{
		public OrOperation()
		{
		}
		public OrOperation(params SyntaxItemMatchOperation<TValue>[] operations)
		{
			this.Operations = operations;
		}
		public SyntaxItemMatchOperation<TValue>[] Operations { get; set; }
		/// <summary>
		/// With no operations it succeeds and sets error to null. Otherwise it stops at the first
		/// match, and if all fail, error holds the last operation's error.
		/// </summary>
		public override bool Process(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error)
		{
			error = null;
			if (this.Operations == null || this.Operations.Length == 0)
			{
				return true;
			}
			bool result = false;
			foreach (var op in this.Operations)
			{
				result = op.Process(value, session, syntax, out error);
				if (result)
				{
					break;
				}
			}
			return result;
		}
	}
}
