/*
 * Builds and caches outline engines for C# and HTML text. Each engine pairs a WordBuffer with an
 * ordered list of word-level statement parsers. The WordBuffer uses separator and blank sets to
 * split characters into words, and its character-level syntaxes keep string literals and comments
 * together. The parsers describe the blocks to outline. The CSharp and Html properties build their
 * engine on first read, store it in a shared static dictionary under a fixed name, and return that
 * same instance afterwards; GetEngine reads the same dictionary. IsEscaped and
 * WordToStringConverter are callbacks handed to match operations while the engines are built.
 */
using System;
using System.Collections.Generic;
using Zendedex.Text.Outline.SyntaxItemOperations;

namespace Zendedex.Text.Outline
{
    /// <summary>
    /// Holds only static members, so every caller shares the engines held in one dictionary.
    /// </summary>
    public sealed class OutlineEngineFactory
    {
        /// <summary>
        /// Key under which the CSharp property stores its engine; GetEngine with this text returns
        /// that engine only after the property has been read once.
        /// </summary>
        private static readonly string CSharpEngineName = "CSharp";
        /// <summary>
        /// Key under which the Html property stores its engine.
        /// </summary>
        private static readonly string HtmlEngineName = "Html";
        /// <summary>
        /// Cache of built engines keyed by name. Only the two properties add to it, so GetEngine
        /// returns null for any other name, or for these names before the matching property is
        /// first read.
        /// </summary>
        private static Dictionary<string, CodeOutlineEngine> engines = new Dictionary<string, CodeOutlineEngine>();

        public static CodeOutlineEngine CSharp
        {
            get
            {
                // A cache miss here is the only path that builds a C# engine; later reads return
                // the same object, along with the StatementParsers list it carries.
                CodeOutlineEngine engine = GetEngine(CSharpEngineName);
                if (engine == null)
                {
                    engine = CreateCSharpEngine();
                    // Reached only after GetEngine found no entry under this name, so the key is
                    // new at this point.
                    engines.Add(CSharpEngineName, engine);

                }
                return engine;
            }
        }

        public static CodeOutlineEngine Html
        {
            get
            {
                // Same lazy pattern as CSharp, keyed by "Html".
                CodeOutlineEngine engine = GetEngine(HtmlEngineName);
                if (engine == null)
                {
                    engine = CreateHtmlEngine();
                    engines.Add(HtmlEngineName, engine);

                }
                return engine;
            }
        }

        /// <summary>
        /// Looks the name up without ever building an engine and returns null when nothing is
        /// stored. Dictionary.ContainsKey throws ArgumentNullException for a null name.
        /// </summary>
        public static CodeOutlineEngine GetEngine(string name)
        {
            if (engines.ContainsKey(name))
            {
                return engines[name];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The character layer turns source text into words while keeping string literals and
        /// comments whole. The word layer then gets parsers for namespaces, types and plain brace
        /// blocks.
        /// </summary>
        private static CodeOutlineEngine CreateCSharpEngine()
        {
            // Every separator becomes a word of its own even without blanks around it, so "{" and
            // "}" reach the brace patterns as single words, and a quote right after "=" starts a
            // literal. "/" is left out, so comment starts are found only by the character syntaxes.
            char[] separator = new char[] { '{', '}', '(', ')', '[', ']', '+', '-', '*', '%', ';', '<', '>', ':', '?', ',', '=' };
            // '.' is in neither this set nor the separators, so a dotted name such as
            // Zendedex.Text.Outline stays one word.
            char[] blanks = new char[] { '\r', '\n', '\t', ' ' };

            #region create syntax
            Syntax<char>[] syntax = new Syntax<char>[4];
            //string syntax
            syntax[0] = new Syntax<char>(new ISyntaxItem<char>[] { 
                new SyntaxItem<char>(null, null, '"'),
                new SyntaxItem<char>(null, null, 0, null, null, 
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { new OrOperation<char>(
                        new NotInOperation<char>(new char[]{'"','\n'}),
                        new CustomOperation<char>(IsEscaped)
                    )}),
                new SyntaxItem<char>(null, null, '"')
            });
            //string syntax 2
            syntax[1] = new Syntax<char>(new ISyntaxItem<char>[] { 
                new SyntaxItem<char>(null, null, '@'),
                new SyntaxItem<char>(null, null, '"'),
                new SyntaxItem<char>(null, null, 0, null, null,
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { new NotEqualOperation<char>('"') }),
                new SyntaxItem<char>(null, null, '"')
            });
            //single line comment syntax
            syntax[2] = new Syntax<char>(new ISyntaxItem<char>[] { 
                new SyntaxItem<char>(null, null, '/'),
                new SyntaxItem<char>(null, null, '/'),
                new SyntaxItem<char>(null, null, 0, null, null,
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { new NotInOperation<char>(new char[]{'\r','\n'}) })
            });
            //multi-line comment syntax
            syntax[3] = new Syntax<char>(new ISyntaxItem<char>[] { 
                new SyntaxItem<char>(null, null, '/'),
                new SyntaxItem<char>(null, null, '*'),
                new SyntaxItem<char>(null, null, 0, null, null,
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { 
                        new OrOperation<char>( 
                            new NotEqualOperation<char>('/'),
                            new BackMatchOperation<char>(1,new NotEqualOperation<char>('*')), 
                            new BackMatchOperation<char>(2, new EqualOperation<char>('/')) ) }),
                new SyntaxItem<char>(null, null, 1, 1, null,
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { new AndOperation<char>(
                        new BackMatchOperation<char>(1, new EqualOperation<char>('*')),
                        new EqualOperation<char>('/')
                    )})
            });
            #endregion

            // The WordBuffer receives the separator, blank and syntax sets. The parsers added
            // below then match against the Word stream it produces.
            CodeOutlineEngine engine = new CodeOutlineEngine(new WordBuffer(separator, blanks, syntax));

            #region Create statement parsers

            #region Word Operations && Word Lists
            // Modifiers allowed before class, struct, enum and interface. Each of those parsers
            // opens with an item that takes zero to two of these words, so "public static class"
            // fills that slot before the "class" item, named "i", matches.
            Word[] wordMemberStart = new Word[] { 
                new Word("public"),
                new Word("private"),
                new Word("protected"),
                new Word("internal"),
                new Word("static"),
                new Word("partial"),
            };
            // Words that may not fill the single-word TypeName or Generic Type slot: access
            // modifiers, braces and angle brackets. For "class List<T> : Base {" the separators
            // yield class, List, <, T, >, :, Base, {. List fills TypeName, and the < and > items
            // wrap T in the genericTypeGroup group. The item that takes any number of words other
            // than "{" then absorbs ": Base" up to the brace.
            Word[] wordSpaceMemberStart = new Word[] { 
                new Word("public"),
                new Word("private"),
                new Word("protected"),
                new Word("internal"),
                new Word("{"),
                new Word("}"),
                new Word("<"),
                new Word(">"),
            };

            Word[] wordClassMemberStart = new Word[] { 
                new Word("public"),
                new Word("private"),
                new Word("protected"),
                new Word("internal"),
                new Word("{"),
                new Word("}"),
            };

            //Operations
            InOperation<Word> memberStartOp = new InOperation<Word>(WordToStringConverter, wordMemberStart);
            // Compares words by their Code text through WordToStringConverter. It also tests the
            // namespace name, so "namespace A.B {" matches with A.B as one word.
            NotInOperation<Word> memberClassStartOp = new NotInOperation<Word>(WordToStringConverter, wordSpaceMemberStart);
            NotInOperation<Word> classMemberStartOp = new NotInOperation<Word>(WordToStringConverter, wordClassMemberStart);

            #endregion
            SyntaxItem<Word> syntaxStatementItem = new SyntaxItem<Word>(null, null, 1, 1, GroupInformation.CreateGroupStart("statement", true),
                new NotInOperation<Word>(WordToStringConverter, new Word[] { new Word(";"), new Word("}") }));
            SyntaxItem<Word> syntaxBlockItem = new SyntaxItem<Word>(null, null, 0, null, null, new NotEqualOperation<Word>(new Word(";")));
            SyntaxItem<Word> syntaxStatementEnd = new SyntaxItem<Word>(null, null, new Word(";"), GroupInformation.CreateGroupEnd());
            SyntaxItem<Word> blockStart = new SyntaxItem<Word>(null, null, new Word("{"), GroupInformation.CreateGroupStart("block", true));
            SyntaxItem<Word> stopBlock = new SyntaxItem<Word>(null, true);
            stopBlock.MaxOccurance = null;
            SyntaxItem<Word> blockEnd = new SyntaxItem<Word>(null, null, new Word("}"), GroupInformation.CreateGroupEnd());

            //namespace
            engine.StatementParsers.Add(new SyntaxStatementParser<Block>("cs_namespace", "i", new SyntaxItem<Word>[] 
            { 
                new SyntaxItem<Word>("i", null, new Word("namespace"), null),
                new SyntaxItem<Word>(null, "TypeName", 1, 1, null, memberClassStartOp),
                new SyntaxItem<Word>(null, null, new Word("{"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>(null, null, new Word("}"), null),
            }));

            //class
            engine.StatementParsers.Add(new SyntaxStatementParser<Block>("cs_class", "i", new SyntaxItem<Word>[] 
            { 
                new SyntaxItem<Word>(null, null, 0, 2, null,memberStartOp),
                new SyntaxItem<Word>("i", null, new Word("class"), null),
                new SyntaxItem<Word>(null, "TypeName", 1, 1, null,memberClassStartOp),
                new SyntaxItem<Word>(null, null, new Word("<"), GroupInformation.CreateGroupStart("genericTypeGroup", true)),
                new SyntaxItem<Word>(null, "Generic Type", 1, 1,null,memberClassStartOp),
                new SyntaxItem<Word>(null, null, new Word(">"), GroupInformation.CreateGroupEnd()),
                new SyntaxItem<Word>(null, null, 0, null, GroupInformation.CreateGroupEnd(), new NotEqualOperation<Word>(new Word("{"))),
                new SyntaxItem<Word>(null, null, new Word("{"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>(null, null, new Word("}"), null),
            }));

            //struct
            engine.StatementParsers.Add(new SyntaxStatementParser<Block>("cs_struct", "i", new SyntaxItem<Word>[] 
            { 
                new SyntaxItem<Word>(null, null, 0, 2, null, memberStartOp),
                new SyntaxItem<Word>("i", null, new Word("struct"), null),
                new SyntaxItem<Word>(null, "TypeName", 1, 1, null, memberClassStartOp),
                new SyntaxItem<Word>(null, null, new Word("<"), GroupInformation.CreateGroupStart("genericTypeGroup", true)),
                new SyntaxItem<Word>(null, "Generic Type", 1, 1,null, memberClassStartOp),
                new SyntaxItem<Word>(null, null, new Word(">"), GroupInformation.CreateGroupEnd()),
                new SyntaxItem<Word>(null, null, 0, null, GroupInformation.CreateGroupEnd(), new NotEqualOperation<Word>(new Word("{"))),
                new SyntaxItem<Word>(null, null, new Word("{"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>(null, null, new Word("}"), null),
            }));

            //enum
            engine.StatementParsers.Add(new SyntaxStatementParser<Block>("cs_enum", "i", new SyntaxItem<Word>[] 
            { 
                new SyntaxItem<Word>(null, null, 0, 2, null, memberStartOp),
                new SyntaxItem<Word>("i", null, new Word("enum"), null),
                new SyntaxItem<Word>(null, "TypeName", 1, 1, null, memberClassStartOp),
                new SyntaxItem<Word>(null, null, 0, null, GroupInformation.CreateGroupEnd(), new NotEqualOperation<Word>(new Word("{"))),
                new SyntaxItem<Word>(null, null, new Word("{"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>(null, null, new Word("}"), null),
            }));

            //interface
            engine.StatementParsers.Add(new SyntaxStatementParser<Block>("cs_interface", "i", new SyntaxItem<Word>[] 
            { 
                new SyntaxItem<Word>(null, null, 0, 2, null,memberStartOp),
                new SyntaxItem<Word>("i", null, new Word("interface"), null),
                new SyntaxItem<Word>(null, "TypeName", 1, 1, null,memberClassStartOp),
                new SyntaxItem<Word>(null, null, new Word("<"), GroupInformation.CreateGroupStart("genericTypeGroup", true)),
                new SyntaxItem<Word>(null, "Generic Type", 1, 1,null, memberClassStartOp),
                new SyntaxItem<Word>(null, null, new Word(">"), GroupInformation.CreateGroupEnd()),
                new SyntaxItem<Word>(null, null, 0, null, GroupInformation.CreateGroupEnd(), new NotEqualOperation<Word>(new Word("{"))),
                new SyntaxItem<Word>(null, null, new Word("{"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>(null, null, new Word("}"), null),
            }));

            //other blocks
            engine.StatementParsers.Add(new SyntaxStatementParser<Block>("cs_block", "i", new SyntaxItem<Word>[] {
                new SyntaxItem<Word>("i", null, new Word("{"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>(null, null, new Word("}"), null),
            }));
            #endregion

            // The engine returns with six parsers in this order: namespace, class, struct, enum,
            // interface and cs_block. The cs_block pattern is only "{", the (null, true) item and
            // "}", so it fits brace pairs that none of the other patterns name, such as method
            // bodies.
            return engine;
        }

        /// <summary>
        /// Uses the same literal and comment syntaxes as the C# engine but its own separators, and
        /// adds three tag parsers instead of the C# ones.
        /// </summary>
        private static CodeOutlineEngine CreateHtmlEngine()
        {
            // Unlike the C# set, "/" and "!" are separators here, so "</", "/>" and "<!" split
            // into the single words the HTML patterns expect. "," and "?" are dropped. "=" lets an
            // attribute's quoted value start a literal.
            char[] separator = new char[] { '{', '}', '(', ')', '[', ']', '+', '-', '*', '%', ';', '<', '>', ':', '/', '!', '=' };
            char[] blanks = new char[] { '\r', '\n', '\t', ' ' };

            #region create syntax
            Syntax<char>[] syntax = new Syntax<char>[4];
            //string syntax
            syntax[0] = new Syntax<char>(new ISyntaxItem<char>[] { 
                new SyntaxItem<char>(null, null, '"'),
                new SyntaxItem<char>(null, null, 0, null, null, 
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { new OrOperation<char>(
                        new NotInOperation<char>(new char[]{'"','\n'}),
                        new CustomOperation<char>(IsEscaped)
                    )}),
                new SyntaxItem<char>(null, null, '"')
            });
            //string syntax 2
            syntax[1] = new Syntax<char>(new ISyntaxItem<char>[] { 
                new SyntaxItem<char>(null, null, '@'),
                new SyntaxItem<char>(null, null, '"'),
                new SyntaxItem<char>(null, null, 0, null, null,
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { new NotEqualOperation<char>('"') }),
                new SyntaxItem<char>(null, null, '"')
            });
            //single line comment syntax
            syntax[2] = new Syntax<char>(new ISyntaxItem<char>[] { 
                new SyntaxItem<char>(null, null, '/'),
                new SyntaxItem<char>(null, null, '/'),
                new SyntaxItem<char>(null, null, 0, null, null,
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { new NotInOperation<char>(new char[]{'\r','\n'}) })
            });
            //multi-line comment syntax
            syntax[3] = new Syntax<char>(new ISyntaxItem<char>[] { 
                new SyntaxItem<char>(null, null, '/'),
                new SyntaxItem<char>(null, null, '*'),
                new SyntaxItem<char>(null, null, 0, null, null,
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { 
                        new OrOperation<char>( 
                            new NotEqualOperation<char>('/'),
                            new BackMatchOperation<char>(1,new NotEqualOperation<char>('*')), 
                            new BackMatchOperation<char>(2, new EqualOperation<char>('/')) ) }),
                new SyntaxItem<char>(null, null, 1, 1, null,
                    new SyntaxItemOperations.SyntaxItemMatchOperation<char>[] { new AndOperation<char>(
                        new BackMatchOperation<char>(1, new EqualOperation<char>('*')),
                        new EqualOperation<char>('/')
                    )})
            });
            #endregion

            // With '/' as a separator, "</div>" reaches the tag parsers as the four words <, /,
            // div, >.
            CodeOutlineEngine engine = new CodeOutlineEngine(new WordBuffer(separator, blanks, syntax));

            #region Create statement parsers
            // Matches markup opened by "<!", such as a doctype or a comment: "<", the "!" item
            // named "i", the (null, true) item, then ">".
            engine.StatementParsers.Add(new SyntaxStatementParser<Block>("common block 3", "i", new SyntaxItem<Word>[] {
                new SyntaxItem<Word>(null, null, new Word("<"), null),
                new SyntaxItem<Word>("i", null, new Word("!"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>(null, null, new Word(">"), null),
            }));
            // An element with an opening and a closing tag. The pattern is "<", the (null, true)
            // item, and the ">" named "i" that ends the opening tag. A second (null, true) item
            // takes the content, then come "<", "/", a third (null, true) item and ">". For
            // <p>hi</p> the words run <, p, >, hi, <, /, p, >.
            engine.StatementParsers.Add(new SyntaxStatementParser<Block>("common block", "i", new SyntaxItem<Word>[] { 
                new SyntaxItem<Word>(null, null,  new Word("<"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>("i", null, new Word(">"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>(null, null, new Word("<"), null),
                new SyntaxItem<Word>(null, null, new Word("/"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>(null, null, new Word(">"), null),
            }));

            // A self-closing tag: "<br/>" splits into <, br, /, > and fits "<", the (null, true)
            // item, the "/" named "i", then ">". It is added after the open-and-close pattern.
            engine.StatementParsers.Add(new SyntaxStatementParser<Block>("common block 2", "i", new SyntaxItem<Word>[] { 
                new SyntaxItem<Word>(null, null, new Word("<"), null),
                new SyntaxItem<Word>(null, true),
                new SyntaxItem<Word>("i", null, new Word("/"), null),
                new SyntaxItem<Word>(null, null, new Word(">"), null),
            }));
            #endregion
            return engine;
        }

        /// <summary>
        /// A character in a string is escaped only after an odd number of backslashes, so the
        /// quote of "c:\\" ends the string while "\\\"" stays one literal.
        /// </summary>
        private static bool IsEscaped(char value, Syntax<char>.SyntaxValueProcessSession session, Syntax<char> syntax, out SessionError error)
        {
            // Counts the run of backslashes directly before the character under test. In the
            // string body this check is paired by an Or with the test for characters other than a
            // quote or line feed, so it is what lets a quote or line feed stay inside the literal.
            int backslashes = 0;
            // The walk starts at Count - 2, so the newest history entry, the character under test,
            // is not counted. It stops at the first non-backslash or at the start of the history.
            // With history a, \, \, \, " the count is 3 and the quote stays in the body; with a,
            // \, \, " the count is 2 and the quote closes the string.
            for (int i = session.HistoryValues.Count - 2; i >= 0 && session.HistoryValues[i] == '\\'; i--)
            {
                backslashes++;
            }
            // An even count, zero included, produces a SessionError with UnexpectedValue and the
            // resource message formatted with a backslash. An odd count leaves error null.
            error = backslashes % 2 == 1 ? null : new SessionError(OperationErrorCodes.UnexpectedValue, Properties.Resources.ErrMsg_EqualOp_NotExpected.FormatString('\\'));
            // Returns true exactly when error is null, so the return value and the out value
            // always agree.
            return error == null;
        }

        /// <summary>
        /// Lets InOperation and NotInOperation compare Word values by their Code text, so a new
        /// Word("public") built in this class matches a buffered word with the same text.
        /// </summary>
        private static string WordToStringConverter(Word word)
        {
            return word.Code;
        }
    }
}
