namespace Zendedex
{
    /// <summary>
    /// Represents remote resource which can create session.
    /// </summary>
    public interface IRestful
    {
        /// <summary>
        /// Opens a new session against the remote resource on each call.
        /// </summary>
        SessionBase CreateSession();
    }
}
