/*
 * xUnit tests for a set of Windows Forms components, each driven from the test thread through its
 * public members. The components covered are a list view whose columns come from property
 * attributes, a control switcher, a tree-based options form fed by descriptors, an about box, an
 * editable detail viewer, a splitter panel, view presenters, and grid, threading and drag helpers.
 * The small model classes supply attributed properties. The test doubles record every call in
 * public counters and lists so the assertions can check how often, and in what order, a component
 * called them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zendedex.ObjectModel.UI;
using Zendedex.UI.Components;
using Zendedex.UI.Controls;
using Zendedex.UI.Forms;
using Zendedex.UI.Forms.Options;
using Zendedex.Utilities;

namespace LineCounter.Tests
{
    /// <summary>
    /// Row has two attributed columns. DisplayOrder 0 on Lines puts it ahead of Name even though
    /// Name is declared first. Hidden has no attribute, so it only becomes a column once a
    /// ColumnDescriptionProvider supplies a ColumnInfo for it.
    /// </summary>
    public class Row
    {
        /// <summary>
        /// The width of 80 is checked against the created header.
        /// </summary>
        [ShowInColumn(true), DisplayOrder(1), ColumnWidth(80)]
        public string Name { get; set; }
        [ShowInColumn(true), DisplayOrder(0)]
        public int Lines { get; set; }
        public string Hidden { get; set; }
    }

    /// <summary>
    /// Other has no property in common with Row. It is used to show that items of the wrong type
    /// are rejected and that changing DataType rebuilds the columns.
    /// </summary>
    public class Other
    {
        [ShowInColumn(true)]
        public string Title { get; set; }
    }

    /// <summary>
    /// Book declares its properties in the order 2, 1, 3, so the expected column order Pages,
    /// Title, Author shows that sorting follows DisplayOrder, not declaration order.
    /// </summary>
    public class Book
    {
        [ShowInColumn(true), DisplayOrder(2)]
        public string Title { get; set; }
        [ShowInColumn(true), DisplayOrder(1)]
        public int Pages { get; set; }
        [ShowInColumn(true), DisplayOrder(3)]
        public string Author { get; set; }
    }

    public class TypedDataListTests
    {
        [Fact]
        public void ColumnsFollowAttributesAndTheDescriberAcrossDataTypes()
        {
            using (var list = new TypedDataList())
            {
                list.DataType = typeof(Row);
                // Lines (order 0) comes before Name (order 1).
                Assert.Equal(new[] { "Lines", "Name" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Name));
                Assert.Equal(80, list.Columns["Name"].Width);
                var row = new Row { Name = "a.cs", Lines = 3 };
                list.AddDataItem(row);
                // Sub-item text follows column order: the int 3 becomes "3" in the first cell,
                // then "a.cs".
                Assert.Equal(new[] { "3", "a.cs" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                // While DataType is Row, adding an Other is expected to throw ArgumentException.
                Assert.Throws<ArgumentException>(() => list.AddDataItem(new Other()));

                var provider = new ColumnDescriptionProvider();
                // The entry is keyed by property name. The header keeps "Hidden" as its Name,
                // while DisplayName "Note" becomes its visible Text.
                provider.ColumnInfos["Hidden"] = new ColumnInfo(true) { DisplayName = "Note", DisplayIndex = 2 };
                // Assigning DataList after ColumnInfos is filled is expected to rebuild the
                // columns right away, adding Hidden at index 2.
                provider.DataList = list;
                Assert.Equal(new[] { "Lines", "Name", "Hidden" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Name));
                Assert.Equal("Note", list.Columns["Hidden"].Text);

                // Switching to Other drops every Row column, including the provider-added Hidden.
                list.DataType = typeof(Other);
                list.AddDataItem(new Other { Title = "t" });
                Assert.Equal(new[] { "Title" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Name));
                // Items[0] is the new Other, and GetData holds a single item, so the earlier Row
                // item was cleared by the type change.
                Assert.Equal("t", list.Items[0].Text);
                Assert.Single(list.GetData().Cast<object>());
                // With the data store turned off, Refresh must still leave the existing item's
                // text in place.
                list.EnableDataStore = false;
                list.Refresh();
                Assert.Equal("t", list.Items[0].Text);

                list.DataType = typeof(Book);
                Assert.Equal(new[] { "Pages", "Title", "Author" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Name));
            }
        }
    }

    public class ControlSwitcherTests
    {
        [Fact]
        public void SwitcherCreatesControlsOnDemandAndSwitchesThem()
        {
            // The names are recorded on each CreateControl call, so the list shows a control is
            // built only once per name and reused after that.
            var created = new List<string>();
            using (var panel = new Panel())
            using (var switcher = new ControlSwitcher { ContainerControl = panel })
            {
                // Called only for names with no cached control. The handler must set NewControl,
                // here a PlaceHolder whose Message is the requested name.
                switcher.CreateControl += (s, e) => { created.Add(e.Name); e.NewControl = new PlaceHolder(e.Name); };
                Assert.True(switcher.SwitchTo("a"));
                Assert.Equal("a", ((PlaceHolder)Assert.Single(panel.Controls.Cast<Control>())).Message);
                // The panel holds only the current control, so switching to b removes a from it; b
                // is docked Top.
                Assert.True(switcher.SwitchTo("b", DockStyle.Top));
                Assert.Same(switcher["b"], Assert.Single(panel.Controls.Cast<Control>()));
                Assert.Equal(DockStyle.Top, switcher.CurrentControl.Dock);
                // Going back to a reuses the cached control, so created stays ["a", "b"].
                Assert.True(switcher.SwitchTo("a"));
                Assert.Equal(new[] { "a", "b" }, created);

                // Removing the current control empties the panel and clears both CurrentControl
                // and the "a" entry.
                switcher.Remove("a");
                Assert.Empty(panel.Controls);
                Assert.Null(switcher.CurrentControl);
                Assert.Null(switcher["a"]);

                // With a site that reports DesignMode, a later change to DefaultDockStyle is
                // expected to restyle the control that is already showing.
                switcher.Site = new DesignSite();
                switcher.SwitchTo("b");
                switcher.DefaultDockStyle = DockStyle.Bottom;
                Assert.Equal(DockStyle.Bottom, switcher.CurrentControl.Dock);
            }
        }

        /// <summary>
        /// A minimal site whose only meaningful answer is DesignMode = true; its other members
        /// return null.
        /// </summary>
        class DesignSite : ISite
        {
            public IComponent Component { get { return null; } }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return true; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return null; }
        }
    }

    /// <summary>
    /// An options page backed by its owner's Stored dictionary, keyed by the page Name.
    /// RefreshOptions reads the value, ApplyChanges writes it back and counts the call, and
    /// ApplyChanges always returns false.
    /// </summary>
    class TestPage : OptionsPageBase
    {
        public TestDescriptor Owner;
        public string Value;
        public int Applied;
        /// <summary>
        /// Owner must be set before the form refreshes the page; for example, Name "Editor|Font"
        /// reads "f".
        /// </summary>
        public override void RefreshOptions() { Value = Owner.Stored[Name]; }
        public override bool ApplyChanges() { Owner.Stored[Name] = Value; Applied++; return false; }
    }

    class TestDescriptor : OptionsDescriptorBase
    {
        /// <summary>
        /// The keys match the page names in GetOptionsPagesInfo. The tree assertions show "|"
        /// splits a name into a parent node and a child node.
        /// </summary>
        public Dictionary<string, string> Stored = new Dictionary<string, string> { { "General", "g" }, { "Editor|Font", "f" } };
        /// <summary>
        /// Each GetOptionsPage call overwrites the entry for its name, so Made always holds the
        /// page most recently built by a form.
        /// </summary>
        public Dictionary<string, TestPage> Made = new Dictionary<string, TestPage>();
        public int Saved, Reset;
        /// <summary>
        /// Reset restores only "General", setting it back to "g".
        /// </summary>
        public override void ResetOptions() { Reset++; Stored["General"] = "g"; }
        public override void SaveOptions() { Saved++; }
        public override IDictionary<string, string> GetOptionsPagesInfo()
        {
            return new Dictionary<string, string> { { "General", "General" }, { "Editor|Font", "Font" } };
        }
        public override OptionsPageBase GetOptionsPage(string name)
        {
            return Made[name] = new TestPage { Owner = this, Name = name };
        }
    }

    /// <summary>
    /// Lists "Plugins|List" ahead of the "Plugins" page itself. The tests expect one "Plugins" node
    /// with the single child "List", not a second container node.
    /// </summary>
    class PluginDescriptor : TestDescriptor
    {
        public override IDictionary<string, string> GetOptionsPagesInfo()
        {
            return new Dictionary<string, string> { { "Plugins|List", "List" }, { "Plugins", "Plugins" } };
        }
    }

    public class OptionsFormTests
    {
        /// <summary>
        /// Searches the form's whole control tree by name; Single throws unless exactly one control
        /// matches.
        /// </summary>
        static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true).Single()).PerformClick();
        }

        [Fact]
        public void OkAppliesEditedPagesOnceAndSaves()
        {
            var descriptor = new TestDescriptor();
            var form = new OptionsForm();
            bool closed = false;
            form.FormClosed += (s, e) => closed = true;
            form.AddOptions(descriptor);
            form.Show();
            var tree = (TreeView)form.Controls.Find("treeView", true).Single();

            // Selecting the node makes the form create and refresh the page, so it is edited only
            // after that.
            tree.SelectedNode = tree.Nodes["General"];
            descriptor.Made["General"].Value = "edited";
            // By the time Editor is selected, the Font page exists and has been refreshed with the
            // stored "f".
            tree.SelectedNode = tree.Nodes["Editor"];
            Assert.Equal("f", descriptor.Made["Editor|Font"].Value);
            // Coming back keeps "edited", so the page is not refreshed again; a refresh would read
            // back "g".
            tree.SelectedNode = tree.Nodes["General"];
            Assert.Equal("edited", descriptor.Made["General"].Value);

            // OK applies General's edit, applies Font exactly once, saves once, and closes the
            // form.
            Click(form, "button_Ok");
            Assert.Equal("edited", descriptor.Stored["General"]);
            Assert.Equal(1, descriptor.Made["Editor|Font"].Applied);
            Assert.Equal(1, descriptor.Saved);
            Assert.True(closed);
        }

        [Fact]
        public void OkGivesDialogResultOkAndContainerNodesShowTheirNameOnce()
        {
            var form = new OptionsForm();
            form.AddOptions(new TestDescriptor());
            form.AddOptions(new PluginDescriptor());
            var tree = (TreeView)form.Controls.Find("treeView", true).Single();
            Assert.Equal("Editor", tree.Nodes["Editor"].Text);
            // Top-level order follows the order of AddOptions calls and page info: General and
            // Editor from the first descriptor, then Plugins.
            Assert.Equal(new[] { "General", "Editor", "Plugins" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "List" }, tree.Nodes["Plugins"].Nodes.Cast<TreeNode>().Select(n => n.Text));

            // The click runs once the dialog is shown, so ShowDialog returns with the button's
            // result of OK.
            form.Shown += (s, e) => Click(form, "button_Ok");
            Assert.Equal(DialogResult.OK, form.ShowDialog());
        }

        [Fact]
        public void CancelRevertsResetResetsAndRemovedOptionsAreLeftAlone()
        {
            var descriptor = new TestDescriptor();
            var form = new OptionsForm();
            form.AddOptions(descriptor);
            form.Show();
            var tree = (TreeView)form.Controls.Find("treeView", true).Single();
            tree.SelectedNode = tree.Nodes["General"];
            var page = descriptor.Made["General"];

            // Reset calls ResetOptions once, which puts "g" back into Stored, and the open page
            // then shows that reset value.
            descriptor.Stored["General"] = "stored";
            Click(form, "button_Reset");
            Assert.Equal(1, descriptor.Reset);
            Assert.Equal("g", page.Value);

            // The edit is made, then the descriptor is removed before Cancel. Its nodes disappear,
            // nothing is saved, and Stored keeps "g", so the edit is never applied.
            page.Value = "edited";
            form.RemoveOptions(descriptor);
            Assert.Null(tree.Nodes["General"]);
            Click(form, "button_Cancel");
            Assert.Equal(0, descriptor.Saved);
            Assert.Equal("g", descriptor.Stored["General"]);

            // Adding, removing and re-adding on a fresh form leaves exactly General and Editor,
            // with no duplicates. OK then saves once, taking Saved from 0 to 1.
            var again = new OptionsForm();
            again.AddOptions(descriptor);
            again.RemoveOptions(descriptor);
            again.AddOptions(descriptor);
            Assert.Equal(2, ((TreeView)again.Controls.Find("treeView", true).Single()).Nodes.Count);
            again.Show();
            Click(again, "button_Ok");
            Assert.Equal(1, descriptor.Saved);

            var dialog = new OptionsForm();
            dialog.AddOptions(descriptor);
            var dialogTree = (TreeView)dialog.Controls.Find("treeView", true).Single();
            // BeginInvoke defers the selection, edit and Close until the dialog's message loop is
            // running. The handler stays attached, so it runs on every ShowDialog.
            dialog.Load += (s, e) => dialog.BeginInvoke((Action)(() => { dialogTree.SelectedNode = dialogTree.Nodes["General"]; descriptor.Made["General"].Value = "edited"; dialog.Close(); }));
            // Two rounds check that, after each close without OK, the newest page's value and the
            // stored value are expected to agree.
            for (int i = 0; i < 2; i++)
            {
                dialog.ShowDialog();
                Assert.Equal(descriptor.Stored["General"], descriptor.Made["General"].Value);
            }
        }
    }

    public class AboutBoxTests
    {
        [Fact]
        public void AboutBoxShowsTheAssemblysAttributes()
        {
            // The expected strings are the test assembly's own attributes, with "About " added to
            // the title and "Version " to the version.
            using (var box = new AboutBox(typeof(AboutBoxTests).Assembly))
            {
                Assert.Equal("About LineCounter.Tests", box.Title);
                Assert.Equal("LineCounter.Tests", box.Author);
                Assert.Equal("LineCounter.Tests", box.ProductTitle);
                Assert.Equal("Version 1.0.0.0", box.Version);
                Assert.Equal("Tests of the LineCounter program.", box.Description);
            }
            Assert.Throws<ArgumentNullException>(() => new AboutBox(null));
        }
    }

    /// <summary>
    /// Name raises NameChanged on every set, even when the value is unchanged. Windows Forms
    /// binding listens for a &lt;Property&gt;Changed event, which is how a source change reaches a
    /// bound control.
    /// </summary>
    public class Person
    {
        string name;
        public event EventHandler NameChanged;
        public string Name
        {
            get { return name; }
            set { name = value; if (NameChanged != null) NameChanged(this, EventArgs.Empty); }
        }
    }

    /// <summary>
    /// A detail viewer for one Person. The base class receives the type's full name and the data,
    /// and calls the overrides below to bind and to lock or unlock the box.
    /// </summary>
    class PersonViewer : DataDetailViewer
    {
        public readonly TextBox NameBox = new TextBox();

        public PersonViewer(Person person) : base(typeof(Person).FullName, person)
        {
            Controls.Add(NameBox);
        }

        protected override void InitializeDataBindings(object data)
        {
            // Binds the box's Text to Name. Adding the binding to the inherited bindings list lets
            // the base class write or discard it at the end of an edit.
            var binding = GetBinding("Text", "Name");
            bindings.Add(binding);
            NameBox.DataBindings.Add(binding);
        }

        /// <summary>
        /// Together with the next method, this keeps the box read-only outside an edit and writable
        /// inside one.
        /// </summary>
        protected override void EnableEditableControls() { NameBox.ReadOnly = false; }
        protected override void DisableEditableControls() { NameBox.ReadOnly = true; }
    }

    public class DataDetailViewerTests
    {
        [Fact]
        public void EditCycleWritesOrDiscardsAndFollowsTheSourceAfterwards()
        {
            var person = new Person { Name = "Ann" };
            var viewer = new PersonViewer(person);
            object modified = null;
            viewer.DataModified += (s, e) => modified = e.Data;
            // Hosting the viewer activates the binding, which is why the box already shows "Ann".
            using (Ui.Host(viewer))
            {
                Assert.Equal("Ann", viewer.NameBox.Text);
                Assert.True(viewer.NameBox.ReadOnly);

                viewer.BeginEdit();
                Assert.True(viewer.IsEditing);
                Assert.False(viewer.NameBox.ReadOnly);
                viewer.NameBox.Text = "Bob";
                // EndEdit writes "Bob" into the person and raises DataModified with that same
                // person.
                viewer.EndEdit();
                Assert.Equal("Bob", person.Name);
                Assert.Same(person, modified);

                // The NameChanged event pushes the new source value into the box outside edit
                // mode.
                person.Name = "Cid";
                Assert.Equal("Cid", viewer.NameBox.Text);

                viewer.BeginEdit();
                viewer.NameBox.Text = "Dan";
                // CancelEdit discards "Dan": both the person and the box keep "Cid", and edit mode
                // ends.
                viewer.CancelEdit();
                Assert.Equal("Cid", person.Name);
                Assert.Equal("Cid", viewer.NameBox.Text);
                Assert.False(viewer.IsEditing);
            }
        }
    }

    public class ImageSplitterPanelTests
    {
        [Fact]
        public void ToggleShowsAndHidesTheDetailedPanel()
        {
            // The detailed panel starts collapsed and hidden; toggling shows it and toggling again
            // hides it.
            var splitter = new ImageSplitterPanel { DetailedPanel = Zendedex.UI.Controls.SplitterPanel.Panel1 };
            using (Ui.Host(splitter))
            {
                Assert.False(splitter.DetailedPanelExpanded);
                Assert.False(splitter.Panel1.Visible);
                splitter.ToggleDetailedPanel();
                Assert.True(splitter.DetailedPanelExpanded);
                Assert.True(splitter.Panel1.Visible);
                // Calling this while the panel is already expanded leaves it expanded.
                splitter.EnsureDetailedPanelVisible();
                Assert.True(splitter.DetailedPanelExpanded);
                splitter.ToggleDetailedPanel();
                Assert.False(splitter.Panel1.Visible);
            }
        }

        [Fact]
        public void ASplitterClickOpensTheDetailedPanelInsideTheControl()
        {
            var splitter = new ImageSplitterPanel { DetailedPanel = Zendedex.UI.Controls.SplitterPanel.Panel2 };
            using (Ui.Host(splitter))
            {
                // A click on the splitter: pressed and released in place, then clicked.
                var bar = splitter.Controls["splitter"];
                // Left button, one click, at x 10, y 1, wheel delta 0. Down and up use the same
                // point, so it is a click, not a drag.
                var press = new MouseEventArgs(MouseButtons.Left, 1, 10, 1, 0);
                Ui.Raise(bar, "OnMouseDown", press);
                Ui.Raise(bar, "OnMouseUp", press);
                Ui.Raise(bar, "OnClick", EventArgs.Empty);
                // Pumps messages at least 10 times and at most 100, 20 ms apart, until Panel2
                // shows. This allows for an expansion that finishes through the message queue.
                for (int i = 0; i < 10 || i < 100 && !splitter.Panel2.Visible; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.True(splitter.Panel2.Visible);
                // The opened panel must lie entirely within the control's client area; on failure
                // the message prints both rectangles.
                Assert.True(splitter.ClientRectangle.Contains(splitter.Panel2.Bounds), splitter.Panel2.Bounds + " in " + splitter.ClientRectangle);
            }
        }
    }

    /// <summary>
    /// Show sets both flags and raises Loaded; Close clears IsShowing and raises Closed. Dispose
    /// only records the call.
    /// </summary>
    public class TestView : IView
    {
        public event EventHandler Loaded;
        public event EventHandler Closed;
        public bool Disposed;
        public bool IsLoaded { get; private set; }
        public bool IsShowing { get; private set; }
        public void Show() { IsShowing = IsLoaded = true; if (Loaded != null) Loaded(this, EventArgs.Empty); }
        public void Close() { IsShowing = false; if (Closed != null) Closed(this, EventArgs.Empty); }
        public void Dispose() { Disposed = true; }
    }

    /// <summary>
    /// Counts InitializeView calls and records set and remove notifications in order.
    /// </summary>
    class TestPresenter : PresenterBase<TestView>
    {
        public int Initialized;
        public List<string> Changes = new List<string>();
        protected override void InitializeView() { Initialized++; }
        protected override void OnViewSetted(TestView view) { Changes.Add("set"); }
        protected override void OnViewRemoved(TestView view) { Changes.Add("removed"); }
    }

    /// <summary>
    /// Accepts any IView, while DerivedPresenter accepts only DerivedView and its subclasses.
    /// </summary>
    class AnyViewPresenter : PresenterBase<IView> { }

    public class DerivedView : TestView { }

    class DerivedPresenter : PresenterBase<DerivedView> { }

    public class PresenterTests
    {
        [Fact]
        public void PresenterInitializesItsViewAndDisposesIt()
        {
            var presenter = new TestPresenter();
            var first = new TestView();
            presenter.SetView(first);
            // SetView initializes the view once straight away, and the view's Loaded event
            // triggers a second initialization.
            Assert.Equal(1, presenter.Initialized);
            first.Show();
            Assert.Equal(2, presenter.Initialized);

            // The generic SetView creates a new view and replaces the first, producing set,
            // removed, set.
            var second = presenter.SetView<TestView>();
            Assert.Same(second, presenter.View);
            Assert.Equal(3, presenter.Initialized);
            Assert.Equal(new[] { "set", "removed", "set" }, presenter.Changes);
            // After the replacement, the first view's Loaded no longer reaches the presenter, so
            // the count stays at 3.
            first.Show();
            Assert.Equal(3, presenter.Initialized);

            Assert.Throws<ArgumentNullException>(() => presenter.SetView(null));
            // Disposing the presenter disposes its current view.
            presenter.Dispose();
            Assert.True(second.Disposed);

            // DerivedView is a TestView, so it is accepted. DerivedPresenter rejects a plain
            // TestView, while AnyViewPresenter takes it.
            Assert.IsType<DerivedView>(((IPresenter)presenter).SetView<DerivedView>());
            Assert.Throws<ArgumentException>(() => ((IPresenter)new DerivedPresenter()).SetView<TestView>());
            Assert.IsType<TestView>(((IPresenter)new AnyViewPresenter()).SetView<TestView>());
        }
    }

    public class HelperUiTests
    {
        [Fact]
        public void DataGridViewHelperReadsAndWritesCheckBoxes()
        {
            // Without the new-row placeholder, the grid holds exactly the three added rows,
            // indexes 0 to 2.
            using (var grid = new DataGridView { AllowUserToAddRows = false })
            {
                grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "check" });
                grid.Rows.Add(3);
                // Row 0 is set on, row 1 is inverted from unset to on, and row 2 is set on and
                // then inverted off, leaving rows 0 and 1 checked.
                DataGridViewHelper.UpdateRowCheckedValue(grid, "check", 0, true);
                DataGridViewHelper.InvertRowCheckedValue(grid, "check", 1);
                DataGridViewHelper.UpdateRowCheckedValue(grid, "check", 2, true, true);
                DataGridViewHelper.InvertRowCheckedValue(grid, "check", 2);
                Assert.True(DataGridViewHelper.GetRowCheckedValue(grid, "check", 1));
                Assert.False(DataGridViewHelper.GetRowCheckedValue(grid, "check", 2));
                Assert.Equal(new[] { 0, 1 }, DataGridViewHelper.GetCheckedRows(grid, "check").Select(r => r.Index));
            }
        }

        [Fact]
        public void WinFormHelperRunsActionsOnTheControlsThread()
        {
            using (var form = Ui.Host(new Panel()))
            {
                // The host was created on this thread, so this is the control's UI thread.
                int uiThread = Thread.CurrentThread.ManagedThreadId;
                int ranOn = 0;
                bool result = true;
                // From a worker thread, the call returns false and runs the action on the UI
                // thread. This thread keeps pumping messages so the marshalled call can run while
                // the worker waits.
                var worker = new Thread(() => result = WinFormHelper.EnsureUIInvoke(form, () => ranOn = Thread.CurrentThread.ManagedThreadId));
                worker.Start();
                while (worker.IsAlive)
                    Application.DoEvents();
                Assert.False(result);
                Assert.Equal(uiThread, ranOn);

                ranOn = 0;
                // Already on the UI thread, the call returns true and does not run the action, so
                // ranOn stays 0.
                Assert.True(WinFormHelper.EnsureUIInvoke(form, () => ranOn = -1));
                Assert.Equal(0, ranOn);

                // Posts the action with argument 0, so ranOn becomes the UI thread id plus 0. The
                // loop polls up to 50 times, 10 ms apart.
                WinFormHelper.UIBeginInvoke<int>(form, n => ranOn = Thread.CurrentThread.ManagedThreadId + n, 0);
                for (int i = 0; i < 50 && ranOn == 0; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Equal(uiThread, ranOn);
            }
        }

        /// <summary>
        /// Reports SystemFile for data carrying the FileDrop format and Unknown for anything else.
        /// </summary>
        class FileDragHelper : DragDropHelper<DropType>
        {
            public override object GetDraggingData() { return DraggingData; }
            public override DropType GetDropType(IDataObject data)
            {
                return data.GetDataPresent(DataFormats.FileDrop) ? DropType.SystemFile : DropType.Unknown;
            }
        }

        [Fact]
        public void DragDropHelperTracksTheCurrentDrag()
        {
            var helper = new FileDragHelper();
            var data = new DataObject(DataFormats.FileDrop, new[] { "/tmp/a.cs" });
            helper.StartNewDrag(data);
            Assert.True(helper.IsDragging);
            Assert.Equal(DropType.SystemFile, helper.DropType);
            Assert.Same(data, helper.GetDraggingData());
            // Ending the drag resets DropType to None and clears the data.
            helper.EndCurrentDrag();
            Assert.False(helper.IsDragging);
            Assert.Equal(DropType.None, helper.DropType);
            Assert.Null(helper.DraggingData);
            // A DataObject built from a plain string has no FileDrop format, so the new drag is
            // Unknown.
            helper.StartNewDrag(new DataObject("text"));
            Assert.Equal(DropType.Unknown, helper.DropType);
        }
    }
}
