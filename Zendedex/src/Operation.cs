namespace Zendedex
{
    /// <summary>
    /// Defines a operation with an object as result and an object array as arguments.
    /// </summary>
    public delegate object Operation(object[] args);

}
