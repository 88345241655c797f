/*
 * An ordered list of outline-building actions. Each Add overload builds an action from a name and,
 * optionally, a code element or an attribute; it then appends the action and returns it.
 * PerformAll runs the actions against one outline in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace Zendedex.Text.Outline
{
	public class OutlineBuildingActionCollection : List<OutlineBuildingAction>
	{
		public OutlineBuildingAction Add(OutlineBuildingActionName name, CodeElement codeElementValue) {
			OutlineBuildingAction action = new OutlineBuildingAction(name, codeElementValue);
			Add(action);
			return action;
		}
		
		public OutlineBuildingAction Add(OutlineBuildingActionName name, Attribute attributeValue) {
			OutlineBuildingAction action = new OutlineBuildingAction(name, attributeValue);
			Add(action);
			return action;
		}
		
		public OutlineBuildingAction Add(OutlineBuildingActionName name) {
			OutlineBuildingAction action = new OutlineBuildingAction(name);
			Add(action);
			return action;
		}
		
		public void PerformAll(CodeOutline outline) {
			foreach (var a in this){
				a.Perform(outline);
			}
		}
	}
}
