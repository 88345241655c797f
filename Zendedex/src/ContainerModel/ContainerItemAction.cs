/*
 * Names the change an item event reports; zero means none.
 */
namespace Zendedex.ContainerModel
{
    public enum ContainerItemAction
    {
        None = 0,
            New = 1,
            Remove = 2,
            Move = 3,
            InformationChanged = 4
    }
}
