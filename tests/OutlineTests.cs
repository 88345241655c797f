/*
 * Exercises the outline library from whole files down to its parts. OutlineEngineFactory's C# and
 * HTML engines read a file and build a CodeOutline: a tree of Block elements with type-name
 * attributes, holding Word children. Underneath, a WordBuffer splits characters into words, Syntax
 * objects match values through sessions and operations, and OutlineBuildingAction lists edit the
 * outline. The remaining tests check navigation, cloning, attributes, text positions, the
 * CodeTimer and the OutlineTreeView that shows blocks.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zendedex;
using Zendedex.Text.Outline;
using Zendedex.Text.Outline.SyntaxItemOperations;
using Zendedex.Text.Outline.UI;
using OutlineAttribute = Zendedex.Text.Outline.Attribute;
using SessionError = Zendedex.Text.Outline.SessionError;

namespace LineCounter.Tests
{
    public class OutlineTests
    {
        /// <summary>
        /// Writes the code to a temporary file and parses it before the folder is disposed, then
        /// returns the outline.
        /// </summary>
        static CodeOutline Outline(CodeOutlineEngine engine, string name, string code)
        {
            using (var folder = new TempFolder())
                return engine.ProcessCode(folder.Write(name, code));
        }

        static Block[] Blocks(CodeElement element)
        {
            // Keeps only the Block children, skipping the Word values between them.
            return element.Items.Select(i => i.Value).OfType<Block>().ToArray();
        }

        static string TypeName(CodeElement element)
        {
            // GetFirst returns null for a missing name, so this helper is used only on blocks that
            // carry a TypeName.
            return element.Attributes.GetFirst(CSharpAttributeNames.TypeName).Value;
        }

        [Fact]
        public void CSharpOutlineNestsTypesAndBlocks()
        {
            // The source puts a '{' in a comment and another in a string; the asserts show that
            // neither opens a block, and that the method body becomes a plain "cs_block".
            var outline = Outline(OutlineEngineFactory.CSharp, "a.cs",
                "namespace A {\n  // a { in a comment\n  public class B<T> : C {\n    string s = \"{\";\n    struct S { }\n    enum E { X }\n    interface I { }\n    void M() { }\n  }\n}\n");

            var ns = Assert.Single(Blocks(outline.Root));
            Assert.Equal("cs_namespace", ns.ElementName);
            Assert.Equal("A", TypeName(ns));
            var cls = Assert.Single(Blocks(ns));
            Assert.Equal("cs_class", cls.ElementName);
            Assert.Equal("B", TypeName(cls));
            // The generic parameter is kept as its own "Generic Type" attribute, separate from the
            // name "B".
            Assert.Equal("T", cls.Attributes.GetFirst("Generic Type").Value);
            var inner = Blocks(cls);
            Assert.Equal(new[] { "cs_struct", "cs_enum", "cs_interface", "cs_block" }, inner.Select(b => b.ElementName));
            Assert.Equal(new[] { "S", "E", "I" }, inner.Take(3).Select(TypeName));
            Assert.Equal(3, cls.StartPosition.LineNumber);
            Assert.Equal(7, cls.Lines);
            // ToString(true) lists the attributes and leaves out the quoted keyword words that
            // ToString(false) prints.
            Assert.Contains("TypeName = B, Generic Type = T", outline.ToString(true));
            Assert.DoesNotContain("\"class\"", outline.ToString(true));
            Assert.Contains("\"class\"", outline.ToString(false));
        }

        [Fact]
        public void HtmlOutlineGivesOneBlockPerTagAndRejectsNestedTags()
        {
            var outline = Outline(OutlineEngineFactory.Html, "a.html", "<!DOCTYPE html>\n<p>Hi</p>\n<br/>\n");
            var blocks = Blocks(outline.Root);
            // Each tag form gets its own element name, in source order: the doctype is "common
            // block 3", <p>...</p> is "common block" and <br/> is "common block 2". The text "Hi"
            // is a word inside the <p> block.
            Assert.Equal(new[] { "common block 3", "common block", "common block 2" }, blocks.Select(b => b.ElementName));
            Assert.Contains(blocks[1].Items, i => i.Value.Code == "Hi");

            // A tag inside another tag is rejected with a parse exception rather than nested.
            Assert.Throws<CodeElementParseException>(() => Outline(OutlineEngineFactory.Html, "b.html", "<div><p>Hi</p></div>\n"));
            // Two stray '<' leave more open branches than parsers: no outline, and no overflow.
            Assert.Empty(Outline(OutlineEngineFactory.Html, "d.html", "< < ").Root.Items);

            // ProcessCode closes the file it reads.
            using (var folder = new TempFolder())
            {
                string file = folder.Write("c.html", "<br/>");
                OutlineEngineFactory.Html.ProcessCode(file);
                // Opening with FileShare.None succeeds only when no other handle to the file is
                // still open.
                new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None).Dispose();
            }
        }

        static Word[] Words(string code)
        {
            // The buffer is reset first, so characters left in the engine's buffer by an earlier
            // use are dropped. The trailing newline ends the last word so that GetAll returns it.
            var buffer = (WordBuffer)OutlineEngineFactory.CSharp.WordBuffer;
            buffer.Reset();
            foreach (char c in code)
                buffer.Buffer(c);
            buffer.Buffer('\n');
            return buffer.GetAll();
        }

        [Fact]
        public void WordBufferSplitsWordsWithPositionsAndKeepsLiteralsWhole()
        {
            var words = Words("int a=b;\n s = \"x { y\"; // c {\n");
            // Punctuation splits words even without spaces, as in "a=b;", and the quoted string,
            // with its '{' and spaces, stays one word.
            Assert.Equal(new[] { "int", "a", "=", "b", ";", "s", "=", "\"x { y\"", ";" }, words.Take(9).Select(w => w.Code));
            Assert.StartsWith("// c {", words[9].Code);
            Assert.Equal("0,1,0", words[0].StartPosition.ToString());
            Assert.Equal("2,1,2", words[0].EndPosition.ToString());
            Assert.Equal("10,2,1", words[5].StartPosition.ToString());
            // String literals and the line comment are flagged IsLiteral, and Characters of the
            // string is 7, its two quotes included.
            Assert.True(words[7].IsLiteral);
            Assert.True(words[9].IsLiteral);
            Assert.False(words[5].IsLiteral);
            Assert.Equal(7, words[7].Characters);

            ((WordBuffer)OutlineEngineFactory.CSharp.WordBuffer).Buffer('/');
            // The stray '/' just buffered is discarded by the Reset inside Words, so "a;" splits
            // cleanly.
            Assert.Equal(new[] { "a", ";" }, Words("a;").Select(w => w.Code));
        }

        [Fact]
        public void StringsEndAfterAnEvenRunOfBackslashesAndMayFollowEquals()
        {
            // In the first literal, the quote after two backslashes (an even run) ends the string.
            // In the second, three backslashes escape a quote and the next quote ends it. "b="
            // shows that a string may follow '=' with no space.
            var words = Words("a = \"c:\\\\\"; b=\"\\\\\\\"\";");
            Assert.Equal(new[] { "a", "=", "\"c:\\\\\"", ";", "b", "=", "\"\\\\\\\"\"", ";" }, words.Select(w => w.Code));

            // The same rules hold inside a full outline: the struct after the two strings is still
            // found, so neither string swallowed the code after it.
            var outline = Outline(OutlineEngineFactory.CSharp, "e.cs", "class A {\n string s = \"c:\\\\\";\n string u=\"{0}\";\n struct S { }\n}\n");
            Assert.Equal("S", TypeName(Assert.Single(Blocks(Assert.Single(Blocks(outline.Root))))));
            // In HTML, a quoted attribute value after '=' stays one word.
            var link = Assert.Single(Blocks(Outline(OutlineEngineFactory.Html, "e.html", "<a href=\"docs/x.html\">x</a>\n").Root));
            Assert.Contains(link.Items, i => i.Value.Code == "\"docs/x.html\"");

            // An unclosed string that reaches the end of the file fails with a message containing
            // "cannot be parsed".
            var ex = Assert.Throws<CodeElementParseException>(() => Outline(OutlineEngineFactory.CSharp, "u.cs", "string s = \"abc;\n"));
            Assert.Contains("cannot be parsed", ex.Message);
        }

        [Fact]
        public void WordBufferWorksWithOneOrNoLiteralSyntax()
        {
            // A quote, then zero or more values that are not a quote, then a closing quote. The
            // third constructor argument is the least count: 0 here, and 1 for the digit items
            // below.
            var quoted = new Syntax<char>(new SyntaxItem<char>(null, null, '\''),
                new SyntaxItem<char>(null, null, 0, null, null, new NotEqualOperation<char>('\'')), new SyntaxItem<char>(null, null, '\''));
            // Both buffers split on ';' and on space. Only the one given the quoted syntax keeps
            // "'b c'" as one word, and the closing space flushes the last word.
            foreach (var buffer in new[] { new WordBuffer(new[] { ';' }, new[] { ' ' }, quoted), new WordBuffer(new[] { ';' }, new[] { ' ' }) })
            {
                foreach (char c in "a 'b c';")
                    buffer.Buffer(c);
                buffer.Buffer(' ');
                Assert.Equal(buffer.LiteralSyntax.Count == 1 ? new[] { "a", "'b c'", ";" } : new[] { "a", "'b", "c'", ";" }, buffer.GetAll().Select(w => w.Code));
            }
        }

        [Fact]
        public void SyntaxMatchesGroupsOptionalItemsAndContent()
        {
            // "a" then an optional group "(" x ")" then one or more digits.
            var syntax = new Syntax<char>(
                new SyntaxItem<char>(null, null, 'a'),
                new SyntaxItem<char>(null, null, '(', GroupInformation.CreateGroupStart("g", true)),
                new SyntaxItem<char>(null, null, 'x'),
                new SyntaxItem<char>(null, null, ')', GroupInformation.CreateGroupEnd()),
                new SyntaxItem<char>(null, null, 1, null, null, new CustomOperation<char>(Digit)));
            // The optional group may be present or absent. A wrong value inside it, or a wrong
            // first value, fails the match.
            Assert.True(syntax.MatchValues('a', '(', 'x', ')', '1', '2'));
            Assert.True(syntax.MatchValues('a', '7'));
            Assert.False(syntax.MatchValues('a', '(', 'y'));
            Assert.False(syntax.MatchValues('b'));

            var end = new Syntax<char>(new SyntaxItem<char>(null, null, 'a'), new SyntaxItem<char>(null, null, 1, null, null, new CustomOperation<char>(Digit)), new SyntaxItem<char>(null, null, ';'));
            // Values are fed one at a time through a session, which answers NeedNextValue until
            // ';' completes the syntax. It then answers Finished and the session is obsoleted, so
            // another value throws, and a trailing extra value makes MatchValues fail.
            var session = end.CreateSession();
            Assert.Equal(HandleResult.NeedNextValue, end.ProcessValue(session, 'a'));
            Assert.Equal(HandleResult.NeedNextValue, end.ProcessValue(session, '5'));
            Assert.Equal(HandleResult.Finished, end.ProcessValue(session, ';'));
            Assert.True(session.Obsoleted);
            Assert.Throws<ArgumentException>(() => end.ProcessValue(session, 'a'));
            Assert.False(end.MatchValues('a', '5', ';', 'a'));

            // A content placeholder as the last item, and a nested syntax with no maximum.
            Assert.True(new Syntax<char>(new SyntaxItem<char>(null, null, 'a'), new SyntaxItem<char>("body", true)).MatchValues('a', 'b', 'c'));
            Assert.True(new Syntax<char>(new Syntax<char>(new SyntaxItem<char>(null, null, 'x'))).MatchValues('x', 'x'));

            // After SkipOptionalContents, a fresh session still accepts 'a' as its first value.
            var skipped = end.CreateSession();
            end.SkipOptionalContents(skipped);
            Assert.Equal(HandleResult.NeedNextValue, end.ProcessValue(skipped, 'a'));

            // The item may match once. It takes 'x' and 'y', then hands both back, and the syntax
            // replays them: 'x' fills the 'x' item and finishes the syntax, leaving 'y' as the
            // only unprocessed value.
            var giveBack = new GiveBack();
            ((ISyntaxItem<char>)giveBack).MaxOccurance = 1;
            var replay = new Syntax<char>(giveBack, new SyntaxItem<char>(null, null, 'x'));
            var replaySession = (Syntax<char>.SyntaxValueProcessSession)replay.CreateSession();
            Assert.Equal(HandleResult.NeedNextValue, replay.ProcessValue(replaySession, 'x'));
            Assert.Equal(HandleResult.Finished, replay.ProcessValue(replaySession, 'y'));
            Assert.Equal(new[] { 'y' }, replaySession.HistoryValues.Skip(replaySession.NotProcessedValuesStartIndex));
        }

        /// <summary>Takes two values and then hands both back, as a look-ahead item does.</summary>
        class GiveBack : Syntax<char>, IComplexSyntaxItem<char>
        {
            /// <summary>
            /// Keeps the values in its own session's HistoryValues and asks for more until two are
            /// held, then reports FinishedWithoutLastestValues.
            /// </summary>
            HandleResult IComplexSyntaxItem<char>.Match(Zendedex.Text.Outline.SessionBase session, char value, Syntax<char>.SyntaxValueProcessSession syntaxSession, Syntax<char> syntax)
            {
                var taken = ((SyntaxValueProcessSession)session).HistoryValues;
                taken.Add(value);
                return taken.Count < 2 ? HandleResult.NeedNextValue : HandleResult.FinishedWithoutLastestValues;
            }

            /// <summary>
            /// Hands back every value it took, in the order taken.
            /// </summary>
            char[] IComplexSyntaxItem<char>.GetNotProcessedValues(Zendedex.Text.Outline.SessionBase session)
            {
                return ((SyntaxValueProcessSession)session).HistoryValues.ToArray();
            }
        }

        /// <summary>
        /// A match operation written as a delegate: true for a digit, otherwise false with an
        /// UnexpectedValue error whose message is "digit".
        /// </summary>
        static bool Digit(char value, Syntax<char>.SyntaxValueProcessSession session, Syntax<char> syntax, out SessionError error)
        {
            error = char.IsDigit(value) ? null : new SessionError(OperationErrorCodes.UnexpectedValue, "digit");
            return error == null;
        }

        [Fact]
        public void SyntaxFilterNarrowsToTheSyntaxThatMatches()
        {
            var ab = new Syntax<char>(new SyntaxItem<char>(null, null, 'a'), new SyntaxItem<char>(null, null, 'b'));
            var ac = new Syntax<char>(new SyntaxItem<char>(null, null, 'a'), new SyntaxItem<char>(null, null, 'c'));
            // The filter narrows as values arrive. After 'a', both syntaxes remain, Filter returns
            // true and none is chosen. After 'c', only "ac" is left, so Filter returns false and
            // names it, and further input then throws.
            var filter = new SyntaxCollection<char> { ab, ac }.GetFilter();
            Assert.True(filter.Filter('a'));
            Assert.Null(filter.FilteredSyntax);
            Assert.False(filter.Filter('c'));
            Assert.Same(ac, filter.FilteredSyntax);
            Assert.Throws<InvalidOperationException>(() => filter.Filter('x'));

            // After Reset, a value that no syntax starts with leaves no syntax chosen and is
            // handed back unprocessed.
            filter.Reset();
            filter.Filter('x');
            Assert.Null(filter.FilteredSyntax);
            Assert.Equal(new[] { 'x' }, filter.GetNotProcessedValues());
        }

        [Fact]
        public void MatchOperationsCombineAndReportErrors()
        {
            var syntax = new Syntax<char>();
            var session = (Syntax<char>.SyntaxValueProcessSession)syntax.CreateSession();
            // The session history holds a backslash and then 'q', for BackMatchOperation to look
            // back into.
            session.HistoryValues.AddRange(new[] { '\\', 'q' });
            SessionError error;

            Assert.True(new NotEqualOperation<char>('a').Process('b', session, syntax, out error));
            Assert.False(new NotEqualOperation<char>('a').Process('a', session, syntax, out error));
            // Error messages quote the offending value, or list the excluded values joined by ", "
            // inside one pair of quotes.
            Assert.Equal("\"a\" is not expected.", error.Message);
            Assert.True(new NotInOperation<char>('a', 'b').Process('c', session, syntax, out error));
            Assert.False(new NotInOperation<char>('a', 'b').Process('b', session, syntax, out error));
            Assert.Equal("None of \"a, b\" is expected.", error.Message);
            // With a selector, values are compared by the Word's Code, so two separate Word
            // objects with code "x" match.
            Assert.True(new InOperation<Word>(w => w.Code, new Word("x")).Process(new Word("x"), null, null, out error));

            var isA = new EqualOperation<char>('a');
            var isB = new EqualOperation<char>('b');
            Assert.True(new OrOperation<char>(isA, isB).Process('b', session, syntax, out error));
            // Or fails with an error only when both operands fail, and And reports the error of
            // the operand that failed.
            Assert.False(new OrOperation<char>(isA, isB).Process('c', session, syntax, out error));
            Assert.NotNull(error);
            Assert.False(new AndOperation<char>(isA, new NotEqualOperation<char>('a')).Process('a', session, syntax, out error));
            Assert.Equal("\"a\" is not expected.", error.Message);
            // Not succeeds with a null error when its operand fails, and fails when its operand
            // succeeds.
            Assert.True(new NotOperation<char>(isA).Process('c', session, syntax, out error));
            Assert.Null(error);
            Assert.False(new NotOperation<char>(isA).Process('a', session, syntax, out error));
            // Looks one value back in the history: '\\' before 'q'.
            Assert.True(new BackMatchOperation<char>(1, new EqualOperation<char>('\\')).Process('q', session, syntax, out error));
        }

        [Fact]
        public void DefaultStatementParserHandsBackTheWordThatEndsItAtTheGivenIndex()
        {
            var engine = new CodeOutlineEngine();
            // A block parser for "{", any content, then "}". It is fed "{" and "x" so that a child
            // item can sit under an open block.
            var block = new SyntaxStatementParser<Block>("cs_block", "i",
                new SyntaxItem<Word>("i", null, new Word("{"), null), new SyntaxItem<Word>(null, true), new SyntaxItem<Word>(null, null, new Word("}"), null));
            var parentInfo = new CodeOutlineEngine.ParserInfo(new CodeOutlineEngine.ParserBranchInfo(), block, block.CreateSession());
            var parent = new Zendedex.ContainerModel.ContainerItem<CodeOutlineEngine.ParserInfo>(parentInfo);
            var actions = new OutlineBuildingActionCollection();
            block.HandleWord(parentInfo.Session, engine, new Word("{"), parent, actions);
            Assert.True(block.CanSelect(parentInfo.Session.Clone()));
            parentInfo.LastHandleResult = block.HandleWord(parentInfo.Session, engine, new Word("x"), parent, actions);
            var child = parent.Items.AddNew("child", null);

            // The default statement parser takes "x", then on "}" finishes without it.
            // GetNotProcessedValues writes the returned word at the given index 2 and returns the
            // count 1.
            var parser = new DefaultStatementParser();
            var session = parser.CreateSession();
            Assert.Equal(HandleResult.NeedNextValue, parser.HandleWord(session, engine, new Word("x"), child, actions));
            var end = new Word("}");
            Assert.Equal(HandleResult.FinishedWithoutLastestValues, parser.HandleWord(session, engine, end, child, actions));
            var values = new Word[3];
            Assert.Equal(1, parser.GetNotProcessedValues(session, values, 2));
            Assert.Same(end, values[2]);
        }

        [Fact]
        public void CodeOutlineNavigatesEditsAndClones()
        {
            var outline = new CodeOutline();
            var a = new CodeElement { Code = "a" };
            var b = new CodeElement { Code = "b" };
            var c = new CodeElement { Code = "c" };
            var a1 = new CodeElement { Code = "a1" };
            // These four calls leave a, b and c in that order at the root, with a1 as a's child.
            outline.AppendChild(a);
            outline.AppendSibling(a, c);
            outline.InsertSibling(b, a);
            outline.AppendChild(a, a1);
            Assert.Equal(new[] { "a", "b", "c" }, outline.Root.Items.Select(i => i.Value.Code));

            // Navigation moves the current item and returns false where no target exists: past the
            // last sibling, above the root, or to an element that is not in the outline.
            Assert.True(outline.MoveToFirstChild());
            Assert.Same(a, outline.CurrentItem);
            Assert.True(outline.MoveToNextSibling());
            Assert.Same(b, outline.CurrentItem);
            Assert.True(outline.MoveToLastSibling());
            Assert.False(outline.MoveToNextSibling());
            Assert.True(outline.MoveToPreviousSibling());
            Assert.True(outline.MoveToFirstSibling());
            Assert.True(outline.HasChild());
            Assert.True(outline.MoveToLastChild());
            Assert.Same(a1, outline.CurrentItem);
            Assert.True(outline.MoveToParent());
            Assert.Same(a, outline.CurrentItem);
            outline.MoveToRoot();
            Assert.False(outline.MoveToParent());
            Assert.False(outline.MoveToElement(new CodeElement()));

            // FindElement takes names from the root joined with the platform directory separator,
            // and a missing name at any level gives null.
            Assert.Same(a1, outline.FindElement(a.Name + System.IO.Path.DirectorySeparatorChar + a1.Name));
            Assert.Null(outline.FindElement("missing"));
            Assert.Null(outline.FindElement(a.Name + System.IO.Path.DirectorySeparatorChar + "missing"));

            var parsed = Outline(OutlineEngineFactory.CSharp, "a.cs", "namespace A { class B { string s = \"x\"; } }");
            // The clone of a parsed outline prints the same, keeps a CodeRoot as its root, and
            // keeps the attributes and IsLiteral flags on the copied elements.
            var parsedClone = (CodeOutline)parsed.Clone();
            Assert.Equal(parsed.ToString(true), parsedClone.ToString(true));
            Assert.IsType<CodeRoot>(parsedClone.Root);
            var clonedClass = Assert.Single(Blocks(Assert.Single(Blocks(parsedClone.Root))));
            Assert.Equal("B", TypeName(clonedClass));
            Assert.True(clonedClass.Items.Select(i => i.Value).OfType<Word>().Single(w => w.Code == "\"x\"").IsLiteral);

            outline.MoveToElement(a1);
            // The clone has a new tree whose current item is the copy of a1, managed by the clone,
            // with working parent links.
            var clone = (CodeOutline)outline.Clone();
            Assert.NotSame(outline.Root, clone.Root);
            Assert.Equal("a1", clone.CurrentItem.Value.Code);
            Assert.NotSame(a1, clone.CurrentItem);
            Assert.Same(clone, clone.CurrentItem.Manager);
            Assert.True(clone.MoveToParent());
            Assert.Equal("a", clone.CurrentItem.Value.Code);

            outline.Remove(b);
            Assert.Equal(new[] { "a", "c" }, outline.Root.Items.Select(i => i.Value.Code));
            // After Reset, navigation throws CodeOutlineNavigateException.
            outline.Reset();
            Assert.Throws<CodeOutlineNavigateException>(() => outline.HasChild());
        }

        [Fact]
        public void CodeElementCountsLinesAndCharactersAcrossLines()
        {
            var element = new CodeElement { StartPosition = new TextPosition(8, 1, 8), EndPosition = new TextPosition(20, 3, 2) };
            Assert.Equal(3, element.Lines);
            Assert.Equal(13, element.Characters);
            Assert.Equal(0, new CodeElement().Lines);
            // Elements and words with no code compare without throwing.
            Assert.True(((IEquatable<CodeElement>)new CodeElement()).Equals(new CodeElement()));
            Assert.False(((IEquatable<Word>)new Word()).Equals(new Word("a")));
        }

        [Fact]
        public void AttributeCollectionKeepsAttributesByName()
        {
            var attributes = new AttributeCollection();
            var first = new OutlineAttribute("TypeName", "A");
            attributes.Add(first);
            // Attributes that share a name are all kept and returned in the order added. An
            // unknown name gives an empty list from Get and null from GetFirst.
            attributes.Add(new OutlineAttribute("TypeName", "B"));
            attributes.Add(new OutlineAttribute("Modifiers", "public"));
            Assert.Equal(3, attributes.Count);
            Assert.Equal(new[] { "A", "B" }, attributes["TypeName"].Select(x => x.Value));
            Assert.Same(first, attributes.GetFirst("TypeName"));
            Assert.Empty(attributes.Get("none"));
            Assert.Null(attributes.GetFirst("none"));

            Assert.False(attributes.Remove("none"));
            // Removing by name drops every attribute with that name, so the count goes from 3 to
            // 1. Removing the same instance a second time returns false, and afterwards no names
            // remain.
            Assert.True(attributes.Remove("TypeName"));
            Assert.Equal(1, attributes.Count);
            var modifiers = attributes.GetFirst("Modifiers");
            Assert.True(attributes.Remove(modifiers));
            Assert.False(attributes.Remove(modifiers));
            Assert.Null(attributes.GetFirst("Modifiers"));
            Assert.False(attributes.ContainsKey("Modifiers"));
            Assert.Empty(attributes.Names);
        }

        [Fact]
        public void OutlineBuildingActionsBuildTheOutline()
        {
            var outline = new CodeOutline();
            var block = new Block();
            var word = new Word("x");
            var actions = new OutlineBuildingActionCollection();
            // Actions are queued and run in order by PerformAll. AppendChildAndMove makes the
            // block current, so the attribute and the word go to it; AppendChild does not move,
            // and MoveToParent returns to the root.
            actions.Add(OutlineBuildingActionName.MoveToRoot);
            actions.Add(OutlineBuildingActionName.AppendChildAndMove, block);
            actions.Add(OutlineBuildingActionName.AppendAttribute, new OutlineAttribute("TypeName", "T"));
            actions.Add(OutlineBuildingActionName.AppendChild, word);
            actions.Add(OutlineBuildingActionName.MoveToParent);
            actions.PerformAll(outline);

            Assert.Same(outline.Root, outline.CurrentItem);
            Assert.Same(block, outline.Root.Items[0]);
            Assert.Equal("T", TypeName(block));
            Assert.Same(word, block.Items[0]);
            Assert.Equal("AppendChild, Element=[null]", new OutlineBuildingAction(OutlineBuildingActionName.AppendChild).ToString());
            // An action name outside the enum's members throws when the action is performed.
            Assert.Throws<ArgumentOutOfRangeException>(() => new OutlineBuildingAction((OutlineBuildingActionName)99).Perform(outline));
        }

        [Fact]
        public void TextPositionTrackerCountsColumnsFromZeroOnEveryLine()
        {
            var tracker = new TextPositionTracker();
            tracker.Track('a');
            // Positions print as index, line, column, with columns counted from 0. One Untrack
            // from the first character gives -1,1,-1, and a second Untrack leaves it there.
            Assert.Equal("0,1,0", tracker.GetCurrentPosition().ToString());
            tracker.Untrack();
            Assert.Equal("-1,1,-1", tracker.GetCurrentPosition().ToString());
            tracker.Untrack();
            Assert.Equal("-1,1,-1", tracker.GetCurrentPosition().ToString());
            foreach (char c in "ab\ncd")
                tracker.Track(c);
            Assert.Equal("4,2,1", tracker.GetCurrentPosition().ToString());
            tracker.Untrack(2);
            Assert.Equal("2,1,2", tracker.GetCurrentPosition().ToString());
            tracker.Track('c');
            Assert.Equal("3,2,0", tracker.GetCurrentPosition().ToString());
            tracker.MarkCurrentPosition();
            Assert.True(tracker.HasPositionMarked);
            Assert.Equal("3,2,0", tracker.GetMarkedPosition().ToString());
        }

        [Fact]
        public void CodeTimerMeasuresNamedSpans()
        {
            var timer = new CodeTimer();
            timer.Start("parse");
            // Get before End throws. The 20 ms sleep is checked against 15 ms, and starting a name
            // that is already in use throws ArgumentException.
            Assert.Throws<InvalidOperationException>(() => timer.Get("parse"));
            System.Threading.Thread.Sleep(20);
            timer.End("parse");
            Assert.True(timer.Get("parse") >= TimeSpan.FromMilliseconds(15));
            Assert.Equal(new[] { "parse" }, timer.GetNames());
            Assert.Throws<ArgumentException>(() => timer.Start("parse"));
        }

        [Fact]
        public void OutlineTreeViewShowsBlocksAndHidesWords()
        {
            var outline = Outline(OutlineEngineFactory.CSharp, "a.cs", "namespace A { class B { } }");
            using (var view = new OutlineTreeView())
            {
                // Nodes show "[element name] type name", and only blocks become nodes, so the
                // namespace's single child node is the class rather than one of its words.
                view.ShowManagerItems(outline);
                var ns = Assert.Single(view.Nodes.Cast<TreeNode>());
                Assert.Equal("[cs_namespace] A", ns.Text);
                Assert.Equal("[cs_class] B", Assert.Single(ns.Nodes.Cast<TreeNode>()).Text);
            }
        }
    }
}
