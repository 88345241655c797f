namespace Zendedex.Text.Outline 
{
    /// <summary>
    /// Specifies a syntax item.
    /// </summary>
    public interface ISyntaxItem<TValue> : INamedObject 
    {
        /// <summary>
        /// Gets the information about the group of the item.
        /// </summary>
        GroupInformation GroupInformation { get; set; }
        /// <summary>
        /// Gets or sets the data about content place holder.
        /// </summary>
        bool IsContentPlaceHolder { get; set; }
        /// <summary>
        /// Gets or sets the data about outline's attribute name.
        /// </summary>
        string AttributeName { get; set; }
        /// <summary>
        /// Gets or sets the minimum occurance of this item.
        /// </summary>
        int MinOccurance { get; set; }
        /// <summary>
        /// Gets or sets the maximum occurance of this item.
        /// </summary>
        int? MaxOccurance { get; set; }
    }
}
