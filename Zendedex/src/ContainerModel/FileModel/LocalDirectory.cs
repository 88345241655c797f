namespace Zendedex.ContainerModel.FileModel
{
    /// <summary>
    /// A local directory
    /// </summary>
    public class LocalDirectory : LocalFile
    {
        /// <summary>
        /// Initialize an instance of LocalDirectory with path
        /// </summary>
        /// <param name="directoryPath">Path of this directory</param>
        public LocalDirectory(string directoryPath)
            : base(directoryPath)
        { }
    }
}
