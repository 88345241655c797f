/*
 * Tests the file tree, the generic container tree view and the file list against container item
 * managers. The tests change the manager and check that the controls follow, and they also drive
 * the controls to check that the manager follows. Ui hosts a control on a shown form, raises
 * protected event methods by reflection, and reads list rows by index. Reading by index also works
 * in virtual mode. File lists are covered in several modes: a plain directory with or without a
 * ".." row, a manager's current folder, virtual mode for folders that are loaded later, and
 * launching a file from the context menu.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zendedex.ContainerModel;
using Zendedex.ContainerModel.FileModel;
using Zendedex.UI.Controls;

namespace LineCounter.Tests
{
    static class Ui
    {
        /// <summary>Shows the control on a form, as the program does.</summary>
        public static Form Host(Control control)
        {
            var form = new Form();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            return form;
        }

        public static void Raise(Control control, string method, EventArgs args)
        {
            // The method is looked up by the exact runtime type of args, so a KeyEventArgs finds
            // OnKeyDown(KeyEventArgs). A name or type that does not match yields null, and Invoke
            // then throws a NullReferenceException.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });
        }

        public static ListView List(FileList list)
        {
            return list.Controls.OfType<ListView>().Single();
        }

        public static string[] Rows(ListView view)
        {
            // Reads rows by index rather than by enumerating Items, so it also works when the list
            // is in virtual mode.
            return Enumerable.Range(0, view.Items.Count).Select(i => view.Items[i].Text).ToArray();
        }
    }

    public class FileTreeViewTests
    {
        static ContainerItemManager<LocalFile> Manager(out IContainerItem<LocalFile> top)
        {
            // The "|" given here is the separator in path strings such as "$root$|top|sub" that
            // MoveItem takes below.
            var manager = new ContainerItemManager<LocalFile>("|");
            top = manager.Root.Items.AddNew("top", new LocalDirectory("/top"));
            top.Items.AddNew("sub", new LocalDirectory("/top/sub"));
            top.Items.AddNew("f.cs", new LocalFile("/top/f.cs"), false);
            return manager;
        }

        static string[] Children(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void FileTreeViewFollowsTheManager()
        {
            IContainerItem<LocalFile> top;
            var manager = Manager(out top);
            var tree = new FileTreeView();
            using (Ui.Host(tree))
            {
                tree.ShowManagerItems(manager);
                var topNode = tree.Nodes["top"];
                // By default the tree shows only folders, so f.cs is absent.
                Assert.Equal(new[] { "sub" }, Children(topNode));

                var added = top.Items.AddNew("new", new LocalDirectory("/top/new"));
                top.Items.AddNew("g.cs", new LocalFile("/top/g.cs"), false);
                // New folders appear under an already shown node, and new files do not.
                Assert.Equal(new[] { "sub", "new" }, Children(topNode));

                // Moving sub below new by path leaves new as top's only child.
                manager.MoveItem("$root$|top|sub", "$root$|top|new");
                Assert.Equal(new[] { "new" }, Children(topNode));

                // Setting the manager's current item selects the matching node, even one that was
                // just moved.
                manager.CurrentItem = top.Items["new"].Items["sub"];
                Assert.Equal("sub", tree.SelectedNode.Name);
                Assert.Equal("new", tree.SelectedNode.Parent.Name);

                // The link also runs the other way: selecting a node sets the manager's current
                // item.
                tree.SelectedNode = topNode;
                Assert.Same(top, manager.CurrentItem);

                manager.CurrentItem = null;
                manager.RemoveItem(added);
                Assert.Empty(Children(topNode));

                // ShowFiles takes effect only after ShowManagerItems rebuilds the tree. With new
                // removed, the two files are top's only children.
                tree.ShowFiles = true;
                tree.ShowManagerItems(manager);
                Assert.Equal(new[] { "f.cs", "g.cs" }, Children(tree.Nodes["top"]));

                manager.Reset();
                Assert.Equal(0, tree.Nodes.Count);

                tree.ShowManagerItems(manager);
                // After ShowItem(null, 1), later root additions no longer create nodes, so the
                // count stays at zero.
                tree.ShowItem(null, 1);
                manager.Root.Items.AddNew("later", new LocalDirectory("/later"));
                Assert.Equal(0, tree.Nodes.Count);
            }
        }

        [Fact]
        public void ContainerItemTreeViewBuildsATreeForEachItemType()
        {
            var strings = new ContainerItemManager<string>();
            var view = new ContainerItemTreeView();
            using (Ui.Host(view))
            {
                view.ShowManager(strings);
                // The view holds a single child core typed to the manager's item type.
                var first = (ContainerItemTreeViewCore<string>)view.Controls[0];
                // Showing a manager of another item type disposes the old core and replaces it
                // with a core for int.
                view.ShowManager(new ContainerItemManager<int>());
                Assert.True(first.IsDisposed);
                Assert.IsType<ContainerItemTreeViewCore<int>>(Assert.Single(view.Controls.Cast<Control>()));
            }

            var context = System.ComponentModel.LicenseManager.CurrentContext;
            // Under a design-time license context the view shows a plain TreeView instead of a
            // typed core. The old context is restored in finally so other tests are not affected.
            System.ComponentModel.LicenseManager.CurrentContext = new System.ComponentModel.Design.DesigntimeLicenseContext();
            try
            {
                Assert.IsType<TreeView>(Assert.Single(new ContainerItemTreeView().Controls.Cast<Control>()));
            }
            finally
            {
                System.ComponentModel.LicenseManager.CurrentContext = context;
            }
        }
    }

    public class FileTreeViewChangeTests
    {
        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void TreeFollowsChangesAtTheRootAndUnderAddedFolders()
        {
            var manager = new ContainerItemManager<LocalFile>("|");
            var top = manager.Root.Items.AddNew("top", new LocalDirectory("/top"));
            var tree = new FileTreeView();
            using (Ui.Host(tree))
            {
                tree.ShowManagerItems(manager);
                // Root-level additions made after the tree was shown appear in order after
                // existing roots.
                var other = manager.Root.Items.AddNew("other", new LocalDirectory("/other"));
                Assert.Equal(new[] { "top", "other" }, Texts(tree.Nodes));

                var file = other.Items.AddNew("g.cs", new LocalFile("/other/g.cs"), false);
                // Moving a file into top adds no node, because files are hidden.
                manager.MoveItem(file, top);
                Assert.Empty(Texts(tree.Nodes["top"].Nodes));

                // Builds a folder with a child in one statement. This checks that changes under a
                // folder added after the tree was built are still tracked once that node is
                // expanded.
                top.Items.AddNew("new", new LocalDirectory("/top/new")).Items.AddNew("x", new LocalDirectory("/top/new/x"));
                var added = tree.Nodes["top"].Nodes["new"];
                added.Expand();
                Assert.Equal(new[] { "x" }, Texts(added.Nodes));

                manager.RemoveItem(other);
                Assert.Equal(new[] { "top" }, Texts(tree.Nodes));
            }
        }
    }

    public class FileListTests
    {
        [Fact]
        public void PlainModeShowsFoldersWithCountsAndGoesUp()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("sub/a.cs", "class A\n{\n}\n");
                folder.Write("sub/b.txt", "x");
                var manager = new ContainerItemManager<LocalFile>("|");
                var top = manager.Root.Items.AddNew("top", new LocalDirectory(folder.Path));
                var sub = top.Items.AddNew("sub", new LocalDirectory(Path.Combine(folder.Path, "sub")));
                sub.Items.AddNew("a.cs", new LocalFile(Path.Combine(folder.Path, "sub", "a.cs")), false);
                sub.Items.AddNew("b.txt", new LocalFile(Path.Combine(folder.Path, "sub", "b.txt")), false);

                // An image list and icons are enabled so the icon assertions below have something
                // to count.
                var list = new FileList { ImageList = new ImageList(), ShowFileIcon = true };
                var view = Ui.List(list);
                using (Ui.Host(list))
                {
                    // Passing true adds a ".." row first, so a.cs is row 1.
                    list.ShowDirectory(sub, true);
                    Assert.Equal(new[] { "..", "a.cs", "b.txt" }, Ui.Rows(view));
                    // a.cs holds "class A\n{\n}\n": three lines and 12 characters, shown in
                    // columns 1 and 2.
                    Assert.Equal(new[] { "3", "12" }, new[] { view.Items[1].SubItems[1].Text, view.Items[1].SubItems[2].Text });
                    // The ".." row has no count.
                    Assert.Equal("", view.Items[0].SubItems[1].Text);
                    Assert.NotEqual(view.Items[1].ImageKey, view.Items[2].ImageKey);
                    Assert.Equal(3, list.ImageList.Images.Count);

                    // Activating ".." moves to top, whose rows are ".." and its only folder, sub.
                    view.Items[0].Selected = true;
                    Ui.Raise(view, "OnItemActivate", EventArgs.Empty);
                    Assert.Equal(new[] { "..", "sub" }, Ui.Rows(view));
                    view.Items[1].Selected = true;
                    Ui.Raise(view, "OnItemActivate", EventArgs.Empty);
                    Assert.Equal(new[] { "..", "a.cs", "b.txt" }, Ui.Rows(view));
                    // Navigating clears the selection, so the next activation with nothing
                    // selected leaves the rows unchanged.
                    Assert.Empty(view.SelectedIndices);
                    Ui.Raise(view, "OnItemActivate", EventArgs.Empty);
                    Assert.Equal(new[] { "..", "a.cs", "b.txt" }, Ui.Rows(view));
                    list.GoUp();
                    Assert.Equal(new[] { "..", "sub" }, Ui.Rows(view));

                    // With false there is no ".." row, so rows 0 and 1 are a.cs and b.txt.
                    list.ShowDirectory(sub, false);
                    Ui.Raise(view, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.A));
                    Assert.Equal(2, list.GetSelectedFileNames().Count());
                    view.Items[0].Selected = false;
                    // After a.cs is deselected, Delete removes only b.txt from the list.
                    Ui.Raise(view, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                    Assert.Equal(new[] { "a.cs" }, Ui.Rows(view));
                    list.RemoveAllFiles();
                    Assert.Empty(Ui.Rows(view));
                }
            }
        }

        [Fact]
        public void ManagerModeShowsLateLoadedFoldersInVirtualMode()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("a.cs", "a");
                folder.Write("sub/b.cs", "b");
                folder.Write("sub/c.cs", "c");
                var manager = new LocalFileListManager(false);
                // FileModelTests.Import fills the manager from the folder on disk and returns the
                // item for it.
                var top = FileModelTests.Import(manager, folder.Path);

                var list = new FileList();
                var view = Ui.List(list);
                using (Ui.Host(list))
                {
                    // Binding comes first, so the later change of CurrentItem is what fills the
                    // list.
                    list.ShowManagerCurrentDirectory(manager);
                    manager.CurrentItem = top;
                    Assert.True(view.VirtualMode);
                    Assert.Equal(new[] { "a.cs", "sub" }, Ui.Rows(view).OrderBy(n => n));

                    view.SelectedIndices.Add(Array.IndexOf(Ui.Rows(view), "sub"));
                    // In manager mode, activating a folder row changes the manager's current item,
                    // and the list then follows.
                    Ui.Raise(view, "OnItemActivate", EventArgs.Empty);
                    Assert.Same(top.Items["sub"], manager.CurrentItem);
                    Assert.Equal(new[] { "b.cs", "c.cs" }, Ui.Rows(view).OrderBy(n => n));

                    view.SelectedIndices.Add(Array.IndexOf(Ui.Rows(view), "b.cs"));
                    list.RemoveSelectedFiles();
                    // RemoveSelectedFiles drops only the selected row in virtual mode.
                    Assert.Equal(new[] { "c.cs" }, Ui.Rows(view));

                    list.GoUp();
                    Assert.Same(top, manager.CurrentItem);
                    Assert.Equal(new[] { "a.cs", "sub" }, Ui.Rows(view).OrderBy(n => n));
                    // ShowFiles replaces the rows with an explicit set, yet the list still follows
                    // later changes of the manager's current item.
                    list.ShowFiles(new[] { top.Items["a.cs"] }, false);
                    Assert.Equal(new[] { "a.cs" }, Ui.Rows(view));
                    manager.CurrentItem = top.Items["sub"];
                    Assert.Equal(new[] { "b.cs", "c.cs" }, Ui.Rows(view).OrderBy(n => n));
                    // Reads ListView's private event key and the component's handler list. Exactly
                    // one RetrieveVirtualItem handler must remain after the list has entered
                    // virtual mode several times.
                    var key = typeof(ListView).GetField("RetrieveVirtualItemEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    var handlers = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                    Assert.Single(handlers[key].GetInvocationList());
                    list.RemoveAllFiles();
                    Assert.Empty(Ui.Rows(view));
                }
            }
        }

        [Fact]
        public void VirtualRowsGetIconsAndAreSelectedAndOpenedByIndex()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("a.cs", "a");
                folder.Write("sub/b.cs", "b");
                var top = FileModelTests.Import(new LocalFileListManager(false), folder.Path);

                var list = new FileList { ImageList = new ImageList(), ShowFileIcon = true };
                var view = Ui.List(list);
                using (Ui.Host(list))
                {
                    // An imported folder is shown in virtual mode even in directory mode, and here
                    // no ".." row appears.
                    list.ShowDirectory(top, true);
                    Assert.True(view.VirtualMode);
                    Assert.NotEqual("", view.Items[0].ImageKey);
                    Assert.NotEmpty(list.ImageList.Images);
                    // Turning icons off and on again while virtual must not throw.
                    list.ShowFileIcon = false;
                    list.ShowFileIcon = true;

                    // Ctrl+A selects rows by index, which virtual mode needs, giving both rows.
                    Ui.Raise(view, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.A));
                    Assert.Equal(2, view.SelectedIndices.Count);

                    view.SelectedIndices.Clear();
                    view.SelectedIndices.Add(Array.IndexOf(Ui.Rows(view), "a.cs"));
                    // Activating a file row does not navigate, so the rows stay the same.
                    Ui.Raise(view, "OnItemActivate", EventArgs.Empty);
                    Assert.Equal(new[] { "a.cs", "sub" }, Ui.Rows(view).OrderBy(n => n));
                }
            }
        }

        [Fact]
        public void ManagerModeOpensTheActivatedRowsOwnItem()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("shapes.cs", "s");
                folder.Write("sub/b.cs", "b");
                folder.Write("web/c.html", "c");
                var manager = new LocalFileListManager(false);
                var top = FileModelTests.Import(manager, folder.Path);
                var plain = manager.Root.Items.AddNew("plain", new LocalDirectory("/plain"));
                plain.Items.AddNew("one", new LocalDirectory("/plain/one"));
                plain.Items.AddNew("two", new LocalDirectory("/plain/two"));

                var list = new FileList();
                var view = Ui.List(list);
                using (Ui.Host(list))
                {
                    list.ShowManagerCurrentDirectory(manager);
                    manager.CurrentItem = top;
                    view.SelectedIndices.Add(Array.IndexOf(Ui.Rows(view), "shapes.cs"));
                    // Delete removes shapes.cs, which shifts the indices. The sub row is therefore
                    // looked up by name again before it is selected.
                    Ui.Raise(view, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                    view.Items[Array.IndexOf(Ui.Rows(view), "sub")].Selected = true;
                    Ui.Raise(view, "OnItemActivate", EventArgs.Empty);
                    Assert.Same(top.Items["sub"], manager.CurrentItem);

                    manager.CurrentItem = plain;
                    // The folders of plain are built by hand, not imported, so the list is not
                    // virtual and shows a ".." row at index 0.
                    Assert.Equal(new[] { "..", "one", "two" }, Ui.Rows(view));
                    // Row 2 is "two"; the manager must move to that row's own item, not to the row
                    // at the same index in another listing.
                    view.Items[2].Selected = true;
                    Ui.Raise(view, "OnItemActivate", EventArgs.Empty);
                    Assert.Same(plain.Items["two"], manager.CurrentItem);
                    manager.CurrentItem = plain;
                    // Activating ".." from plain moves the manager to the root.
                    view.Items[0].Selected = true;
                    Ui.Raise(view, "OnItemActivate", EventArgs.Empty);
                    Assert.Same(manager.Root, manager.CurrentItem);
                }
            }
        }

        [Fact]
        public void ManagerModeFollowsChangesInTheShownFolder()
        {
            var manager = new ContainerItemManager<LocalFile>("|");
            var top = manager.Root.Items.AddNew("top", new LocalDirectory("/top"));
            var other = manager.Root.Items.AddNew("other", new LocalDirectory("/other"));
            var list = new FileList();
            var view = Ui.List(list);
            using (Ui.Host(list))
            {
                list.ShowManagerCurrentDirectory(manager);
                manager.CurrentItem = top;
                // An empty current folder still shows the ".." row.
                Assert.Equal(new[] { ".." }, Ui.Rows(view));

                var sub = top.Items.AddNew("sub", new LocalDirectory("/top/sub"));
                Assert.Equal(new[] { "..", "sub" }, Ui.Rows(view));
                // Moving sub out of the shown folder removes its row, and moving it back and
                // removing it leaves the list as before.
                manager.MoveItem(sub, other);
                Assert.Equal(new[] { ".." }, Ui.Rows(view));
                manager.MoveItem(sub, top);
                manager.RemoveItem(sub);
                Assert.Equal(new[] { ".." }, Ui.Rows(view));

                manager.Reset();
                // Reset clears every row, ".." included.
                Assert.Empty(Ui.Rows(view));
            }
        }

        [Fact]
        public void LaunchOpensTheSelectedFile()
        {
            using (var folder = new TempFolder())
            {
                string marker = Path.Combine(folder.Path, "launched");
                // Writes a shell script that creates a marker file and makes it executable with
                // chmod. The test therefore needs a Unix-like system.
                string script = folder.Write("run.sh", "#!/bin/sh\ntouch '" + marker + "'\n");
                System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
                var manager = new ContainerItemManager<LocalFile>("|");
                var top = manager.Root.Items.AddNew("top", new LocalDirectory(folder.Path));
                top.Items.AddNew("run.sh", new LocalFile(script), false);
                var list = new FileList();
                var view = Ui.List(list);
                using (Ui.Host(list))
                {
                    list.ShowDirectory(top, false);
                    view.Items[0].Selected = true;
                    // Launch is triggered through the list's context menu item, which works on the
                    // selected row.
                    view.ContextMenuStrip.Items["toolStripMenuItem_Launch"].PerformClick();
                    // The launched process runs on its own, so the test polls for the marker: at
                    // most 50 checks 100 ms apart, about five seconds.
                    for (int i = 0; i < 50 && !File.Exists(marker); i++)
                        Thread.Sleep(100);
                    Assert.True(File.Exists(marker));
                }
            }
        }
    }
}
