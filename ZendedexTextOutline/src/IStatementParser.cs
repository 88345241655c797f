using Zendedex.ContainerModel;

namespace Zendedex.Text.Outline
{
    /// <summary>
    /// Represent an interface for statement parser.
    /// </summary>
    public interface IStatementParser : IRestful, INamedObject
    {
    	/// <summary>
    	/// Gets whether this parser can parse the specified word with the current parser branch.
    	/// </summary>
    	///<param name="word">The word read by word buffer.</param>
    	///<return>Returns true if a word can be parsed into a syntax item from the current syntax parser.</return>
    	bool CanParse(Word word);
        ///<summary>
        ///Tries to build an outline based on the specified word and current parser and update the current parser.
        ///</summary>
        ///<param name="session">The parsing session that is reading.</param>
        ///<param name="engine">The current outine building engine itself.</param>
        ///<param name="word">The word read by text reader.</param>
        ///<param name="currentBranch">The current parser branch.</param>
        ///<param name="actions">The actions to perform on the outline currently built.</param>
        HandleResult HandleWord(SessionBase session, CodeOutlineEngine engine, Word word, IContainerItem<CodeOutlineEngine.ParserInfo> currentBranch, OutlineBuildingActionCollection actions);
    	///<summary>
    	///Skips optional contents.
    	///</summary>
        void SkipOptionalContents(SessionBase session);
        /// <summary>
        /// Decides from the session alone, with no word passed in, so the same parser may answer
        /// differently from one parsing session to another.
        /// </summary>
        bool CanSelect(SessionBase session);
        /// <summary>
    	///Gets the number of the values that are not processed yet from the specfied values collection based on a specified starting index.
        ///</summary>
    	///<param name="values">A values collection.</param>
    	///<param name="startIndex">The starting index to search from.</param>
    	///<return>Returns the number of values that are not processed in a values collection.</return>
    	int GetNotProcessedValues(SessionBase session, Word[] values, int startIndex);
    }
}
