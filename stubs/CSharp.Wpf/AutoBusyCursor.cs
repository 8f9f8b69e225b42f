// Stand-in for the CSharp.Wpf library.
using System;
using System.Windows.Input;

namespace CSharp.Wpf
{
    /// <summary>
    /// Shows the wait cursor until disposed.
    /// </summary>
    public class AutoBusyCursor : IDisposable
    {
        private readonly Cursor m_previousCursor;

        public AutoBusyCursor()
        {
            m_previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = m_previousCursor;
        }
    }
}
