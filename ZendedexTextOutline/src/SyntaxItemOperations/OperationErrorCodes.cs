/*
 * Error code constants for match operations; EqualOperation reports UnexpectedValue on a mismatch.
 */
namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	public class OperationErrorCodes
	{
		public const int UnexpectedValue = 1;
	}
}
