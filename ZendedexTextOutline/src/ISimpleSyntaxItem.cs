/*
 * Contract for a named syntax item that tests one value with its list of match operations and
 * reports a failure as a SessionError.
 */
using Zendedex.Text.Outline.SyntaxItemOperations;
using System.Collections.Generic;

namespace Zendedex.Text.Outline {
	public interface ISimpleSyntaxItem<TValue> : ISyntaxItem<TValue>, INamedObject {
		List<SyntaxItemMatchOperation<TValue>> MatchOperations { get; }
		bool Match(TValue value, Syntax<TValue>.SyntaxValueProcessSession syntaxSession, Syntax<TValue> syntax, out SessionError error);
	}
}
