// Stand-in for the CSharp.Framework library.
using System.ComponentModel;
using System.Diagnostics;

namespace CSharp.Framework.Extensions
{
    public static class ProcessExtensions
    {
        /// <summary>
        /// Runs the program to its end and returns what it printed, or null when it can't be started
        /// or exits with a code other than 0.
        /// </summary>
        public static string StartAndCaptureOutput(this Process process, string fileName, string arguments)
        {
            process.StartInfo.FileName = fileName;
            process.StartInfo.Arguments = arguments;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.CreateNoWindow = true;
            try
            {
                process.Start();
            }
            catch (Win32Exception)
            {
                return null;
            }

            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return process.ExitCode == 0 ? output : null;
        }
    }
}
