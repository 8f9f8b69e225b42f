// Stand-in for the CSharp.Framework library.
using System;
using System.IO;

namespace CSharp.Framework
{
    /// <summary>
    /// A new file name, unique in the temp folder.
    /// </summary>
    public class TempFile
    {
        /// <param name="extension">The file's extension, with its dot.</param>
        /// <param name="create">True creates the file empty at once, so that no one else takes the
        /// name.</param>
        public TempFile(string extension, bool create)
        {
            File = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension));
            if (create)
            {
                File.Create().Dispose();
            }
        }

        public FileInfo File { get; }
    }
}
