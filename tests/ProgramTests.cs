/*
 * Drives the whole program through its main form and checks that its text resources resolve. The
 * first test builds a temporary folder and opens the form on it. It selects the folder in the file
 * tree, activates rows in the file list through the same protected event method the list uses, and
 * reads the outline tree and captions that result. All and Find search the form's whole control
 * tree, so the tests need not know how the form nests its panels. The second test reads the
 * resource class by reflection and compares the form's group box captions with the resolved
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;
using Zendedex.Text.Outline.UI;
using Zendedex.UI.Controls;

namespace LineCounter.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Walks depth first: each child is yielded before its own descendants, and the form itself
        /// is never yielded.
        /// </summary>
        static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Single throws when the form holds none or more than one control of type T, so each
        /// lookup also asserts that the control is unique.
        /// </summary>
        static T Find<T>(Form form) where T : Control
        {
            return All(form).OfType<T>().Single();
        }

        static string[] Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Single throws unless exactly one row has this text. The row is added to any selection
        /// already present, so callers clear the selection between activations.
        /// </summary>
        static void Activate(ListView view, string row)
        {
            view.SelectedIndices.Add(Enumerable.Range(0, view.Items.Count).Single(i => view.Items[i].Text == row));
            // OnItemActivate is protected, so reflection is the only way to raise it from a test
            // without simulating a double click.
            Ui.Raise(view, "OnItemActivate", EventArgs.Empty);
        }

        [Fact]
        public void MainFormShowsTheFolderItsFilesAndTheSelectedFilesOutline()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("src/a.cs", "namespace N {\n  class A { }\n}\n");
                folder.Write("src/b.html", "<div><p>x</p></div>\n");
                string name = System.IO.Path.GetFileName(folder.Path);
                using (var form = new MainForm(folder.Path))
                {
                    form.Show();
                    var tree = Find<FileTreeView>(form);
                    var files = Find<FileList>(form).Controls.OfType<ListView>().Single();
                    var outline = Find<OutlineTreeView>(form);
                    // The tree's single root is named after the temporary folder's last path
                    // segment, and only the folder "src" appears below it.
                    Assert.Equal(new[] { name }, Nodes(tree.Nodes));
                    Assert.Equal(new[] { "src" }, Nodes(tree.Nodes[0].Nodes));

                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    // Row order is not asserted, so the rows are sorted before comparing.
                    Assert.Equal(new[] { "a.cs", "b.html" }, Ui.Rows(files).OrderBy(r => r));
                    // a.cs holds three newline-terminated lines, so its second column reads "3".
                    Assert.Equal("3", files.Items[Array.IndexOf(Ui.Rows(files), "a.cs")].SubItems[1].Text);

                    Activate(files, "a.cs");
                    Assert.Equal("[cs_namespace] N", Assert.Single(Nodes(outline.Nodes)));
                    Assert.Equal(new[] { "[cs_class] A" }, Nodes(outline.Nodes[0].Nodes));
                    Assert.Contains(All(form).OfType<GroupBox>(), g => g.Text == "Information of \"a.cs\"");

                    // Without clearing, a.cs would stay selected alongside b.html.
                    files.SelectedIndices.Clear();
                    Activate(files, "b.html");
                    // An HTML file leaves the outline empty and puts a "cannot be parsed" message
                    // in a label instead.
                    Assert.Empty(Nodes(outline.Nodes));
                    Assert.Contains(All(form).OfType<Label>(), l => l.Text.Contains("cannot be parsed"));
                }
            }
        }

        [Fact]
        public void EveryTextOfTheProgramResolves()
        {
            var program = typeof(MainForm).Assembly;
            var resources = new ResourceManager("LineCounter.Resources.DefaultResource", program);
            var names = program.GetType("LineCounter.Resources.DefaultResource")
                .GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string)).Select(p => p.Name).ToArray();
            // Pins the number of string properties, so adding or removing a resource string fails
            // here until this count is updated.
            Assert.Equal(72, names.Length);
            Assert.All(names, n => Assert.False(string.IsNullOrEmpty(resources.GetString(n)), n));

            using (var form = new MainForm(Environment.CurrentDirectory))
            {
                var captions = All(form).OfType<GroupBox>().Select(g => g.Text).OrderBy(t => t);
                // Captions are sorted by their resolved text, so this passes only while the three
                // resolved strings sort in the same order as their keys.
                Assert.Equal(new[] { "Text_AllFiles", "Text_AllFolders", "Text_FileInformation" }.Select(resources.GetString), captions);
            }
        }
    }
}
