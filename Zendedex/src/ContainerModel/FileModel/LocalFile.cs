using System;
using System.IO;

namespace Zendedex.ContainerModel.FileModel
{
    /// <summary>
    /// A file with a name 
    /// </summary>
    public class LocalFile : INamedObject
    {
        private string _fileName;
        private string _fileFullName;

        /// <summary>
        /// Initialize an instance of LocalFile with full path
        /// </summary>
        /// <param name="filePath">Full path of this file</param>
        public LocalFile(string filePath)
        {
            this.FileFullName = filePath;
        }

        #region INamedObject Members

        /// <summary>
        /// Short name of a file without its path
        /// </summary>
        public string FileName
        {
            get
            {
                // The short name is derived lazily. An explicit FileName set earlier takes
                // precedence over the path until a new path is set.
                if (this._fileName == null)
                {
                    _fileName = GetFileName(this.FileFullName);
                }

                return this._fileName;
            }
            set { this._fileName = value; }
        }

        /// <summary>
        /// The full name(path) of this file
        /// </summary>
        public string FileFullName
        {
            get { return this._fileFullName; }
            // A new path drops the short name kept for the old one.
            set { this._fileFullName = value; this._fileName = null; }
        }

        /// <summary>
        /// Calculate initial FileShortName with full path
        /// </summary>
        /// <param name="fullName">Full path of a file</param>
        /// <returns>Short name of a file without its path</returns>
        protected virtual string GetFileName(string fullName)
        {
            string ret = Path.GetFileName(fullName);
            // A path ending in a separator, such as a root directory, gives an empty file name. In
            // that case the full path is used so the name is never empty.
            if (String.IsNullOrEmpty(ret))
            {
                ret = fullName;
            }
            return ret;
        }

        /// <summary>
        /// Name of this object
        /// </summary>
        public string Name
        {
            get { return this.FileName; }
        }

        #endregion
    }
}
