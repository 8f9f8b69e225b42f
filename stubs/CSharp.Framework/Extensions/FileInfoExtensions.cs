// Stand-in for the CSharp.Framework library.
using System.IO;

namespace CSharp.Framework.Extensions
{
    public static class FileInfoExtensions
    {
        public static string[] ReadAllLines(this FileInfo fileInfo)
        {
            return File.ReadAllLines(fileInfo.FullName);
        }
    }
}
