using System.IO;
using System.Windows.Forms;
using Zendedex.Utilities;
using Zendedex.ContainerModel.FileModel;
using Zendedex.ContainerModel;

namespace Zendedex.UI.Controls
{
    /// <summary>
    /// A list row mirroring one file. Property changes on the file rebuild the name, text, subitems
    /// and icon.
    /// </summary>
    class FileListItem : ListViewItem
    {
        #region Constructor

        public FileListItem(IContainerItem<LocalFile> file)
        {
            File = file;

            // Only files raising PropertyChanged refresh the row themselves. For others,
            // UpdateData must be called.
            if (file is System.ComponentModel.INotifyPropertyChanged)
            {
                ((System.ComponentModel.INotifyPropertyChanged)file).PropertyChanged +=
                    new System.ComponentModel.PropertyChangedEventHandler(file_PropertyChanged);
            }

            UpdateData();
        }
        #endregion

        #region Members
        IContainerItem<LocalFile> _file;

        public IContainerItem<LocalFile> File
        {
            get
            {
                return _file;
            }
            private set
            {
                _file = value;
            }
        }

        #endregion

        /// <summary>
        /// A row not yet in a ListView, such as a virtual row, takes its icon from imageList.
        /// </summary>
        public void UpdateData(ImageList imageList = null)
        {
            // Using the item path as Name lets the ListView find the row by key.
            this.Name = File.ItemPath;

            this.SubItems.Clear();

            // With a null Value, the subitems are cleared but the text and icon keep their
            // previous values.
            if (File.Value != null)
            {
                this.Text = File.Value.FileName;

                this.ToolTipText = File.Value.FileName;

                // Lines and size in bytes; a folder's cells stay empty.
                bool isFile = !(File.Value is LocalDirectory);
                this.SubItems.Add(isFile ? System.IO.File.ReadAllLines(File.Value.FileFullName).Length.ToString() : string.Empty);

                SubItems.Add(isFile ? new FileInfo(File.Value.FileFullName).Length.ToString() : string.Empty);

                ApplyFileIcon(File.Value, imageList ?? ImageList);
            }
        }

        void ApplyFileIcon(LocalFile file, ImageList imageList)
        {
            string filePath = file.FileFullName;

            // ImageList comes from the owning ListView unless one is given. A row not yet added to
            // one and given none gets its icon on a later UpdateData.
            if (imageList != null)
            {
                Zendedex.Utilities.FileHelper.ShellFileInfo fileInfo = FileHelper.GetShellFileInfo(filePath, FileHelper.IconSize.Small);

                // Images are keyed by the shell's system image list index, so files sharing an
                // icon share one entry, added once.
                if (!imageList.Images.ContainsKey(fileInfo.SystemImageListIndex.ToString()))
                {
                    fileInfo = FileHelper.GetShellFileInfo(filePath, FileHelper.IconSize.Large);

                    imageList.Images.Add(fileInfo.SystemImageListIndex.ToString(), fileInfo.Icon);
                }

                ImageKey = fileInfo.SystemImageListIndex.ToString();
            }
        }

        void file_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateData();
        }
    }
}
