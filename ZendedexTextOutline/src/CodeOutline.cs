/*
 * A tree of CodeElement items with a movable cursor, built on ContainerItemManager and rooted at a
 * CodeRoot. The Move methods shift CurrentItem to a parent, child or sibling and return false
 * instead of moving when there is no such target. Each relative move first throws
 * CodeOutlineNavigateException when there is no current item. Append, Insert and Remove edit the
 * children of a given element or of the current one, and FindElement resolves a name path from the
 * root. ToString renders the tree as indented quoted lines, and Clone copies the tree and places
 * the copy's cursor at the same path.
 */
using Zendedex.ContainerModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Zendedex.Text.Outline {
    public class CodeOutline : ContainerItemManager<CodeElement>, ICloneable {
		/// <summary>
		/// The cursor starts on the root so that the relative moves, and the AppendChild and
		/// AppendSibling overloads without an element, have a current item.
		/// </summary>
		public CodeOutline() {
			MoveToRoot();
		}

		public CodeElement Root { get { return base.Root.Value; } }

		protected override IContainerItem<CodeElement> CreateRoot() {
			return new CodeRoot();
		}

		/// <summary>
		/// Moves to the parent's first child, which may be the current item itself; at the root
		/// there is no parent and the cursor stays where it is.
		/// </summary>
		public bool MoveToFirstSibling() {
			EnsureCurrentElementIsNotNull();
			var parentItem = base.CurrentItem.Parent;
			if (parentItem != null) {
				base.CurrentItem = parentItem.Items[0].Value;
				return true;
			} else {
				return false;
			}
		}
		public bool MoveToLastSibling() {
			EnsureCurrentElementIsNotNull();
			var parentItem = base.CurrentItem.Parent;
			if (parentItem != null) {
				base.CurrentItem = parentItem.Items[parentItem.Items.Count - 1].Value;
				return true;
			} else {
				return false;
			}
		}
		/// <summary>
		/// Finds the current item among its parent's children and steps one forward. With children
		/// [a, b, c] and the cursor on b, sibIndex is 2 and the cursor moves to c; on c, sibIndex
		/// is 3, equal to Count, so it returns false.
		/// </summary>
		public bool MoveToNextSibling() {
			EnsureCurrentElementIsNotNull();
			var parentItem = base.CurrentItem.Parent;
			if (parentItem != null) {
				var sibIndex = parentItem.Items.IndexOf(base.CurrentItem) + 1;
				if (parentItem.Items.Count > sibIndex) {
					base.CurrentItem = parentItem.Items[sibIndex].Value;
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}
		/// <summary>
		/// With children [a, b, c] and the cursor on a, sibIndex is -1 and the move is refused.
		/// </summary>
		public bool MoveToPreviousSibling() {
			EnsureCurrentElementIsNotNull();
			var parentItem = base.CurrentItem.Parent;
			if (parentItem != null) {
				var sibIndex = parentItem.Items.IndexOf(base.CurrentItem) - 1;
				if (sibIndex >= 0) {
					base.CurrentItem = parentItem.Items[sibIndex].Value;
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}

		public bool MoveToParent() {
			EnsureCurrentElementIsNotNull();
			var parentItem = base.CurrentItem.Parent;
			if (parentItem != null) {
				base.CurrentItem = parentItem.Value;
				return true;
			} else {
				return false;
			}
		}
		public bool MoveToFirstChild() {
			EnsureCurrentElementIsNotNull();
			if (base.CurrentItem.Items.Count > 0) {
				base.CurrentItem = base.CurrentItem.Items[0].Value;
				return true;
			} else {
				return false;
			}
		}

		public bool MoveToLastChild() {
			EnsureCurrentElementIsNotNull();
			if (base.CurrentItem.Items.Count > 0) {
				base.CurrentItem = base.CurrentItem.Items[base.CurrentItem.Items.Count - 1].Value;
				return true;
			} else {
				return false;
			}
		}

		public bool MoveToElement(CodeElement element) {
			if (IsPartOfOutline(element)) {
				base.CurrentItem = element;
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Climbs Parent links to the topmost ancestor and accepts the element only when that
		/// ancestor is this outline's root. An element from another outline or from a detached
		/// subtree is rejected.
		/// </summary>
		bool IsPartOfOutline(CodeElement element) {
			CodeElement p = element;
			while (p.Parent != null) {
				p = p.Parent.Value;
			}

			return Root != null && p == Root;
		}

		/// <summary>
		/// Path segments are child names split on Path.DirectorySeparatorChar with empty entries
		/// dropped. A leading, trailing or doubled separator is therefore ignored, and an empty
		/// path returns the root; on Windows "a\b" goes to child a, then to its child b.
		/// </summary>
		public CodeElement FindElement(string codePath) {
			var codePathItems = codePath.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
			var el = Root.Value;
			for (int i = 0; i < codePathItems.Length; ++i) {
				// Returns null for a missing path.
				var item = el.Items[codePathItems[i]];
				if (item == null) return null;
				el = item.Value;
			}

			return el;
		}

		public void MoveToRoot() {
			base.CurrentItem = Root.Value;
		}

		public bool HasChild() {
			EnsureCurrentElementIsNotNull();
			return base.CurrentItem.Items.Count > 0;
		}

		/// <summary>
		/// Adds newSibling as the last child of element's parent, not directly after element
		/// (InsertSibling does that). The root has no parent, so it cannot take siblings.
		/// </summary>
		public void AppendSibling(CodeElement element, CodeElement newSibling) {
			var parent = element.Parent;
			if (parent == null) {
				throw new CodeOutlineNavigateException("Cannot insert the element as a sibling to another element without a parent.");
			} else {
				AppendChild(parent.Value, newSibling);
			}
		}

		public void AppendSibling(CodeElement newSibling) {
			AppendSibling(base.CurrentItem.Value, newSibling);
		}

		/// <summary>
		/// Places newSibling directly after insertAfterElement among the parent's children;
		/// inserting x after b in [a, b, c] gives [a, b, x, c].
		/// </summary>
		public void InsertSibling(CodeElement newSibling, CodeElement insertAfterElement) {
			var parent = insertAfterElement.Parent;
			if (parent == null) {
				throw new CodeOutlineNavigateException("Cannot insert the element as a sibling to another element without a parent.");
			} else {
				int index = parent.Items.IndexOf(insertAfterElement);
				parent.Items.Insert(index + 1, newSibling);
			}
		}

		/// <summary>
		/// An element without a parent, such as the root, is left in place.
		/// </summary>
		public void Remove(CodeElement element) {
			if (element.Parent != null) {
				element.Parent.Items.Remove(element);
			}
		}

		public void AppendChild(CodeElement parent, CodeElement newChild) {
			parent.Items.Add(newChild);
		}

		public void AppendChild(CodeElement newChild) {
			AppendChild(base.CurrentItem.Value, newChild);
		}

		protected void EnsureCurrentElementIsNotNull() {
			if (base.CurrentItem == null) {
				throw new CodeOutlineNavigateException("The outline is empty.");
			}
		}

		void EnsureCurrentElementHasChildren() {
			if (base.CurrentItem.Items.Count == 0) {
				throw new CodeOutlineNavigateException("Current element don't have any children.");
			}
		}

		/// <summary>
		/// By default only Statement elements below the root are rendered.
		/// </summary>
		public override string ToString() {
			return ToString(true);
		}

		public string ToString(bool statementsOnly) {
			if (Root != null) {
				var sb = new StringBuilder();
				RenderCodeElementString(statementsOnly, sb, Root.Value, 0);
				return sb.ToString();
			} else {
				return string.Empty;
			}
		}

		/// <summary>
		/// Writes one line per element: four spaces per depth level, then the quoted name (a Word
		/// shows its Code instead), then a Statement's attributes. Children are visited depth
		/// first. With statementOnly set, a child that is not a Statement is skipped together with
		/// its whole subtree, while the root is always written.
		/// </summary>
		void RenderCodeElementString(bool statementOnly, StringBuilder sb, CodeElement el, int level) {
			RenderIndent(sb, level);

			// if it's a statement, take some additional measures to render the attributes.
			if (el is Statement) {
				sb.AppendFormat("\"{0}\"", el.Name);
				RenderStatementAttributes(sb, el as Statement, level);
			} else if (el is Word) {
				sb.AppendFormat("\"{0}\"", ((Word)el).Code);
			} else {
				sb.AppendFormat("\"{0}\"", el.Name);
			}

			sb.AppendLine();
			foreach (CodeElement e in el.Items) {
				if (!statementOnly || e is Statement) {
					RenderCodeElementString(statementOnly, sb, e, level + 1);
				}
			}
		}

		static void RenderIndent(StringBuilder sb, int level) {
			for (int i = 0; i < level; ++i) {
				sb.Append("    ");
			}
		}

		/// <summary>
		/// Writes name = value pairs each followed by ", ", then cuts the trailing ", ". Attributes
		/// a=1 and b=2 render as " - a = 1, b = 2".
		/// </summary>
		void RenderStatementAttributes(StringBuilder sb, Statement statement, int level) {
			if (statement.Attributes.Count > 0) {
				sb.Append(" - ");
				foreach (var att in statement.Attributes) {
					sb.AppendFormat("{0} = {1}, ", att.Name, att.Value);
				}
				sb.Remove(sb.Length - 2, 2);
			}
		}

		/// <summary>
		/// The cursor of the copy is looked up by the current item's path inside result itself, so
		/// it is found in the copy's own tree.
		/// </summary>
		public object Clone() {
			var result = new CodeOutline();
			base.CompleteClone(result);
			if (base.CurrentItem != null) {
				result.CurrentItem = result.GetItem(base.CurrentItem.ItemPath) as CodeElement;
			}
			return result;
		}
	}
}
