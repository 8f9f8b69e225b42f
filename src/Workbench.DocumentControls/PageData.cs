/*
 * Holds a page index and its layout bounds, which are Rect.Empty until something sets them.
 */
using System.Windows;

namespace Workbench.DocumentControls
{
    internal class PageData
    {
        public int PageIndex { get; }
        public Rect Bounds { get; set; }

        public PageData(int pageIndex) {
            PageIndex = pageIndex;
            Bounds = Rect.Empty;
        }
    }
}
