namespace Zendedex
{
    /// <summary>
    /// Defines a method to generate unique identifier.
    /// </summary>
    public interface IIDGenerator
    {
        /// <summary>
        /// Generate unique identifier.
        /// </summary>
        string Generate();
        /// <summary>
        /// Variant that derives the identifier from a caller-supplied value.
        /// </summary>
        string Generate(string param);
    }

}
