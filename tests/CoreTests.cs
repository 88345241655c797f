/*
 * Exercises the container model and its helpers through their public behaviour.
 * ContainerItemManager keeps a tree of named items under a root whose paths start with "$root$"
 * and use the manager's separator: a backslash by default, "/" when one is given, and "|" for
 * LocalFileListManager. It raises events for adds, moves, removals, selection and resets, and
 * keeps its current items consistent as the tree changes. The file model fills folder items lazily
 * from disk inside a TempFolder, and the other test classes check the keyed collections, the ID
 * generator and the static helpers one behaviour at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zendedex;
using Zendedex.Collections;
using Zendedex.ContainerModel;
using Zendedex.ContainerModel.FileModel;
using Zendedex.Utilities;

namespace LineCounter.Tests
{
    public class ContainerModelTests
    {
        /// <summary>
        /// Projects items to their names so that their order can be compared with a plain array.
        /// </summary>
        static string[] Names(IEnumerable<IContainerItem<string>> items)
        {
            return items.Select(i => i.Name).ToArray();
        }

        [Fact]
        public void ManagerBuildsMovesRemovesSelectsAndResetsItems()
        {
            var manager = new ContainerItemManager<string>();
            var events = new List<string>();
            // Each handler appends a short line, so the expected list below checks both which
            // events fire and in what order.
            manager.ItemAdded += (s, e) => events.Add("added " + e.Item.Name);
            manager.ItemMoved += (s, e) => events.Add("moved " + e.Item.Name + " from " + e.OriginalParent.Name);
            manager.ItemRemoved += (s, e) => events.Add("removed " + e.Item.Name);
            manager.CurrentItemsChanged += (s, e) => events.Add("current " + (manager.CurrentItem == null ? "none" : manager.CurrentItem.Name));
            manager.Reseted += (s, e) => events.Add("reset");

            // AddNew takes the name first and the value second, the reverse of the ContainerItem
            // constructor used below, whose last argument is the name.
            var a = manager.Root.Items.AddNew("a", "A");
            var b = manager.Root.Items.AddNew("b", "B");
            // AddItem places an item by its parent's path. Insert at index 0 then puts "z" before
            // "a" and "b", yet its added event is still logged last, in call order.
            manager.AddItem(new ContainerItem<string>("A1", true, "a1"), "$root$\\a");
            manager.Root.Items.Insert(0, new ContainerItem<string>("Z", true, "z"));
            Assert.Equal(new[] { "z", "a", "b" }, Names(manager.Root.Items));
            Assert.Equal("A1", manager.GetItem("$root$\\a\\a1").Value);
            Assert.Same(a.Items, manager.GetSubItemCollection("$root$\\a"));
            // An unknown path throws rather than returning null.
            Assert.Throws<ContainerItemNotFoundException>(() => manager.GetItem("$root$\\missing"));

            manager.CurrentItem = a;
            // After the move, the item's path follows its new parent as "$root$\b\a1". The event
            // log shows a single moved event naming the old parent, not a removal followed by an
            // add.
            manager.MoveItem("$root$\\a\\a1", "$root$\\b");
            Assert.Equal("$root$\\b\\a1", b.Items["a1"].ItemPath);
            // Removing "b", which is not current, keeps "a" current and raises no current-items
            // event.
            manager.RemoveItem(b);
            Assert.Same(a, manager.CurrentItem);
            Assert.Equal(new[] { "added a", "added b", "added a1", "added z", "current a", "moved a1 from a", "removed b" }, events);

            // Several current items are accepted only while MultiCurrentItems is true. With it
            // off, any array of two throws InvalidOperationException, even when both entries are
            // the same item, and an item that is not in the tree throws ArgumentException.
            manager.MultiCurrentItems = true;
            manager.CurrentItems = new[] { a, manager.Root.Items["z"] };
            Assert.Equal(2, manager.CurrentItems.Length);
            manager.MultiCurrentItems = false;
            Assert.Throws<InvalidOperationException>(() => manager.CurrentItems = new[] { a, a });
            Assert.Throws<ArgumentException>(() => manager.CurrentItem = new ContainerItem<string>("x"));

            events.Clear();
            // Reset empties the root and clears the selection while raising only the Reseted
            // event, with no per-item removed or current events.
            manager.Reset();
            Assert.Empty(manager.Root.Items);
            Assert.Null(manager.CurrentItem);
            Assert.Equal(new[] { "reset" }, events);
        }

        [Fact]
        public void CloneCopiesTheTreeAndFindsTheSelectionInTheCopy()
        {
            var manager = new ContainerItemManager<string>();
            var a = manager.Root.Items.AddNew("a", "A");
            a.Items.AddNew("a1", "A1");
            manager.CurrentItem = a.Items["a1"];

            // The clone holds its own copy of the tree. Its root points back at the clone, and its
            // current item is the copy found at the same path, not the original object.
            var clone = (ContainerItemManager<string>)manager.Clone();
            Assert.Same(clone, clone.Root.Manager);
            Assert.NotSame(manager.CurrentItem, clone.CurrentItem);
            Assert.Same(clone.GetItem("$root$\\a\\a1"), clone.CurrentItem);
            Assert.Equal("A1", clone.CurrentItem.Value);
        }

        [Fact]
        public void IndexerSetterKeepsThePosition()
        {
            var manager = new ContainerItemManager<string>();
            foreach (var name in new[] { "a", "b", "c" })
                manager.Root.Items.AddNew(name, name);
            // Setting by index swaps the item in place, so "x" stays at position 0 and gets the
            // root as its parent.
            manager.Root.Items[0] = new ContainerItem<string>("x", true, "x");
            Assert.Equal(new[] { "x", "b", "c" }, Names(manager.Root.Items));
            Assert.Same(manager.Root, manager.Root.Items["x"].Parent);
        }

        [Fact]
        public void RemovingAParentDropsEveryCurrentItemUnderIt()
        {
            var manager = new ContainerItemManager<string>();
            var a = manager.Root.Items.AddNew("a", "A");
            var b = manager.Root.Items.AddNew("b", "B");
            var a1 = a.Items.AddNew("a1", "A1");
            // Removing an ancestor of the single current item leaves no current item.
            manager.CurrentItem = a1;
            manager.RemoveItem(a);
            Assert.Null(manager.CurrentItem);

            a = manager.Root.Items.AddNew("a", "A");
            a1 = a.Items.AddNew("a1", "A1");
            // In multi-selection, only the current items under the removed branch are dropped:
            // here "a1" goes and "b" stays. ItemRemoved fires once, for "a", and not for each
            // descendant.
            manager.MultiCurrentItems = true;
            manager.CurrentItems = new[] { a1, b };
            var removed = new List<string>();
            manager.ItemRemoved += (s, e) => removed.Add(e.Item.Name);
            manager.RemoveItem(a);
            Assert.Equal(new[] { b }, manager.CurrentItems);
            Assert.Equal(new[] { "a" }, removed);
        }

        [Fact]
        public void AddedAndInsertedItemsAreIndexedAndConfiguredAsTheManagerNamesThem()
        {
            // With "/" as the separator, a name that contains it is stored without it, so "x/y" is
            // found as "$root$/xy".
            var manager = new ContainerItemManager<string>("/");
            manager.Root.Items.AddNew("x/y", "XY");
            Assert.Equal("XY", manager.GetItem("$root$/xy").Value);

            var s = new ContainerItem<string>("S", true, "s");
            var c = s.Items.AddNew("c", "C");
            // The paths are compared after turning backslashes into slashes, so the check holds
            // whichever separator items outside a manager use.
            Assert.Equal("s/c", c.ItemPath.Replace('\\', '/'));
            var d = c.Items.AddNew("d", "D");
            Assert.Equal("s/c/d", d.ItemPath.Replace('\\', '/'));
            // Giving the top item a parent re-roots every descendant path, so "s/c/d" becomes
            // "p/s/c/d".
            s.Parent = new ContainerItem<string>("P", true, "p");
            Assert.Equal("p/s/c/d", d.ItemPath.Replace('\\', '/'));
            // Once inserted under the manager's root, the descendants take the manager and its
            // "$root$/" prefix, and "p" no longer appears in their paths.
            manager.Root.Items.Insert(0, s);
            Assert.Same(manager, c.Manager);
            Assert.Equal("$root$/s/c", c.ItemPath);
        }

        [Fact]
        public void RefusedAddsLeaveTheCollectionsAsTheyWere()
        {
            var manager = new ContainerItemManager<string>();
            manager.Root.Items.AddNew("a", "A");
            // Duplicate names are refused by both AddNew and Insert. The checks that follow show
            // that nothing of the refused items remains in the list, in the path lookup or in a
            // clone.
            Assert.Throws<ArgumentException>(() => manager.Root.Items.AddNew("a", "other"));
            Assert.Throws<ArgumentException>(() => manager.Root.Items.Insert(0, new ContainerItem<string>("other", true, "a")));
            Assert.Equal(new[] { "a" }, Names(manager.Root.Items));
            Assert.Equal("A", manager.GetItem("$root$\\a").Value);
            Assert.Single(((ContainerItemManager<string>)manager.Clone()).Root.Items);
            // Remove with a different object that only shares the name "a" returns false and keeps
            // the stored item.
            Assert.False(manager.Root.Items.Remove(new ContainerItem<string>("other", true, "a")));
            Assert.Equal("A", manager.Root.Items["a"].Value);

            var collection = new NamedObjectCollection<LocalFile>();
            // The collection keys files by name alone, so "/y/b" collides with "/x/b" and the
            // first file stays.
            collection.Add(new LocalFile("/x/b"));
            Assert.Throws<ArgumentException>(() => collection.Add(new LocalFile("/y/b")));
            Assert.Single(collection);
            Assert.Equal(new[] { "/x/b" }, collection.ToArray().Select(f => f.FileFullName));

            var dictionary = new TagDictionary<string, string>();
            // A null tag makes Add throw ArgumentNullException, and afterwards neither the value
            // nor the tag "odd" is stored.
            Assert.Throws<ArgumentNullException>(() => dictionary.Add("one", "odd", null));
            Assert.Empty(dictionary.GetValues());
            Assert.False(dictionary.ContainsTag("odd"));
            Assert.False(dictionary.Remove("one"));
        }

        [Fact]
        public void IsContainerMatchesWholePathParts()
        {
            var manager = new ContainerItemManager<string>();
            // Containment compares whole path parts: "$root$\Ab" starts with "$root$\A" as text
            // but is not under it, while a path counts as containing itself.
            Assert.True(manager.IsContainer("$root$\\A", "$root$\\A"));
            Assert.True(manager.IsContainer("$root$\\A", "$root$\\A\\B"));
            Assert.False(manager.IsContainer("$root$\\A", "$root$\\Ab"));
        }
    }

    public class FileModelTests
    {
        /// <summary>
        /// Wraps a folder in an item named "top" and turns on late loading only after adding the
        /// item to the manager, the same order MainForm uses.
        /// </summary>
        internal static IContainerItem<LocalFile> Import(LocalFileListManager manager, string path)
        {
            var item = new ContainerItem<LocalFile>(new LocalDirectory(path), true, "top");
            manager.Root.Items.Add(item);
            item.Items.LateLoadEnabled = true;
            return item;
        }

        [Fact]
        public void LocalFileListManagerLateLoadsFoldersAndFiles()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("a.cs", "a");
                folder.Write("sub/b.cs", "b");
                var manager = new LocalFileListManager(false);
                var top = Import(manager, folder.Path);

                // The count of two ("a.cs" and "sub") is known while late loading is still
                // unfinished.
                Assert.Equal(2, top.Items.Count);
                Assert.False(top.Items.LateLoadFinished);
                // LocalFileListManager joins path parts with "|". Looking up the nested file loads
                // what the path needs but not everything, as the next checks show.
                var file = manager.GetItem("$root$|top|sub|b.cs");
                Assert.Equal(Path.Combine(folder.Path, "sub", "b.cs"), file.Value.FileFullName);
                // Changing FileFullName also updates Name to the new file name.
                file.Value.FileFullName = Path.Combine(folder.Path, "sub", "c.cs");
                Assert.Equal("c.cs", file.Value.Name);
                Assert.IsType<LocalDirectory>(top.Items["sub"].Value);
                Assert.False(top.Items.LateLoadFinished);
                // Enumerating the whole collection loads the rest, after which LateLoadFinished
                // turns true.
                Assert.Equal(new[] { "a.cs", "sub" }, top.Items.Select(i => i.Name));
                Assert.True(top.Items.LateLoadFinished);
                // Adding an item with a null value to a late-loaded folder is refused with a plain
                // Exception.
                Assert.Throws<Exception>(() => top.Items.AddNew("x", null));
            }
        }

        [Fact]
        public void LateLoadedFoldersAreMovedAndRemovedWhole()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("sub/b.cs", "b");
                // a.txt stays unloaded, so the move meets an empty slot.
                folder.Write("a.txt", "a");
                var manager = new LocalFileListManager(false);
                var top = Import(manager, folder.Path);
                var box = manager.Root.Items.AddNew("box", null);
                // Reading "sub" by name loads it, so its first entry is "b.cs".
                Assert.Equal("b.cs", top.Items["sub"].Items[0].Name);

                // The whole folder item moves under "box" with late loading still on, and its
                // nested file is then reached through the new path.
                manager.MoveItem(top, box);
                Assert.True(top.Items.LateLoadEnabled);
                Assert.Equal("b.cs", manager.GetItem("$root$|box|top|sub|b.cs").Name);
                var added = new List<string>();
                // This handler is attached after the move, so adding "other" raises ItemAdded
                // once, for that item.
                manager.ItemAdded += (s, e) => added.Add(e.Item.Name);
                manager.Root.Items.AddNew("other", null);
                Assert.Equal(new[] { "other" }, added);

                // Removing "box" takes the moved folder with it, leaving only "other" at the root.
                manager.RemoveItem(box);
                Assert.Equal(new[] { "other" }, manager.Root.Items.Select(i => i.Name));
                Assert.False(manager.Root.Items.Contains("box"));
                var second = Import(manager, folder.Path);
                // Only the first entry is loaded before removal, and the partly loaded item is
                // still removed whole.
                second.Items.EnsureLoaded(0, 1);
                manager.RemoveItem(second);
                Assert.Single(manager.Root.Items);
            }
        }

        [Fact]
        public void WithoutAutoLoadingItemsWaitForEnsureLoaded()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("a.cs", "a");
                folder.Write("b.cs", "b");
                // With AutoEnsureSubItemsLoaded off, any access to an entry not yet loaded,
                // whether by name, index or enumeration, throws InvalidOperationException until
                // EnsureLoaded has brought that entry in.
                var manager = new LocalFileListManager(false) { AutoEnsureSubItemsLoaded = false };
                var top = Import(manager, folder.Path);

                Assert.Throws<InvalidOperationException>(() => top.Items["a.cs"]);
                Assert.Throws<InvalidOperationException>(() => top.Items.ToList());
                // Loading "a.cs" by name places it at index 0. Index 1 still throws until
                // EnsureLoaded(0, 2) loads the remainder, after which the load counts as finished.
                top.Items.EnsureLoaded("a.cs");
                Assert.Equal("a.cs", top.Items[0].Name);
                Assert.Throws<InvalidOperationException>(() => top.Items[1]);
                top.Items.EnsureLoaded(0, 2);
                Assert.True(top.Items.LateLoadFinished);
            }
        }

        [Fact]
        public void NonGenericEnumerationLoadsItems()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("a.cs", "a");
                var top = Import(new LocalFileListManager(false), folder.Path);
                var names = new List<string>();
                // The collection is cast to the non-generic IEnumerable to check that this path
                // also loads the entries.
                foreach (IContainerItem<LocalFile> item in (IEnumerable)top.Items)
                    names.Add(item.Name);
                Assert.Equal(new[] { "a.cs" }, names);
            }
        }

        [Fact]
        public void DrivesAreListedWhenAsked()
        {
            // With true, the root lists drives under late loading, and the root entry "/" is
            // expected among them; the parameterless constructor leaves late loading off for the
            // root.
            var manager = new LocalFileListManager(true);
            Assert.True(manager.Root.Items.LateLoadEnabled);
            Assert.Contains("/", manager.Root.Items.Select(i => i.Name));
            Assert.False(new LocalFileListManager().Root.Items.LateLoadEnabled);
        }
    }

    public class CollectionTests
    {
        [Fact]
        public void NamedObjectCollectionKeepsInsertionOrder()
        {
            var collection = new NamedObjectCollection<LocalFile>();
            var a = new LocalFile("/x/a");
            // After removing "a" and adding "d", enumeration, ToArray and indexes all give b, c, d
            // in insertion order, and an unknown name gives null.
            collection.Add(a);
            collection.Add(new LocalFile("/x/b"));
            collection.Add(new LocalFile("/x/c"));
            collection.Remove(a);
            collection.Add(new LocalFile("/x/d"));

            Assert.Equal("c", collection["c"].Name);
            Assert.Null(collection["a"]);
            Assert.Equal("d", collection[2].Name);
            Assert.Equal(new[] { "b", "c", "d" }, collection.Select(f => f.Name));
            Assert.Equal(new[] { "b", "c", "d" }, collection.ToArray().Select(f => f.Name));
            // Removing "/y/c", which only shares the name "c", returns false and keeps the stored
            // file. Adding "/y/b" throws because the name "b" is already taken.
            Assert.False(collection.Remove(new LocalFile("/y/c")));
            Assert.Equal("c", collection["c"].Name);
            Assert.Throws<ArgumentException>(() => collection.Add(new LocalFile("/y/b")));
        }

        [Fact]
        public void TagDictionaryFindsValuesByTag()
        {
            var dictionary = new TagDictionary<string, string>();
            // Add takes the value and then its tags. One value can carry several tags, and
            // GetValues lists a tag's values in the order they were added.
            dictionary.Add("one", "odd", "small");
            dictionary.Add("two", "even", "small");
            dictionary.Add("three", "odd");

            Assert.Equal(new[] { "one", "three" }, dictionary.GetValues("odd"));
            Assert.Equal("one", dictionary.GetFirstValue("small"));
            Assert.Equal("two", dictionary.GetLastValue("small"));
            // An unknown tag makes GetFirstValue throw IndexOutOfRangeException instead of
            // returning null.
            Assert.Throws<IndexOutOfRangeException>(() => dictionary.GetFirstValue("none"));
            // Removing a value takes it out of every tag. RemoveByTag then returns 1 for "odd"
            // because only "three" is left under that tag, and the emptied tag disappears.
            Assert.True(dictionary.Remove("one"));
            Assert.Equal(new[] { "two" }, dictionary.GetValues("small"));
            Assert.Equal(1, dictionary.RemoveByTag("odd"));
            Assert.False(dictionary.ContainsTag("odd"));
            Assert.Equal(new[] { "two" }, dictionary.GetValues());
        }

        [Fact]
        public void TwoWayDictionaryMapsBothWays()
        {
            var dictionary = new TwoWayDictionary<string, string>();
            dictionary.Add("k1", "v1");
            dictionary["k2"] = "v2";
            Assert.Equal("k1", dictionary.GetKey("v1"));
            Assert.Equal("v2", dictionary["k2"]);
            // Values must be unique as well as keys, so adding "v1" under a second key throws.
            Assert.Throws<ArgumentException>(() => dictionary.Add("k3", "v1"));
            // Reassigning a key frees its old value, so "v2" no longer maps back. Assigning a
            // value held by another key throws, while setting a key to the value it already has is
            // allowed.
            dictionary["k2"] = "v3";
            string key;
            Assert.False(dictionary.TryGetKey("v2", out key));
            Assert.Equal("k2", dictionary.GetKey("v3"));
            Assert.Throws<ArgumentException>(() => dictionary["k2"] = "v1");
            dictionary["k1"] = "v1";
            Assert.Equal("v3", dictionary["k2"]);
            Assert.Equal("k1", dictionary.GetKey("v1"));

            // A null value can be stored and then removed by its key.
            dictionary["k4"] = null;
            Assert.True(dictionary.Remove("k4"));
            Assert.False(dictionary.ContainsKey("k4"));
            // Removing a pair needs both the key and its current value; a wrong value leaves the
            // entry in place.
            Assert.False(dictionary.Remove(new KeyValuePair<string, string>("k1", "other")));
            Assert.True(dictionary.ContainsKey("k1"));
            Assert.True(dictionary.Remove(new KeyValuePair<string, string>("k1", "v1")));
            Assert.False(dictionary.TryGetKey("v1", out key));
        }

        class P { }
        class Q : P { }
        /// <summary>
        /// Overrides only GetHashCode, so two instances are unequal but share the hash code 1.
        /// </summary>
        class SameHash : P { public override int GetHashCode() { return 1; } }

        [Fact]
        public void TypedDataCollectionGroupsItemsByExactType()
        {
            // Items are grouped by their exact runtime type: Get<P>() returns p1 and p2 but not
            // the Q instance.
            var collection = new TypedDataCollection<P>();
            P p1 = new P(), p2 = new P();
            Q q = new Q();
            collection.Add(p1);
            collection.Add(p2);
            collection.Add(q);
            // The same instance cannot be added twice.
            Assert.Throws<ArgumentException>(() => collection.Add(p1));
            Assert.Equal(new[] { p1, p2 }, collection.Get<P>());
            Assert.Same(q, collection.GetFirst<Q>());
            Assert.Same(q, collection.GetFirst(typeof(Q)));
            Assert.Null(collection.Get<Q>().FirstOrDefault(x => x != q));

            // Once the last Q is removed, Get<Q>() returns null instead of an empty sequence, and
            // Count drops to the two P items.
            collection.Remove(q);
            Assert.False(collection.Contains<Q>());
            Assert.False(collection.Contains(typeof(Q)));
            Assert.Null(collection.Get<Q>());
            Assert.Equal(2, collection.Count);

            // Unequal items that share a hash code are kept and removed apart.
            SameHash h1 = new SameHash(), h2 = new SameHash();
            collection.Add(h1);
            collection.Add(h2);
            Assert.True(collection.Remove(h1));
            Assert.Same(h2, Assert.Single(collection.Get<SameHash>()));

            // Passing true allows only one item per type, so a second P throws
            // TypeExistsException.
            var single = new TypedDataCollection<P>(true);
            single.Add(p1);
            Assert.Throws<TypeExistsException>(() => single.Add(p2));
        }

        [Fact]
        public void CommonIDGeneratorCountsPerPrefix()
        {
            // Each id is the prefix, an underscore and a per-prefix counter that starts at 1. With
            // no prefix or a null prefix, the counter is shared and the id is the bare number.
            var generator = new CommonIDGenerator();
            Assert.Equal("btn_1", generator.Generate("btn"));
            Assert.Equal("btn_2", generator.Generate("btn"));
            Assert.Equal("1", generator.Generate());
            Assert.Equal("2", generator.Generate(null));
            // Instance returns the same object on every access.
            Assert.Same(CommonIDGenerator.Instance, CommonIDGenerator.Instance);
        }
    }

    /// <summary>
    /// A serializable class with one field, used as the object for CloneObject to copy.
    /// </summary>
    [Serializable]
    public class Plain
    {
        public string Text;
    }

    /// <summary>
    /// Inherited is true, so a lookup that follows inheritance finds this attribute on MarkedChild.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class MarkAttribute : System.Attribute { }

    public interface IMarked { }

    [Mark]
    public class Marked : IMarked { }

    public class MarkedChild : Marked { }

    public enum Color { Red, Green }

    public class HelperTests
    {
        [Fact]
        public void UtilityClonesHashesAndKeysObjects()
        {
            // CloneObject's copy keeps the field value, and a null argument throws
            // ArgumentNullException.
            var copy = Utility.CloneObject(new Plain { Text = "x" });
            Assert.Equal("x", copy.Text);
            Assert.Equal(new List<int> { 1 }, Utility.CloneObject(new List<int> { 1 }));
            Assert.Throws<ArgumentNullException>(() => Utility.CloneObject<Plain>(null));
            // CreateHashCode gives the same result for the same parts, null included, and does not
            // just join the parts: ("a", "b") differs from ("ab").
            Assert.Equal(Utility.CreateHashCode("a", 1, null), Utility.CreateHashCode("a", 1, null));
            Assert.NotEqual(Utility.CreateHashCode("a", "b"), Utility.CreateHashCode("ab"));
            // GetKey of a string is that string's own hash code.
            Assert.Equal("s".GetHashCode(), Utility.GetKey("s"));
        }

        [Fact]
        public void StringAndCollectionHelpersAndGuard()
        {
            // Backslashes are doubled, the quote gets a backslash in front of it, and the newline
            // becomes a backslash followed by n.
            Assert.Equal("a\\\\b\\\"c\\n", StringHelper.ConvertBackslashedCharacters("a\\b\"c\n"));
            Assert.Equal(1, CollectionHelper.GetFirstItem(new[] { 1, 2 }));
            Assert.Equal(new[] { 2 }, CollectionHelper.IntersectCollection(new[] { 1, 2 }, new[] { 2, 3 }));
            // NotIn keeps the items of the first collection that are not in the second, and
            // ArrayEquals is order-sensitive.
            Assert.Equal(new[] { 1 }, CollectionHelper.NotIn(new[] { 1, 2 }, new[] { 2, 3 }));
            Assert.True(CollectionHelper.ArrayEquals(new[] { 1, 2 }, new[] { 1, 2 }));
            Assert.False(CollectionHelper.ArrayEquals(new[] { 1, 2 }, new[] { 2, 1 }));
            // With true, empty entries are skipped when joining, so no doubled separator appears.
            Assert.Equal("a;b", CollectionHelper.ToString(new[] { "a", "", "b" }, ";", true));
            Assert.Equal("a;;b", CollectionHelper.ToString((IEnumerable)new[] { "a", "", "b" }, ";", false));
            Assert.Throws<ArgumentNullException>(() => Guard.ThrowIfArgumentNull("x", null));
            // Both an empty string and Guid.Empty count as empty, and a non-empty value passes
            // without throwing.
            Assert.Throws<ArgumentNullException>(() => Guard.ThrowIfArgumentEmptyOrNull("x", ""));
            Assert.Throws<ArgumentNullException>(() => Guard.ThrowIfArgumentEmptyOrNull("x", Guid.Empty));
            Guard.ThrowIfArgumentEmptyOrNull("x", "ok");
        }

        [Fact]
        public void AssemblyLoadHelperFindsTypesAttributesAndEnumFields()
        {
            var assembly = typeof(HelperTests).Assembly;
            Assert.NotNull(AssemblyLoadHelper.GetAttribute<MarkAttribute>(typeof(MarkedChild), true));
            Assert.Null(AssemblyLoadHelper.GetAttribute<MarkAttribute>(typeof(MarkedChild), false));
            // A search by interface finds both the marked class and its child. A search by base
            // type leaves out the base class itself. With the attribute and inherit false, only
            // the class that carries the attribute directly matches.
            Assert.Equal(new[] { typeof(Marked), typeof(MarkedChild) }, AssemblyLoadHelper.FindTypes(assembly, typeof(IMarked), null, null, false).OrderBy(t => t.Name));
            Assert.Equal(new[] { typeof(MarkedChild) }, AssemblyLoadHelper.FindTypes(assembly, null, typeof(Marked), typeof(MarkAttribute), true));
            Assert.Equal(new[] { typeof(Marked) }, AssemblyLoadHelper.FindTypes(assembly, typeof(IMarked), null, typeof(MarkAttribute), false));
            // Enum fields come back in declaration order.
            Assert.Equal(new[] { "Red", "Green" }, AssemblyLoadHelper.GetEnumValueFields(typeof(Color)).Select(f => f.Name));
        }

        [Fact]
        public void FileHelperCreatesFoldersMapsPathsAndListsByPatterns()
        {
            using (var folder = new TempFolder())
            {
                string target = Path.Combine(folder.Path, "new", "file.txt");
                // EnsureDirectoryExists is given a file path and returns false when it had to
                // create the file's folder, then true once that folder exists; a bare file name
                // counts as existing.
                Assert.False(FileHelper.EnsureDirectoryExists(target));
                Assert.True(FileHelper.EnsureDirectoryExists(target));
                Assert.True(Directory.Exists(Path.Combine(folder.Path, "new")));
                Assert.True(FileHelper.EnsureDirectoryExists("file.txt"));

                folder.Write("a.cs", "");
                folder.Write("a.txt", "");
                folder.Write("b.txt", "");
                folder.Write("sub/c.cs", "");
                // Several patterns are combined: "*.txt" and "a*" give a.cs, a.txt and b.txt, with
                // a.txt appearing once.
                var files = FileHelper.GetFiles(folder.Path, SearchOption.TopDirectoryOnly, "*.txt", "a*");
                Assert.Equal(new[] { "a.cs", "a.txt", "b.txt" }, files.Cast<string>().Select(Path.GetFileName).OrderBy(n => n));
                // With AllDirectories, "*.cs" also finds sub/c.cs. With no pattern, the count is
                // the three top-level files.
                Assert.Equal(2, FileHelper.GetFiles(folder.Path, SearchOption.AllDirectories, "*.cs").Count);
                Assert.Equal(3, FileHelper.GetFiles(folder.Path).Count);
                // The two top-level folders are "new", made above, and "sub"; the pattern "s*"
                // keeps only "sub".
                Assert.Equal(2, FileHelper.GetDirectories(folder.Path, SearchOption.TopDirectoryOnly).Count);
                Assert.Equal(1, FileHelper.GetDirectories(folder.Path, SearchOption.TopDirectoryOnly, "s*").Count);
                // MapPath drops the leading backslash and combines the rest with the current
                // directory.
                Assert.Equal(Path.Combine(Environment.CurrentDirectory, "data"), FileHelper.MapPath("\\data"));
            }
        }
    }
}
