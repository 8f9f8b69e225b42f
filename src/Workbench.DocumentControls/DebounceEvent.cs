using System;
using System.Windows.Threading;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// Runs an action once, a delay after the last request for it, on the requesting UI thread.
    /// </summary>
    public class DebounceEvent
    {
        private DispatcherTimer m_timer;
        private Action m_action;

        public void Request(TimeSpan delay, Action action)
        {
            m_action = action;
            if (m_timer == null)
            {
                m_timer = new DispatcherTimer();
                m_timer.Tick += OnTick;
            }
            // Restarting the timer drops the earlier request.
            m_timer.Stop();
            m_timer.Interval = delay;
            m_timer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            m_timer.Stop();
            m_action();
        }
    }
}
