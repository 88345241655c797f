/*
 * Static argument checks that throw ArgumentNullException, named after the argument, for null
 * objects, null or empty strings and Guid.Empty.
 */
namespace Zendedex.Utilities
{
        using System;
        using System.Security.Permissions;

    public sealed class Guard
    {
        public Guard()
        {
        }

        #region Static methods
        public static void ThrowIfArgumentNull(string argumentName, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        public static void ThrowIfArgumentEmptyOrNull(string argumentName, string value)
        {
            // Empty strings fail the same way as null.
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        public static void ThrowIfArgumentEmptyOrNull(string argumentName, Guid value)
        {
            // Guid.Empty counts as a missing value, so it too is reported as ArgumentNullException
            // rather than ArgumentException.
            if (value.CompareTo(Guid.Empty) == 0)
            {
                throw new ArgumentNullException(argumentName);
            }
        }
        #endregion
    }

}
