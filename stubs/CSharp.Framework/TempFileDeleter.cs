// Stand-in for the CSharp.Framework library.
using System;
using System.Collections.Generic;
using System.IO;

namespace CSharp.Framework
{
    /// <summary>
    /// Deletes the temp files added to it when the process exits.
    /// </summary>
    public class TempFileDeleter
    {
        private readonly List<TempFile> m_files = new List<TempFile>();

        private TempFileDeleter()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => DeleteAll();
        }

        public static TempFileDeleter Instance { get; } = new TempFileDeleter();

        public void Add(TempFile file)
        {
            lock (m_files)
            {
                m_files.Add(file);
            }
        }

        private void DeleteAll()
        {
            lock (m_files)
            {
                foreach (var file in m_files)
                {
                    try
                    {
                        file.File.Delete();
                    }
                    catch (IOException)
                    {
                        // A file still in use stays behind.
                    }
                }
            }
        }
    }
}
