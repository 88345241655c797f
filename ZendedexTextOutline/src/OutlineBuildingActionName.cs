/*
 * Names the kinds of actions that can be applied while building an outline.
 */
using Zendedex.ContainerModel;

namespace Zendedex.Text.Outline
{
    public enum OutlineBuildingActionName
    {
        None,
        AppendAttribute,
        AppendChild,
        AppendChildAndMove,
        MoveToParent,
        MoveToRoot
    }
}
