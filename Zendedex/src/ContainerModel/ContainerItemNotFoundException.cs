/*
 * Exception that stores a container item's full path and quotes it in its message text.
 */
using System;

namespace Zendedex.ContainerModel
{
    public class ContainerItemNotFoundException : Exception
    {
        public ContainerItemNotFoundException(string itemFullPath)
            : base(string.Format("Cannot find item with path \"{0}\".", itemFullPath))
        {
            this.ItemFullPath = itemFullPath;
        }

        public string ItemFullPath { get; private set; }
    }
}
