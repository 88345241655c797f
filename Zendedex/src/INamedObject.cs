namespace Zendedex
{
    /// <summary>
    /// Provide informations for display.
    /// </summary>
    /// <remarks>An empty or null value will disable the property.</remarks>
    public interface INamedObject
    {
        /// <summary>
        /// May be null or empty, which disables the name.
        /// </summary>
        string Name { get;}

    }
}
