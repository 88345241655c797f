/*
 * A list of syntaxes; every GetFilter call wraps the list in a new SyntaxFilter.
 */
using System.Collections.Generic;

namespace Zendedex.Text.Outline {
	public class SyntaxCollection<T> : List<Syntax<T>> {
		public SyntaxFilter<T> GetFilter() {
			return new SyntaxFilter<T>(this);
		}
	}
}
