/*
 * Statement parser that runs a Syntax<Word> over incoming words and builds one T element per
 * statement as outline actions. CanParse probes the syntax with a throwaway session. HandleWord
 * advances the branch's own session and records AppendChildAndMove for the new element,
 * AppendChild for each consumed word and MoveToParent on completion. It also sets element
 * attributes from the current syntax item. The branch becomes selectable once the syntax reaches
 * the item named ImportantSyntaxItemName, and all per-branch state lives in
 * SyntaxStatementParserSession.
 */
using System;

namespace Zendedex.Text.Outline
{
	public class SyntaxStatementParser<T>:IStatementParser
		where T:Statement
	{
		public string ElementName { get; set; }
		public Syntax<Word> Syntax { get; set; }
		public string ImportantSyntaxItemName { get; set; }

		/// <summary>
		/// Leaves Syntax null, so it must be assigned before CanParse or CreateSession is called.
		/// </summary>
		public SyntaxStatementParser(string elementName)
		{
			this.ElementName = elementName;
		}
		public SyntaxStatementParser(string elementName, string importantSyntaxItemName, params SyntaxItem<Word>[] items)
		{
			this.ElementName = elementName;
			this.ImportantSyntaxItemName = importantSyntaxItemName;
			this.Syntax = new Syntax<Word>(items);
		}

		#region IStatementParser 成员

		public string Name
		{
			get { return this.ElementName; }
		}

		/// <summary>
		/// Probes the syntax with a fresh session and leaves branch sessions untouched; every
		/// result except Failed and None counts as acceptance.
		/// </summary>
		public bool CanParse(Word word)
		{
			SessionBase session = this.Syntax.CreateSession();
			bool result = false;
			switch (this.Syntax.ProcessValue(session, word))
			{
				case HandleResult.NeedNextValue:
					result = true;
					break;
				case HandleResult.ValueIsBeginOfConent:
					result = true;
					break;
				case HandleResult.ValueIsBeginOfConentOrNextValue:
					result = true;
					break;
				case HandleResult.Failed:
					result = false;
					break;
				case HandleResult.Finished:
					result = true;
					break;
				case HandleResult.FinishedWithoutLastestValues:
					result = true;
					break;
				case HandleResult.None:
					break;
				default:
					result = false;
					break;
			}
			return result;
		}

		public HandleResult HandleWord(SessionBase session, CodeOutlineEngine engine, Word word, Zendedex.ContainerModel.IContainerItem<CodeOutlineEngine.ParserInfo> currentBranch, OutlineBuildingActionCollection actions)
		{
			SyntaxStatementParserSession typedSession = CheckAndConvertSession(session);
			HandleResult result = HandleResult.NeedNextValue;


			// The first word on a session creates the element; Activator requires T to have a
			// public parameterless constructor.
			if (typedSession.CurrentElement == null)
			{
				//new element created
				typedSession.CurrentElement = Activator.CreateInstance<T>();
				// AppendChildAndMove makes the AppendChild actions that follow land inside this
				// element.
				actions.Add(new OutlineBuildingAction(OutlineBuildingActionName.AppendChildAndMove, typedSession.CurrentElement));
				this.ConfigureElement(typedSession.CurrentElement, null);
			}

			result = this.Syntax.ProcessValue(typedSession.SyntaxValueProcessSession, word);

			// Only a consumed word is appended and can set an attribute; for Finished this happens
			// before MoveToParent, so the last word stays inside the element.
			if (result == HandleResult.NeedNextValue
				|| result == HandleResult.Finished)
			{
				actions.Add(new OutlineBuildingAction(OutlineBuildingActionName.AppendChild, word));
				this.ApplyStatementAttribute( word, typedSession, this.Syntax.GetCurrentSyntaxItem(typedSession.SyntaxValueProcessSession));
			}

			// FinishedWithoutLastestValues also closes the element, but its unconsumed word is not
			// appended.
			if (result == HandleResult.Finished
				|| result == HandleResult.FinishedWithoutLastestValues)
			{
				actions.Add(OutlineBuildingActionName.MoveToParent);
			}

			// Reaching the important item makes CanSelect true, and the engine then selects this
			// branch over its siblings.
			if (result!= HandleResult.Failed
				&& (
				this.Syntax.GetCurrentSyntaxItem(typedSession.SyntaxValueProcessSession) as INamedObject).Name == this.ImportantSyntaxItemName)
			{
				typedSession.HasImportantItemHappened = true;
			}

			// When the syntax session is obsoleted, this session is obsoleted too: the element is
			// dropped and the error copied, which the engine quotes if a selected branch fails.
			if (typedSession.SyntaxValueProcessSession.Obsoleted)
			{
				typedSession.SetObsoleted();
				typedSession.Error = typedSession.SyntaxValueProcessSession.Error;
			}

			return result;
		}

		public void SkipOptionalContents(SessionBase session)
		{
			var typedSession = CheckAndConvertSession(session);
			this.Syntax.SkipOptionalContents(typedSession.SyntaxValueProcessSession);
		}

		/// <summary>
		/// Depends only on the important-item flag; the session must be a
		/// SyntaxStatementParserSession.
		/// </summary>
		public bool CanSelect(SessionBase session)
		{
			var typedSession = session as SyntaxStatementParserSession;
			return typedSession.HasImportantItemHappened;
		}

		/// <summary>
		/// Writes the held-back words into values from startIndex and returns how many there are.
		/// </summary>
		public int GetNotProcessedValues(SessionBase session, Word[] values,int startIndex)
		{
			SyntaxStatementParserSession typedSession = CheckAndConvertSession(session);
			return this.Syntax.GetNotProcessedValues(typedSession.SyntaxValueProcessSession, values, startIndex);
		}

		#endregion

		#region IRestful 成员

		public SessionBase CreateSession()
		{
			return CreateSession(false);
		}

		/// <summary>
		/// enableSyntaxProcessHistory is passed on to the syntax session; the parameterless
		/// overload passes false.
		/// </summary>
		public SessionBase CreateSession(bool enableSyntaxProcessHistory)
		{
			var session = new SyntaxStatementParserSession();
			session.SyntaxValueProcessSession = this.Syntax.CreateSession(enableSyntaxProcessHistory);
			return session;
		}

		#endregion

		#region Private Used

		public class SyntaxStatementParserSession:SessionBase
		{
			public SyntaxStatementParserSession()
			{
				
			}
			public T CurrentElement { get; set; }
			public SessionBase SyntaxValueProcessSession { get; set; }
			public bool HasImportantItemHappened { get; set; }

			public override void SetObsoleted()
			{
				base.SetObsoleted();
				this.CurrentElement = null;
			}

			/// <summary>
			/// HasImportantItemHappened is copied, so a clone forked after the important item stays
			/// selectable.
			/// </summary>
			public override SessionBase Clone()
			{
				var newSession = new SyntaxStatementParserSession();
				// The element reference is shared, so the clone and the source build the same
				// element.
				newSession.CurrentElement = this.CurrentElement;
				// The syntax session is cloned, so the two sessions advance independently.
				newSession.SyntaxValueProcessSession = this.SyntaxValueProcessSession.Clone();
				newSession.HasImportantItemHappened = this.HasImportantItemHappened;
				if (this.Obsoleted)
				{
					newSession.SetObsoleted();
				}
				return newSession;
			}
		}

		/// <summary>
		/// Rejects null, wrongly typed and obsoleted sessions with ArgumentException, so
		/// HandleWord, SkipOptionalContents and GetNotProcessedValues never run on an obsoleted
		/// session.
		/// </summary>
		private static SyntaxStatementParserSession CheckAndConvertSession(SessionBase session)
		{
			var typedSession = session as SyntaxStatementParserSession;
			if (typedSession == null)
			{
				throw new ArgumentException("The session object is null or is not of type SyntaxElementParserSession.", "session");
			}

			if (session.Obsoleted)
			{
				throw new ArgumentException("The session has been obsoleted.", "session");
			}
			return typedSession;
		}
		/// <summary>
		/// Stores the word's code as an attribute named by the syntax item, but only when that item
		/// has a name; any failure is rethrown as CodeElementParseException naming the attribute
		/// and its value.
		/// </summary>
		protected void ApplyStatementAttribute(Word word, SyntaxStatementParserSession typedSession, ISyntaxItem<Word> syntaxItem)
		{
			if (!string.IsNullOrEmpty(syntaxItem.AttributeName))
			{
				try
				{
					Attribute attribute = new Attribute(syntaxItem.AttributeName, word.Code);
					typedSession.CurrentElement.Attributes.Add(attribute);
				}
				catch (Exception ex)
				{
					throw new CodeElementParseException("Cannot set attribute \"{0}\" = \"{1}\" to element, error occurred:\r\n{2}".FormatString(syntaxItem.AttributeName, word.Code, ex.Message), ex);
				}
			}
		}

		/// <summary>
		/// HandleWord calls this with a null code for each new element; it is virtual so subclasses
		/// can configure the element further.
		/// </summary>
		protected virtual void ConfigureElement(T element, string code)
		{
			element.ElementName = this.ElementName;
			element.Code = code;
		}
		#endregion
	}
}
