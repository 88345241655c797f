/*
 * Base for per-value match tests: Process returns whether the value matches and outputs a
 * SessionError.
 */
namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	public abstract class SyntaxItemMatchOperation<TValue>
	{
		public abstract bool Process(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error);
	}
}
