/*
 * A tree of local files that, unless ShowFiles is set, hides every child item whose value is not a
 * LocalDirectory.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zendedex.ContainerModel;
using Zendedex.ContainerModel.FileModel;

namespace Zendedex.UI.Controls
{
    public class FileTreeView : ContainerItemTreeViewCore<LocalFile>
    {
        public bool ShowFiles { get; set; }
        protected override IEnumerable<IContainerItem<LocalFile>> GetSubItems(IContainerItem<LocalFile> item)
        {
            if (ShowFiles)
            {
                foreach (IContainerItem<LocalFile> item2 in item.Items)
                    yield return item2;
            }
            else
            {
                // The base tree uses GetSubItems both to build nodes and to check added items, so
                // hidden files are kept out in both paths.
                foreach (IContainerItem<LocalFile> item2 in item.Items)
                {
                    if ((item2.Value is LocalDirectory))
                    {
                        yield return item2;
                    }
                }
            }
        }
    }
}
