/*
 * Gives each test its own empty folder below the system temporary folder and deletes it with
 * everything inside on Dispose.
 */
using System;
using System.IO;

namespace LineCounter.Tests
{
    /// <summary>A folder under the system's temporary folder, deleted on Dispose.</summary>
    sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            // Inside this class the name Path means the property, so the System.IO class is named
            // in full. The "N" format gives 32 hex digits with no hyphens.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; private set; }

        public string Write(string name, string text)
        {
            string file = System.IO.Path.Combine(Path, name);
            // Creates missing parent folders, so names such as "src/a.cs" can be written directly.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
