namespace Zendedex.ContainerModel
{
    using System;
    using System.Collections;

    public interface ILateLoadList : IList
    {
        /// <summary>
        /// Gets or sets whether load latter.
        /// </summary>
        bool LateLoadEnabled { get; set;}
        /// <summary>
        /// Gets or sets whether to automaticly trigger loading when accessed without loaded.
        /// </summary>
        bool AutoEnsureLoaded { get; set;}
        /// <summary>
        /// Loads the items in the given index range if they are not loaded yet.
        /// </summary>
        void EnsureLoaded(int startIndex, int length);
        /// <summary>
        /// Loads only the named items.
        /// </summary>
        void EnsureLoaded(params string[] itemName);
        IAsyncResult BeginEnsureLoaded(int startIndex, int length, AsyncCallback callback, object state);
        IAsyncResult BeginEnsureLoaded(string[] itemName, AsyncCallback callback, object state);
        /// <summary>
        /// Completes a call begun by either BeginEnsureLoaded overload and returns its result.
        /// </summary>
        bool EndEnsureLoaded(IAsyncResult asyncResult);

    }
}
