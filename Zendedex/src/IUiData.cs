namespace Zendedex
{
    /// <summary>
    /// Provide informations for display.
    /// </summary>
    /// <remarks>An empty or null value will disable the property.</remarks>
    public interface IUiData
    {
        /// <summary>
        /// Gets or sets the name, which should be uniqure.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the name which display on interface and may not be uniqure.
        /// </summary>
        string DisplayName { get; set; }
        /// <summary>
        /// Whether the item can be used in the interface.
        /// </summary>
        bool Enabled { get; set; }
        /// <summary>
        /// Text shown as a hint; empty or null shows none.
        /// </summary>
        string ToolTipText { get; set; }

    }
}
