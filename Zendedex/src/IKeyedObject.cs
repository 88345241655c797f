namespace Zendedex
{
    /// <summary>
    /// Defines a interface generating long integer as key for inherited object.
    /// Every inherited object could be treat as items of HashTable.
    /// </summary>
    public interface IKeyedObject
    {
        /// <summary>
        /// Get the unique key within current application domain.
        /// </summary>
        /// <returns>Key value.</returns>
        long GetKey();
    }
}
