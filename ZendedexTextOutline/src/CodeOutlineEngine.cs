/*
 * Builds a CodeOutline from source text by running candidate statement parsers side by side in a
 * tree of branches. ProcessCode buffers every character into WordBuffer, then feeds each word
 * through ProcessUsingTree. There UpdateTree finds or forks the leaf branches, ProcessUsingNode
 * lets each leaf's parser handle the word, and any words a parser hands back are replayed into the
 * tree. SelectBranch, FinishBranch and RemoveBranch prune the tree, and a finished, selected
 * branch folds its recorded actions into its parent. When exactly one leaf survives, all actions
 * are merged to the root and performed on the outline; the tree is rebuilt after every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zendedex.ContainerModel;
using sliver.Diagnostics;

namespace Zendedex.Text.Outline
{
	public class CodeOutlineEngine
	{

		/// <summary>
		/// Must be set before ProcessCode, because the parameterless constructor leaves it null; it
		/// is reset at the start and at the end of each ProcessCode call.
		/// </summary>
		public IWordBuffer WordBuffer { get; set; }
		/// <summary>
		/// Tried in list order for every word by FindParsersForWord, so this order is also the
		/// order of the forked branches.
		/// </summary>
		public List<IStatementParser> StatementParsers { get; set; }

		/// <summary>
		/// When true, every fork in UpdateTree also adds a branch for DefaultParser, and
		/// FinishBranch accepts one extra live sibling when choosing a branch.
		/// </summary>
		public bool UseDefaultParserWhenNoParserAvailable { get; set; }
		public IStatementParser DefaultParser { get; set; }

		#region Parse Used

		/// <summary>
		/// State kept at each tree node: how the next word finds parsers, whether the branch was
		/// chosen or dropped, and the outline actions it recorded while still a candidate.
		/// </summary>
		public class ParserBranchInfo
		{
			public ParserBranchInfo()
			{
				this.ParserFinderOption = ParserFinderOption.PushNew;
				this.Selected = false;
				this.Actions = new OutlineBuildingActionCollection();
			}

			/// <summary>
			/// Copies only the finder option; the child starts unselected with a new, empty action
			/// list, so the parent's actions are not carried into the child.
			/// </summary>
			public ParserBranchInfo(ParserBranchInfo branchInfo)
			{
				this.ParserFinderOption = branchInfo.ParserFinderOption;
				this.Selected = false;
				this.Actions = new OutlineBuildingActionCollection();
			}

			public ParserFinderOption ParserFinderOption { get; set; }

			/// <summary>
			/// 用于挑选最终确定的分支
			/// </summary>
			public bool Selected { get; set; }
			/// <summary>
			/// 定义已经被删除，用于虚拟删除分支而无需在实际的Tree中删除
			/// </summary>
			public bool Deleted { get; set; }
			/// <summary>
			/// 定义了由Statement（Words）定义的要完成的动作，最终会聚集到Root节点的集合中
			/// </summary>
			public OutlineBuildingActionCollection Actions { get; private set; }

			/// <summary>
			/// 被删除的直接分支，用于剪枝，保护树形性能
			/// </summary>
			public int DeletedBranchCount { get; set; }
			/// <summary>
			/// Marks the branch dead in place, without removing it from the tree; UpdateTree,
			/// GetBottomParsers, ProcessUsingNode and FinishBranch then skip it, and its
			/// DeletedBranchCount becomes -1.
			/// </summary>
			public void MakeDeleted()
			{
				this.Deleted = true;
				this.DeletedBranchCount = -1;
			}

			/// <summary>
			/// Throws InvalidOperationException for a deleted branch, so a pruned branch cannot be
			/// chosen.
			/// </summary>
			public void MakeSelected()
			{
				if (this.Deleted)
				{
					throw new InvalidOperationException("The branch has been deleted.");
				}
				this.Selected = true;
			}

			public override string ToString()
			{
				return "Deleted={0}, Selected={1}, ParserFinderOption={2}, DeletedBranchCount={3}, Actions={4}".FormatString(this.Deleted, this.Selected, ParserFinderOption.ToString(), this.DeletedBranchCount, this.Actions.Count);
			}
		}
		/// <summary>
		/// Value stored at each tree node: the parser, its own session, the last HandleWord result
		/// and the branch state. The root holds a null parser and session, and ProcessUsingTree
		/// uses the null parser to tell the root apart.
		/// </summary>
		public class ParserInfo
		{
			/// <summary>
			/// 语法剖析器
			/// </summary>
			public IStatementParser Parser { get; set; }
			/// <summary>
			/// 语法剖析器状态
			/// </summary>
			public SessionBase Session { get; set; }
			/// <summary>
			/// 语法剖析器处理字符后的状态
			/// </summary>
			public HandleResult LastHandleResult { get; set; }

			/// <summary>
			/// 用于定义分支状态的对象
			/// </summary>
			public ParserBranchInfo BranchInfo { get; set; }

			public ParserInfo(ParserBranchInfo branchInfo, IStatementParser parser, SessionBase session)
			{
				this.BranchInfo = branchInfo;
				this.Parser = parser;
				this.Session = session;
			}

			/// <summary>
			/// Debug text; a non-null Parser must also be an INamedObject for its Name to be read.
			/// </summary>
			public override string ToString()
			{
				return "Parser=\"{0}\", ParserBranchInfo=\"{1}\", LastHandleResult=\"{2}\"".FormatString(this.Parser == null ?  "null" : (this.Parser as INamedObject).Name, this.BranchInfo.ToString(), this.LastHandleResult.ToString());
			}
		}
		/// <summary>
		/// Decides what UpdateTree does at a leaf for the next word. Current sends the word to the
		/// leaf itself. PushNew forks a child for each matching parser, plus the default parser.
		/// PushNewOrCurrent forks only if some parser matches and otherwise keeps the leaf.
		/// </summary>
		public enum ParserFinderOption:int
		{
			Current = 0,
			PushNew = 1,
			PushNewOrCurrent = 2,
		}

		#endregion



		/// <summary>
		/// Sentinel root with no parser, whose Actions collect the merged outline actions; it is
		/// replaced by a fresh root after each ProcessCode call.
		/// </summary>
		ContainerItem<ParserInfo> parsersTreeRoot;

		List<IContainerItem<ParserInfo>> parsersTreeBottoms;

		/// <summary>
		/// DefaultStatementParser is the default parser and the fallback is switched on, so a word
		/// that no listed parser accepts still gets a branch.
		/// </summary>
		public CodeOutlineEngine()
		{
			this.parsersTreeRoot = new ContainerItem<ParserInfo>(new ParserInfo(new ParserBranchInfo(), null, null));
			this.parsersTreeBottoms = new List<IContainerItem<ParserInfo>>();
			this.StatementParsers = new List<IStatementParser>();
			this.DefaultParser = new DefaultStatementParser();
			this.UseDefaultParserWhenNoParserAvailable = true;
		}

		public CodeOutlineEngine(IWordBuffer wordBuffer)
			:this()
		{
			this.WordBuffer = wordBuffer;
		}

		/// <summary>
		/// The reader is disposed whether parsing returns or throws.
		/// </summary>
		public CodeOutline ProcessCode(string filePath)
		{
			Tracer.WriteStartMethod();
			
			// The file size is only used for the trace line, so a failure while reading it is
			// ignored and parsing goes on.
			try
			{
				Tracer.WriteFormat("file=\"{0}\", fileSize=\"{1}\"", filePath, new FileInfo(filePath).Length);
			}
			catch
			{

			}


			CodeOutline result;
			using (var reader = new StreamReader(filePath))
				result = ProcessCode(reader);

			Tracer.WriteEnd();
			return result;
		}

		public CodeOutline ProcessCode(StreamReader codeReader)
		{
			try
			{
				WordBuffer.Reset();
				Tracer.WriteStart("CodeOutlineEngine.ProcessCode[WordBufferring]");
				char ch;
				// The whole input is buffered before any parsing starts, one Read result at a time
				// cast to char.
				while (!codeReader.EndOfStream)
				{
					ch = (char)codeReader.Read();
					WordBuffer.Buffer(ch);
				}
				//add a reline to ensure all buffers are parsed
				WordBuffer.Buffer('\n');
				Tracer.WriteEnd();
				Tracer.WriteStart("CodeOutlineEngine.ProcessCode[WordParsing]");
				
				// The action list opens with MoveToRoot, so the actions that follow start from the
				// outline root.
				this.parsersTreeRoot.Value.BranchInfo.Actions.Add(OutlineBuildingActionName.MoveToRoot);
				// Each word enters at the root, and the tree grows and is pruned as words arrive.
				while (WordBuffer.HasWord)
				{
					ProcessUsingTree(this.parsersTreeRoot, WordBuffer.Get());
				}

				// Sized by parser count plus one for the default parser; surviving leaves beyond
				// that are counted but not stored.
				IContainerItem<ParserInfo>[] array = new IContainerItem<ParserInfo>[StatementParsers.Count + 1];
				int count = GetBottomParsers(this.parsersTreeRoot, array, 0);
				CodeOutline outline = new CodeOutline();

				// With zero surviving leaves, or with more than one, no actions are performed and
				// the outline is returned empty.
				if (count == 1)
				{
					// Example: root, then a class branch, then a method leaf. The leaf's actions
					// are appended to the class branch, and then the class branch's actions to the
					// root, so ancestor actions come first.
					MergeAllActionsToRoot(array[0]);
					this.parsersTreeRoot.Value.BranchInfo.Actions.Add(OutlineBuildingActionName.MoveToRoot);
					this.parsersTreeRoot.Value.BranchInfo.Actions.PerformAll(outline);
				}
				Tracer.WriteEnd();
				return outline;
			}
			finally
			{
				// Runs even when an exception is thrown, so the next call starts with an empty
				// buffer and a new root.
				WordBuffer.Reset();
				this.parsersTreeRoot = new ContainerItem<ParserInfo>(new ParserInfo(new ParserBranchInfo(), null, null));
				this.parsersTreeBottoms.Clear();
			}
		}

		/// <summary>
		/// Walks from the leaf up to the root, appending each node's actions after its parent's and
		/// clearing the parent's children. The root ends with the actions of the whole path in
		/// order, and nothing moves if the leaf is the root.
		/// </summary>
		private void MergeAllActionsToRoot(IContainerItem<ParserInfo> bottom)
		{
			while (bottom != null && bottom != parsersTreeRoot)
			{
				bottom.Parent.Value.BranchInfo.Actions.AddRange(bottom.Value.BranchInfo.Actions);
				bottom = bottom.Parent;
				bottom.Items.Clear();
			}
		}

		/// <summary>
		/// Feeds one word into the subtree under treeTop. UpdateTree fills bottomsArray[0..n) with
		/// the leaves to try, and each leaf's parser handles the word and may hand back words to
		/// replay. Each replayed word is first routed below that leaf. If nothing there takes it
		/// and the leaf is selected, it goes to the leaf's parent, unless that parent is the root.
		/// </summary>
		protected void ProcessUsingTree(IContainerItem<ParserInfo> treeTop, Word word)
		{
			if (treeTop.Value.BranchInfo.Deleted)
			{
				return;
			}

			// Each call can hold 200 leaves and 200 replayed words; recursive calls allocate their
			// own arrays, so they do not overwrite these.
			IContainerItem<ParserInfo>[] bottomsArray = new IContainerItem<ParserInfo>[200];
			Word[] replayWordsArray = new Word[200];
			int startIndex = 0, wordsCount = 0;
			int bottomsCountFromCurrentParsers = this.UpdateTree(treeTop, word, bottomsArray, 0);
			// No leaves means every candidate below treeTop was removed, or a PushNew leaf found
			// no parser while the default parser was switched off.
			if (bottomsCountFromCurrentParsers == 0)
			{
				throw new CodeElementParseException(string.Format("No parsers avaliable for word \"{0}\" at {1},{2}", word.Code, word.StartPosition.LineNumber, word.StartPosition.ColumnIndex));
			}
			for (int i = 0; i < bottomsCountFromCurrentParsers; i++)
			{
				IContainerItem<ParserInfo> cNode = bottomsArray[i];
				IContainerItem<ParserInfo> cTop = cNode.Parent;
				// Replay words are written from index 0 for every leaf, so each leaf's list
				// replaces the one before it.
				wordsCount = ProcessUsingNode(cNode, word, replayWordsArray);
				for (int n = startIndex; n < wordsCount + startIndex; n++)
				{
					var cWord = replayWordsArray[n];
					// New leaves go after the first bottomsCountFromCurrentParsers slots, so the
					// leaves the outer loop has still to visit stay intact.
					var wordProcessedBottomsCount = UpdateTree(cNode, cWord, bottomsArray, bottomsCountFromCurrentParsers);
					// A selected branch that has finished is also marked deleted, so it yields no
					// leaves, and its leftover word goes back to the enclosing parser branch.
					if (wordProcessedBottomsCount == 0 && cNode.Value.BranchInfo.Selected && cTop != null && cTop.Value.Parser != null)
					{
						ProcessUsingTree(cTop, cWord);
					}
					else
					{
						// Zero leaves here means the leaf is unselected or its parent is the root,
						// so the word has nowhere to go.
						if (wordProcessedBottomsCount == 0)
						{
							throw new CodeElementParseException();
						}
						for (int m = bottomsCountFromCurrentParsers; m < bottomsCountFromCurrentParsers + wordProcessedBottomsCount; m++)
						{
							// Each new leaf processes the word in full, including its own replays,
							// before the next leaf starts.
							ProcessUsingTree(bottomsArray[m], cWord);
						}
					}
				}

				startIndex = 0;
				wordsCount = 0;
			}
		}

		#region Process Tree Structure

		protected IContainerItem<ParserInfo> CreateAndAppendBranch(IContainerItem<ParserInfo> branch, IStatementParser parser, SessionBase session)
		{
			return CreateAndAppendBranch(branch, parser, session, branch.Value.BranchInfo.ParserFinderOption);
		}

		/// <summary>
		/// The new child has its own session and an empty action list; it copies the parent's
		/// finder option and then takes finderOption in its place.
		/// </summary>
		protected IContainerItem<ParserInfo> CreateAndAppendBranch(IContainerItem<ParserInfo> branch, IStatementParser parser, SessionBase session, ParserFinderOption finderOption)
		{
			var newNode = branch.Items.AddNew(null, new ParserInfo(new ParserBranchInfo(branch.Value.BranchInfo), parser, session));
			newNode.Value.BranchInfo.ParserFinderOption = finderOption;
			return newNode;
		}

		/// <summary>
		/// Confirms the branch and marks every sibling deleted. deletedCount counts all children,
		/// the chosen one included, hence the minus one: with 3 children the parent records 2
		/// deleted.
		/// </summary>
		protected void SelectBranch(IContainerItem<ParserInfo> branch)
		{
			branch.Value.BranchInfo.MakeSelected();
			int deletedCount = 0;
			foreach (var item in branch.Parent.Items)
			{
				if (item != branch)
				{
					item.Value.BranchInfo.MakeDeleted();
				}
				deletedCount++;
			}
			if (branch.Parent != null)
			{
				branch.Parent.Value.BranchInfo.DeletedBranchCount = deletedCount - 1;
			}
		}

		/// <summary>
		/// Runs when a branch's parser has finished. An unselected branch is chosen if its parser
		/// allows it, or if it is the last live child of its parent. A branch that is not chosen is
		/// removed.
		/// </summary>
		protected void FinishBranch(IContainerItem<ParserInfo> branch)
		{
			var branchInfo = branch.Value.BranchInfo;
			var parentBranchInfo = branch.Parent == null ? null : branch.Parent.Value.BranchInfo;

			if (branchInfo.Deleted)
			{
				return;
			}
			if (!branchInfo.Selected)
			{
				//not in a statement, this parser could compile
				if (branch.Value.Parser.CanSelect(branch.Value.Session))
				{
					this.SelectBranch(branch);
				}
				else if (branch.Parent != null)
				{
					// Example: the parent has 3 children and 1 of them is deleted.
					// DeletedBranchCount is 1, which equals 3 − 2, so with the default parser on
					// this branch is selected.
					if (branch.Parent.Items.Count == 1
						|| parentBranchInfo.DeletedBranchCount == branch.Parent.Items.Count - 1
						|| (this.UseDefaultParserWhenNoParserAvailable && (branch.Parent.Items.Count == 2 || parentBranchInfo.DeletedBranchCount == branch.Parent.Items.Count - 2))
						)
					{
						this.SelectBranch(branch);
					}
				}
			}
			// A selected branch hands its actions and finder option to its parent, and then the
			// parent's children are cleared. The parent becomes a leaf again and routes the next
			// word; the root always gets PushNew.
			if (branchInfo.Selected && parentBranchInfo != null)
			{
				parentBranchInfo.Actions.AddRange(branchInfo.Actions);
				parentBranchInfo.ParserFinderOption = branchInfo.ParserFinderOption;

				if (branch.Parent == this.parsersTreeRoot)
				{
					parentBranchInfo.ParserFinderOption = ParserFinderOption.PushNew;
				}
				// Being selected and deleted at once is what ProcessUsingTree checks before
				// sending leftover words to the parent.
				branchInfo.MakeDeleted();
				branch.Parent.Items.Clear();
				parentBranchInfo.DeletedBranchCount = 0;
			}
			else
			{
				RemoveBranch(branch);
			}
		}

		/// <summary>
		/// Marks the branch deleted and counts it against its parent; once every child of the
		/// parent is deleted, the parent is removed as well. Example: a parent has 2 children and 1
		/// is already removed, so its count is 1. Removing the second makes the count 2, which
		/// equals Items.Count, so the parent goes too.
		/// </summary>
		protected void RemoveBranch(IContainerItem<ParserInfo> branch)
		{
			branch.Value.BranchInfo.MakeDeleted();
			if (branch.Parent != null)
			{
				var parentBranchInfo = branch.Parent.Value.BranchInfo;
				parentBranchInfo.DeletedBranchCount = parentBranchInfo.DeletedBranchCount + 1;
				if (parentBranchInfo.DeletedBranchCount == branch.Parent.Items.Count)
				{
					RemoveBranch(branch.Parent);
				}
			}
		}

		#endregion


		/// <summary>
		/// Collects the leaves that should receive currentWord into bottomsArray from startIndex
		/// and returns how many it added. Deleted subtrees add nothing, inner nodes recurse into
		/// their children, and a leaf is kept or forked according to its ParserFinderOption. Forked
		/// children are set to Current, so the words that follow stay with them.
		/// </summary>
		protected int UpdateTree(IContainerItem<ParserInfo> treeTop, Word currentWord, IContainerItem<ParserInfo>[] bottomsArray, int startIndex)
		{
			var originalStartIndex = startIndex;
			var branchInfo = treeTop.Value.BranchInfo;
			if (branchInfo.Deleted)
			{
				return startIndex - originalStartIndex;
			}

			if (treeTop.Items.Count > 0)
			{
				foreach (var node in treeTop.Items)
				{
					// Each child writes after the previous child's entries, because startIndex
					// moves on by the returned count.
					startIndex += UpdateTree(node, currentWord, bottomsArray, startIndex);
				}

				return startIndex - originalStartIndex;
			}


			// Has room for every listed parser; FindParsersForWord writes at most
			// StatementParsers.Count entries.
			IStatementParser[] parsers = new IStatementParser[StatementParsers.Count + 1];
			int parserCount = 0;
			int addCount = 0;
			switch (branchInfo.ParserFinderOption)
			{
				case ParserFinderOption.Current:
					bottomsArray[startIndex++] = treeTop;
					break;
				case ParserFinderOption.PushNew:
					// Forks one child for each accepting parser, each child with a fresh session.
					addCount = this.FindParsersForWord(currentWord, parsers, 0);
					parserCount += addCount;
					if (addCount > 0)
					{
						for (int n = parserCount - addCount; n < parserCount; n++)
						{
							var p = parsers[n];
							bottomsArray[startIndex++] = CreateAndAppendBranch(treeTop, p, p.CreateSession(), ParserFinderOption.Current);
						}
					}
					// The default branch is added even when other parsers matched, so it competes
					// with them. With the fallback off and no match, this leaf adds nothing.
					if (this.UseDefaultParserWhenNoParserAvailable)
					{
						if (this.DefaultParser == null)
						{
							throw new CodeElementParseException("No default parser provided.");
						}
						bottomsArray[startIndex++] = CreateAndAppendBranch(treeTop, this.DefaultParser, this.DefaultParser.CreateSession(), ParserFinderOption.Current);
					}
					break;
				case ParserFinderOption.PushNewOrCurrent:
					addCount = this.FindParsersForWord(currentWord, parsers, 0);
					parserCount += addCount;
					//if new parser avaliable, fork a new branch(node) for parse, current branch is keeped    
					if (addCount > 0)
					{
						for (int n = parserCount - addCount; n < parserCount; n++)
						{
							var p = parsers[n];
							bottomsArray[startIndex++] = CreateAndAppendBranch(treeTop, p, p.CreateSession(), ParserFinderOption.Current);
						}
						if (this.UseDefaultParserWhenNoParserAvailable)
						{
							if (this.DefaultParser == null)
							{
								throw new CodeElementParseException("No default parser provided.");
							}
							bottomsArray[startIndex++] = CreateAndAppendBranch(treeTop, this.DefaultParser, this.DefaultParser.CreateSession(), ParserFinderOption.Current);
						}
					}
					else
					{
						//if no avaliable parser, keep current, and make choice at the bottom branch(node) later.
						bottomsArray[startIndex++] = treeTop;
					}
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			return startIndex - originalStartIndex;
		}

		/// <summary>
		/// Counts every live leaf under treeTop and stores them from startIndex while the array has
		/// room; the returned count also includes leaves that did not fit.
		/// </summary>
		protected int GetBottomParsers(IContainerItem<ParserInfo> treeTop, IContainerItem<ParserInfo>[] bottomsArray, int startIndex)
		{
			var originalStartIndex = startIndex;
			var branchInfo = treeTop.Value.BranchInfo;
			if (branchInfo.Deleted)
			{
				return startIndex - originalStartIndex;
			}

			if (treeTop.Items.Count == 0)
			{
				if (startIndex < bottomsArray.Length)
					bottomsArray[startIndex] = treeTop;
				startIndex++;
			}
			else
			{
				foreach (var node in treeTop.Items)
				{
					startIndex += GetBottomParsers(node, bottomsArray, startIndex);
				}

			}


			return startIndex - originalStartIndex;

		}



		/// <summary>
		/// Writes each parser whose CanParse accepts the word into resultArray from startIndex, in
		/// list order. The caller must leave room for StatementParsers.Count entries.
		/// </summary>
		public int FindParsersForWord(Word word, IStatementParser[] resultArray, int startIndex)
		{
			int count = 0;
			foreach (var parser in StatementParsers)
			{
				if (parser.CanParse(word))
				{
					resultArray[startIndex++] = parser;
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Runs the same test as FindParsersForWord without storing anything.
		/// </summary>
		public int FindParsersCountForWord(Word word)
		{
			int count = 0;
			foreach (var parser in StatementParsers)
			{
				if (parser.CanParse(word))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Lets the node's parser handle the word, with actions recorded into the node's own
		/// branch, and then acts on the result. It may select, finish, remove or re-route the
		/// branch, and it writes the words to replay into replayWords from index 0. It returns how
		/// many words it wrote; a deleted node handles nothing and returns 0.
		/// </summary>
		protected int ProcessUsingNode(IContainerItem<ParserInfo> node, Word word, Word[] replayWords)
		{
			var pInfo = node.Value;
			int replayWordCount = 0;
			if (pInfo.BranchInfo.Deleted)
			{
				return replayWordCount;
			}

			HandleResult result = pInfo.Parser.HandleWord(pInfo.Session, this, word, node, pInfo.BranchInfo.Actions);
			pInfo.LastHandleResult = result;

			int existsParserCount;
			switch (result)
			{
				case HandleResult.NeedNextValue:
					//current loop next
					if (!pInfo.BranchInfo.Selected && pInfo.Parser.CanSelect(pInfo.Session))
					{
						this.SelectBranch(node);
					}
					// The next word goes straight back to this node.
					pInfo.BranchInfo.ParserFinderOption = ParserFinderOption.Current;
					// Words the syntax held back without consuming are returned for replay.
					replayWordCount += pInfo.Parser.GetNotProcessedValues(pInfo.Session, replayWords, replayWordCount);
					break;
				case HandleResult.FinishedWithoutLastestValues:
					// The branch is finished before the leftover words are collected, so those
					// words are replayed after the branch has closed.
					FinishBranch(node);
					replayWordCount += pInfo.Parser.GetNotProcessedValues(pInfo.Session, replayWords, replayWordCount);
					break;
				case HandleResult.Finished:
					//current parser finished, find successors
					pInfo.BranchInfo.ParserFinderOption = ParserFinderOption.PushNewOrCurrent;
					// The option was set to PushNewOrCurrent just before this call, so a selected
					// branch passes it on to its parent.
					FinishBranch(node);
					break;
				case HandleResult.Failed:
					// A selected branch is the chosen reading, so its failure stops the whole
					// parse; the column reported is ColumnIndex + 1.
					if (pInfo.BranchInfo.Selected)
					{
						throw new CodeElementParseException("The code \"{0}\"(line {1} column {2}) cannot be parsed. \r\n\r\nError:\r\n{3}".FormatString(word.Code, word.StartPosition.LineNumber, word.StartPosition.ColumnIndex + 1, pInfo.Session.Error == null ? "No message." : pInfo.Session.Error.Message));
					}
					else
					{
						// An unselected candidate simply drops out and its siblings go on.
						RemoveBranch(node);
					}
					break;
				case HandleResult.ValueIsBeginOfConent:
					//current parser finished, find successors for current yield
					pInfo.BranchInfo.ParserFinderOption = ParserFinderOption.PushNew;
					// Replaying the word under PushNew makes UpdateTree fork child parsers for it
					// below this node.
					replayWords[replayWordCount++] = word;
					break;
				case HandleResult.ValueIsBeginOfConentOrNextValue:
					//current parser finished, find parsers for current
					pInfo.BranchInfo.ParserFinderOption = ParserFinderOption.PushNew;
					existsParserCount = this.FindParsersCountForWord(word);
					if (existsParserCount == 0)
					{
						// If no parser can start at this word, the parser skips its optional
						// contents before the word is replayed.
						pInfo.Parser.SkipOptionalContents(pInfo.Session);
					}
					replayWords[replayWordCount++] = word;
					break;
				default:
					break;
			}

			return replayWordCount;
		}
	}
	/// <summary>
	/// Debug helpers that render branches, the parser tree and word lists as text.
	/// </summary>
	internal class CodeOutlineEngineHelper
	{
		public static string GetParserCollectionString(ICollection<IContainerItem<CodeOutlineEngine.ParserInfo>> parsers)
		{
			var result = new StringBuilder();
			foreach (var item in parsers)
			{
				result.AppendLine(item.Value.ToString());
			}
			return result.ToString();
		}

		public static string GetParserTreeString(IContainerItem<CodeOutlineEngine.ParserInfo> containerItem, bool appendDeletedNodes)
		{
			StringBuilder result = new StringBuilder();
			GetParserNodeString(appendDeletedNodes, containerItem, 0, result);
			return result.ToString();
		}

		public static string GetParserTreeString(IContainerItem<CodeOutlineEngine.ParserInfo> containerItem)
		{
			return GetParserTreeString(containerItem, true);
		}

		/// <summary>
		/// Indents four spaces per level; when appendIfDeleted is false, a deleted node is skipped
		/// together with its whole subtree.
		/// </summary>
		private static void GetParserNodeString(bool appendIfDeleted, IContainerItem<CodeOutlineEngine.ParserInfo> containerItem, int level, StringBuilder builder)
		{
			if (!appendIfDeleted && containerItem.Value.BranchInfo.Deleted)
			{
				return;
			}
			for (int i = 0; i < level; i++)
			{
				builder.Append("    ");
			}
			builder.AppendFormat("{0}\r\n", containerItem.Value.ToString());
			foreach (var item in containerItem.Items)
			{
				GetParserNodeString(appendIfDeleted, item, level + 1, builder);
			}

		}
		
		public static string GetWordsCollectionString(IEnumerable<Word> replayWords)
		{
			StringBuilder result = new StringBuilder();
			foreach (var item in replayWords)
			{
				result.AppendLine(item.ToString());
			}
			
			return result.ToString();
		}

		/// <summary>
		/// Prints replayWords from replayWordsStartIndex for replayWordsCount entries, so that
		/// range must lie inside the array.
		/// </summary>
		public static string GetWordsCollectionString(Word[] replayWords, int replayWordsStartIndex, int replayWordsCount)
		{
			StringBuilder result = new StringBuilder();
			int endIndex = replayWordsStartIndex + replayWordsCount;
			for (int i = replayWordsStartIndex; i < endIndex; i++)
			{
				var item = replayWords[i];
				result.AppendLine(item.ToString());
			}

			return result.ToString();
		}
	}
}
