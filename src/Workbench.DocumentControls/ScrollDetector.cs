using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// Tells once whether a scroll viewer scrolls within a time: ScrollChanged if it does, NoScroll
    /// if it doesn't.
    /// </summary>
    public class ScrollDetector
    {
        private readonly ScrollViewer m_scrollViewer;
        private readonly DispatcherTimer m_timer;

        public event EventHandler ScrollChanged;
        public event EventHandler NoScroll;

        public ScrollDetector(ScrollViewer scrollViewer, int milliseconds)
        {
            m_scrollViewer = scrollViewer ?? throw new ArgumentNullException(nameof(scrollViewer));
            m_timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            m_timer.Tick += OnTimeout;
            m_scrollViewer.ScrollChanged += OnScrollChanged;
            m_timer.Start();
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Changes of the extent or viewport alone are no scroll.
            if (e.HorizontalChange == 0 && e.VerticalChange == 0)
            {
                return;
            }
            Stop();
            ScrollChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnTimeout(object sender, EventArgs e)
        {
            Stop();
            NoScroll?.Invoke(this, EventArgs.Empty);
        }

        private void Stop()
        {
            m_timer.Stop();
            m_scrollViewer.ScrollChanged -= OnScrollChanged;
        }
    }
}
