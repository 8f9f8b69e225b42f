/*
 * Carries the index of the page that PageSelected reports.
 */
using System;

namespace Workbench.DocumentControls
{
    public class PageEventArgs : EventArgs
    {
        public PageEventArgs(int pageIndex)
        {
            PageIndex = pageIndex;
        }

        public int PageIndex { get; }
    }
}
