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
        /// <param name="nameOnly">True gives only the free name, for a program that writes the file;
        /// false also creates the file, empty.</param>
        public TempFile(string extension, bool nameOnly)
        {
            File = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension));
            if (!nameOnly)
            {
                File.Create().Dispose();
            }
        }

        public FileInfo File { get; }
    }
}
