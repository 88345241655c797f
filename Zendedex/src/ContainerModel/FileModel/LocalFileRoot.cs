/*
 * With the flag set, the root's item list switches into late-load mode right after the base
 * constructor runs.
 */
namespace Zendedex.ContainerModel.FileModel
{
    public class LocalFileRoot : ContainerItemRoot<LocalFile>
    {
        public LocalFileRoot(LocalFileListManager manager, bool autoLoadDrives) : base(manager)
        {
            if (autoLoadDrives)
            {
                this.Items.LateLoadEnabled = true;
            }
        }
    }
}
