namespace Messenger
{
    // Provides persisting.
    public interface IDataProvider
    {
        // Save message writing.
        void Save();
    }
}
