/*
 * Contract for a named syntax item made of sub-items and matched one value at a time within a
 * session. It can hand back values it read but did not use, either as a new array or copied into a
 * caller's array from startIndex.
 */
using System.Collections.Generic;

namespace Zendedex.Text.Outline {
	public interface IComplexSyntaxItem<TValue> : ISyntaxItem<TValue>, INamedObject, IRestful {
		IList<ISyntaxItem<TValue>> Items { get; }
		bool MatchFirstItem(TValue value, Syntax<TValue>.SyntaxValueProcessSession syntaxSession, Syntax<TValue> syntax, out SessionError error);
		HandleResult Match(SessionBase session, TValue value, Syntax<TValue>.SyntaxValueProcessSession syntaxSession, Syntax<TValue> syntax);
		TValue[] GetNotProcessedValues(SessionBase session);
		int GetNotProcessedValues(SessionBase session, TValue[] values, int startIndex);
	}
}
