using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Workbench.DocumentControls
{
    public static class ScrollViewerExtensionMethods
    {
        /// <summary>
        /// How near a control is to the visible part of the content; the order runs outward.
        /// </summary>
        public enum ViewProximity
        {
            InView,
            Close,
            Far,
        }

        /// <summary>
        /// The visible part of the content, in content units.
        /// </summary>
        public static Rect GetViewport(this ScrollViewer scrollViewer)
        {
            return new Rect(scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset, scrollViewer.ViewportWidth, scrollViewer.ViewportHeight);
        }

        public static void ScrollBy(this ScrollViewer scrollViewer, double deltaX, double deltaY)
        {
            scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + deltaX);
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + deltaY);
        }

        public static void ScrollToHorizontalCenter(this ScrollViewer scrollViewer)
        {
            scrollViewer.ScrollToHorizontalOffset((scrollViewer.ExtentWidth - scrollViewer.ViewportWidth) / 2);
        }

        public static void ScrollToVerticalCenter(this ScrollViewer scrollViewer)
        {
            scrollViewer.ScrollToVerticalOffset((scrollViewer.ExtentHeight - scrollViewer.ViewportHeight) / 2);
        }

        /// <summary>
        /// The vector from the viewport's centre to the point; scrolling by it centres the point.
        /// </summary>
        public static Vector GetDeltaToViewportCenter(this ScrollViewer scrollViewer, Point point)
        {
            return point - scrollViewer.GetViewport().Center();
        }

        /// <summary>
        /// For controls placed on a canvas with Canvas.Left, Canvas.Top, Width and Height: InView
        /// when a control meets the viewport, Close when it lies within one viewport size of it,
        /// else Far.
        /// </summary>
        public static Dictionary<FrameworkElement, ViewProximity> GetViewProximities(this ScrollViewer scrollViewer, IEnumerable<FrameworkElement> controls)
        {
            var viewport = scrollViewer.GetViewport();
            var surroundings = viewport;
            surroundings.Inflate(viewport.Width, viewport.Height);
            var proximities = new Dictionary<FrameworkElement, ViewProximity>();
            foreach (var control in controls)
            {
                var bounds = new Rect(Canvas.GetLeft(control), Canvas.GetTop(control), control.Width, control.Height);
                proximities[control] = bounds.IntersectsWith(viewport)
                    ? ViewProximity.InView
                    : bounds.IntersectsWith(surroundings) ? ViewProximity.Close : ViewProximity.Far;
            }
            return proximities;
        }
    }
}
