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

        public void UpdateData()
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

                ApplyFileIcon(File.Value);
            }
        }

        void ApplyFileIcon(LocalFile file)
        {
            string filePath = file.FileFullName;

            // ImageList comes from the owning ListView. A row not yet added to one gets its icon
            // on a later UpdateData.
            if (ImageList != null)
            {
                Zendedex.Utilities.FileHelper.ShellFileInfo fileInfo = FileHelper.GetShellFileInfo(filePath, FileHelper.IconSize.Small);

                // Images are keyed by the shell's system image list index, so files sharing an
                // icon share one entry, added once.
                if (!ImageList.Images.ContainsKey(fileInfo.SystemImageListIndex.ToString()))
                {
                    fileInfo = FileHelper.GetShellFileInfo(filePath, FileHelper.IconSize.Large);

                    ImageList.Images.Add(fileInfo.SystemImageListIndex.ToString(), fileInfo.Icon);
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
