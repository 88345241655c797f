/*
 * Presents the local file system as a container tree whose root lists drives and whose directories
 * fill in their entries only when asked. The three LateLoad overrides replace the manager's
 * default hooks: one says which containers can load, one lists a container's child names, and one
 * builds items for the chosen names. Every directory item built here enables late load on its own
 * collection, so the tree opens one level at a time. Item names are file or drive names passed
 * through GenerateValidName, with "|" as the path separator.
 */
namespace Zendedex.ContainerModel.FileModel
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class LocalFileListManager : ContainerItemManager<LocalFile>
    {
        #region Fields
        private bool autoLoadDrives;
        #endregion
        #region Constructor
        public LocalFileListManager() : this(false)
        {
        }

        /// <summary>
        /// The base constructor has already run Initialize, and with it CreateRoot, while
        /// autoLoadDrives was still false. Calling Initialize again after storing the flag replaces
        /// that root with one built from the requested setting.
        /// </summary>
        public LocalFileListManager(bool autoLoadDrives)
            :base("|")
        {
            this.autoLoadDrives = autoLoadDrives;
            Initialize();
        }
        #endregion
        #region Overridden Methods
        protected override IContainerItem<LocalFile> CreateRoot()
        {
            return new LocalFileRoot(this, autoLoadDrives);
        }
        #endregion

        #region Methods
        internal override bool LateLoad_Supported(IContainerItem<LocalFile> container)
        {
            // Directories and the drive-listing root can late-load; plain files have no children
            // to load.
            return container.Value is LocalDirectory || container is LocalFileRoot;
        }

        internal override string[] LateLoad_GetItemNames(IContainerItem<LocalFile> container)
        {
            // For a directory, files are listed first and then subdirectories. Each is cut to its
            // last path segment and passed through GenerateValidName, which strips "|" and turns
            // an empty name into a new Guid.
            if (container.Value is LocalDirectory)
            {
                LocalDirectory directory = (LocalDirectory)container.Value;
                List<string> itemNames = new List<string>();
                // An UnauthorizedAccessException is swallowed, so an unreadable directory yields
                // only the names gathered before the failure, possibly none.
                try
                {
                    foreach (string fileName in Directory.GetFiles(directory.FileFullName))
                    {
                        itemNames.Add(GenerateValidName(Path.GetFileName(fileName)));
                    }
                    foreach (string directoryName in Directory.GetDirectories(directory.FileFullName))
                    {
                        itemNames.Add(GenerateValidName(Path.GetFileName(directoryName)));
                    }
                }
                catch (UnauthorizedAccessException)
                {
                }
                return itemNames.ToArray();
            }
            else if (container is LocalFileRoot)
            {
                List<string> items = new List<string>();
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    // Drive names such as "C:\" keep their backslash because the separator here is
                    // "|".
                    items.Add(GenerateValidName(drive.Name));
                }
                return items.ToArray();
            }
            // Any other container gets null rather than an empty array.
            return null;
        }

        internal override IContainerItem<LocalFile>[] LateLoad_GetItems(IContainerItem<LocalFile> container, string[] names)
        {
            List<IContainerItem<LocalFile>> items = new List<IContainerItem<LocalFile>>();

            if (container is LocalFileRoot)
            {
                // This is a working copy of the requested names. Matching uses the raw drive.Name,
                // and each match removes its name, so a name requested once yields at most one
                // item.
                List<string> nameList = new List<string>(names);
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {

                    if (nameList.Contains(drive.Name))
                    {
                        LocalDirectory directory = new LocalDirectory(drive.RootDirectory.Name);
                        ContainerItem<LocalFile> directoryItem = new ContainerItem<LocalFile>(directory, true, GenerateValidName(directory.FileName));
                        directoryItem.Manager = this;
                        // A drive that is not ready is still listed, but its collection is not set
                        // up to late-load here.
                        if (drive.IsReady)
                        {
                            directoryItem.Items.LateLoadEnabled = true;
                            // The child inherits AutoEnsureLoaded from the parent's collection.
                            directoryItem.Items.AutoEnsureLoaded = container.Items.AutoEnsureLoaded;
                        }
                        items.Add(directoryItem);
                        nameList.Remove(drive.Name);
                    }
                }
            }
            else
            {
                foreach (string name in names)
                {
                    // Each name is joined to the container's full path, and directories are tested
                    // first. A name that is neither a directory nor a file at this moment, for
                    // example one deleted since listing, is skipped without error.
                    string fullPath = Path.Combine(container.Value.FileFullName, name);
                    if (Directory.Exists(fullPath))
                    {
                        LocalDirectory directory = new LocalDirectory(fullPath);
                        ContainerItem<LocalFile> directoryItem = new ContainerItem<LocalFile>(directory, true, GenerateValidName(directory.FileName));
                        items.Add(directoryItem);
                        directoryItem.Manager = this;
                        directoryItem.Items.LateLoadEnabled = true;
                        directoryItem.Items.AutoEnsureLoaded = container.Items.AutoEnsureLoaded;
                    }
                    else if (File.Exists(fullPath))
                    {
                        LocalFile file = new LocalFile(fullPath);
                        // Files get false as the second constructor argument, where directories
                        // get true, and late load stays off.
                        ContainerItem<LocalFile> fileItem = new ContainerItem<LocalFile>(file, false, GenerateValidName(file.FileName));
                        items.Add(fileItem);
                        fileItem.Manager = this;
                        fileItem.Items.LateLoadEnabled = false;
                    }
                }
            }
            return items.ToArray();
        }
        #endregion
    }
}
