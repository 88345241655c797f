namespace Zendedex
{
    using System;

    /// <summary>
    /// Defines a operation with no return and arguments needs to be processed.
    /// </summary>
    public delegate void Action();
}
