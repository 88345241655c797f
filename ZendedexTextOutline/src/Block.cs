/*
 * A Statement that also keeps an ordered linked list of inner code elements.
 */
using System.Collections.Generic;

namespace Zendedex.Text.Outline
{
	public class Block : Statement
	{
		public LinkedList<CodeElement> InnerElements { get; set; }
	}
}
