using System.Windows;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// Where DocumentControl.NavigateTo takes the view, and at which zoom.
    /// </summary>
    public class ZoomTarget
    {
        public enum ZoomType
        {
            Percentage,
            PercentageAndPoint,
            PageWidth,
            PageHeight,
            WholePage,
            TargetRect,
            TargetRectAndZoom,
        }

        public ZoomTarget(ZoomType zoom)
        {
            Zoom = zoom;
        }

        /// <param name="zoom">The kind of target.</param>
        /// <param name="percentage">The zoom in percent, for the Percentage kinds and TargetRectAndZoom.</param>
        /// <param name="point">The scroll offset, for PercentageAndPoint.</param>
        /// <param name="targetRect">The page area to show, in page units, for the TargetRect kinds.</param>
        public ZoomTarget(ZoomType zoom, double percentage, Point point = default(Point), Rect targetRect = default(Rect))
            : this(zoom)
        {
            Percentage = percentage;
            Point = point;
            TargetRect = targetRect;
        }

        public ZoomType Zoom { get; }
        public double Percentage { get; }
        public Point Point { get; }
        public Rect TargetRect { get; }
    }
}
