/*
 * Builds a three-pane window over one folder: a tree of folders, the files of the current folder,
 * and an outline of the current file. The constructor puts the folder under a LocalFileListManager
 * root with late loading on, nests two SplitContainers for the panes, binds the tree and list to
 * the manager, and then makes the folder current. Each time the manager's current item changes,
 * the handler picks a C# or HTML outline engine by file extension, parses the file, and shows
 * either the outline or the parse error.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LineCounter.Resources;
using Zendedex.ContainerModel;
using Zendedex.ContainerModel.FileModel;
using Zendedex.Text.Outline;
using Zendedex.Text.Outline.UI;
using Zendedex.UI.Controls;

namespace LineCounter
{
    /// <summary>
    /// The main window: the folder's tree, the current folder's files and the current file's outline.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Unlike true, which the tests show lists drives on a late-loaded root, false leaves the
        /// root for the one folder item added in the constructor.
        /// </summary>
        readonly LocalFileListManager manager = new LocalFileListManager(false);
        readonly FileTreeView folderTree = new FileTreeView { Dock = DockStyle.Fill, HideSelection = false };
        readonly FileList fileList = new FileList { Dock = DockStyle.Fill, ImageList = new ImageList(), ShowFileIcon = true };
        readonly OutlineTreeView outlineView = new OutlineTreeView { Dock = DockStyle.Fill };
        readonly GroupBox outlinePane = new GroupBox { Dock = DockStyle.Fill, Text = DefaultResource.Text_FileInformation };
        readonly Label outlineError = new Label { Dock = DockStyle.Bottom, AutoSize = true };

        public MainForm(string folder)
        {
            Text = "LineCounter";
            Width = 900;
            Height = 600;

            var directory = new LocalDirectory(Path.GetFullPath(folder));
            // The item's name comes from GenerateValidName over the folder name, because item
            // names become the parts of the manager's item paths.
            var folderItem = new ContainerItem<LocalFile>(directory, true, manager.GenerateValidName(directory.FileName));
            manager.Root.Items.Add(folderItem);
            // Late loading is turned on only after the item has joined the manager, which is the
            // same order the tests' Import helper uses; the folder's entries are then read when
            // they are first asked for.
            folderItem.Items.LateLoadEnabled = true;

            var folderPane = new GroupBox { Dock = DockStyle.Fill, Text = DefaultResource.Text_AllFolders };
            folderPane.Controls.Add(folderTree);
            var filePane = new GroupBox { Dock = DockStyle.Fill, Text = DefaultResource.Text_AllFiles };
            filePane.Controls.Add(fileList);
            outlinePane.Controls.Add(outlineView);
            outlinePane.Controls.Add(outlineError);

            var right = new SplitContainer { Dock = DockStyle.Fill };
            right.Panel1.Controls.Add(filePane);
            right.Panel2.Controls.Add(outlinePane);
            var main = new SplitContainer { Dock = DockStyle.Fill };
            main.Panel1.Controls.Add(folderPane);
            main.Panel2.Controls.Add(right);
            Controls.Add(main);

            folderTree.ShowManagerItems(manager);
            fileList.ShowManagerCurrentDirectory(manager);
            // The handler is subscribed before the folder is made current, so every later change
            // reaches it; a folder never gets an outline, because the handler returns at once for
            // a LocalDirectory.
            manager.CurrentItemsChanged += manager_CurrentItemsChanged;
            manager.CurrentItem = folderItem;
        }

        void manager_CurrentItemsChanged(object sender, EventArgs e)
        {
            IContainerItem<LocalFile> item = manager.CurrentItem;
            if (item == null || item.Value == null || item.Value is LocalDirectory)
                return;

            // The extension is lower-cased, so "Main.CS" still maps to the C# engine. A name with
            // no extension yields an empty string, no engine and an early return, so the title and
            // the last outline stay on screen.
            string extension = Path.GetExtension(item.Value.FileFullName).ToLowerInvariant();
            CodeOutlineEngine engine = extension == ".cs" ? OutlineEngineFactory.CSharp
                : extension == ".htm" || extension == ".html" ? OutlineEngineFactory.Html : null;
            if (engine == null)
                return;

            outlinePane.Text = string.Format(DefaultResource.Text_InformationOfFile, item.Value.FileName);
            outlineError.Text = string.Empty;
            try
            {
                outlineView.ShowManagerItems(engine.ProcessCode(item.Value.FileFullName));
            }
            catch (CodeElementParseException ex)
            {
                // Only a CodeElementParseException is caught here: the view is emptied and the
                // message goes to the label docked under it. Any other exception leaves the
                // handler.
                outlineView.ShowManagerItems(null);
                outlineError.Text = ex.Message;
            }
        }
    }
}
