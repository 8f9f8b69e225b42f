/*
 * Pairs a page index with a point in that page's own unzoomed coordinates, as produced and
 * consumed by the layout's transforms.
 */
using System.Windows;

namespace Workbench.DocumentControls
{
    public class PageAndPoint
    {
        public int PageIndex { get; }
        public Point XpsPoint { get; }

        public PageAndPoint(int pageIndex, Point xpsPoint) {
            PageIndex = pageIndex;
            XpsPoint = xpsPoint;
        }
    }
}
