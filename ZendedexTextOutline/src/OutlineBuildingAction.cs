/*
 * Applies one step of outline building, pairing an action kind with an optional element or
 * attribute payload and running it against a CodeOutline's cursor. Perform dispatches on Name to
 * either append to the current item or move the cursor to parent, root or a newly added child.
 * Absent payloads make the step do nothing rather than fail. ToString renders the kind and its
 * payload for display.
 */
namespace Zendedex.Text.Outline
{
    public class OutlineBuildingAction
    {

        public OutlineBuildingAction()
        {
        }

        /// <summary>
        /// Main constructor. The shorter overloads chain here, passing null for whichever payload
        /// they omit.
        /// </summary>
        public OutlineBuildingAction(OutlineBuildingActionName name, CodeElement codeElementValue, Attribute attributeValue)
            : this()
        {
            this.Name = name;
            this.CodeElementValue = codeElementValue;
            this.CodeElementAttributeValue = attributeValue;
        }

        public OutlineBuildingAction(OutlineBuildingActionName name, CodeElement codeElementValue)
            : this(name, codeElementValue, null)
        {
        }

        public OutlineBuildingAction(OutlineBuildingActionName name, Attribute attributeValue)
            : this(name, null, attributeValue)
        {
        }

        public OutlineBuildingAction(OutlineBuildingActionName name)
            : this(name, null, null)
        {
        }

        public OutlineBuildingActionName Name { get; set; }

        public CodeElement CodeElementValue { get; set; }

        public Attribute CodeElementAttributeValue { get; set; }

        public void Perform(CodeOutline outline)
        {
            // Falls back to Root so an outline without a cursor still has a target. This
            // assignment happens before the switch, so even a None action leaves CurrentItem set.
            if (outline.CurrentItem == null)
                outline.CurrentItem = outline.Root;
            var currentValue = outline.CurrentItem.Value;
            
            switch (Name)
            {
                case OutlineBuildingActionName.None:
                    break;
                case OutlineBuildingActionName.AppendAttribute:
                    // Both the current item's value and the attribute must be present. Otherwise
                    // the step is silently skipped instead of throwing.
                    if (currentValue == null || CodeElementAttributeValue == null)
                        break;
                    
                    currentValue.Attributes.Add(CodeElementAttributeValue);
                    break;
                case OutlineBuildingActionName.AppendChild:
                    // A null element turns AppendChild into a no-op, leaving the outline
                    // unchanged.
                    if (CodeElementValue == null)
                        break;
                    outline.AppendChild(CodeElementValue);
                    break;
                case OutlineBuildingActionName.AppendChildAndMove:
                    if (CodeElementValue == null)
                        break;
                    // The element is appended first and then the cursor is moved to that same
                    // instance. Reversing the order would ask the outline to move to an element it
                    // does not yet contain.
                    outline.AppendChild(CodeElementValue);
                    outline.MoveToElement(CodeElementValue);
                    break;
                case OutlineBuildingActionName.MoveToParent:
                    outline.MoveToParent();
                    break;
                case OutlineBuildingActionName.MoveToRoot:
                    outline.MoveToRoot();
                    break;
                default:
                    // Only values outside the six handled names reach here, such as an integer
                    // cast to the enum.
                    throw new System.ArgumentOutOfRangeException();
            }

        }

        public override string ToString()
        {
            string value = null;
            
            // Payload-bearing kinds print their payload, with "null" substituted when it is
            // missing. For example, AppendChild without an element gives "AppendChild,
            // Element=[null]".
            switch (Name)
            {
                case OutlineBuildingActionName.None:
                    value = string.Format($@"{Name.ToString()}");
                    break;
                case OutlineBuildingActionName.AppendAttribute:
                    value = string.Format(
                        "{0}, Attribute=[{1}]", Name.ToString(), CodeElementAttributeValue == null ? "null" : CodeElementAttributeValue.ToString());
                    break;
                case OutlineBuildingActionName.AppendChild:
                    value = string.Format(
                        "{0}, Element=[{1}]", Name.ToString(), CodeElementValue == null ? "null" : CodeElementValue.ToString());
                    break;
                case OutlineBuildingActionName.AppendChildAndMove:
                    value = string.Format(
                        "{0}, Element=[{1}]", Name.ToString(), CodeElementValue == null ? "null" : CodeElementValue.ToString());
                    break;
                case OutlineBuildingActionName.MoveToParent:
                    value = string.Format($@"{Name.ToString()}");
                    break;
                case OutlineBuildingActionName.MoveToRoot:
                    value = string.Format($@"{Name.ToString()}");
                    break;
                default:
                    // Unlike Perform, an unrecognized Name yields a fixed text instead of
                    // throwing, so logging an action cannot fail.
                    value = string.Format($@"Unknown Name");
                    break;
            }
            return value;
        }
    }
}
