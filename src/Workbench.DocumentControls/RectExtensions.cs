/*
 * Geometry helpers on the WPF Rect struct: centre and edge midpoints, a moved copy, a minimum
 * size, and conversion to RectangleD.
 */
using System;
using System.Windows;

namespace Workbench.DocumentControls
{
    public static class RectExtensions
    {
        /// <summary>
        /// The smallest width and height a resized box keeps, so that it can still be grabbed.
        /// </summary>
        private const double MinimumSize = 8;

        public static Point Center(this Rect rect)
        {
            return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        public static Point TopCenter(this Rect rect)
        {
            return new Point(rect.Left + rect.Width / 2, rect.Top);
        }

        public static Point BottomCenter(this Rect rect)
        {
            return new Point(rect.Left + rect.Width / 2, rect.Bottom);
        }

        public static Point LeftCenter(this Rect rect)
        {
            return new Point(rect.Left, rect.Top + rect.Height / 2);
        }

        public static Point RightCenter(this Rect rect)
        {
            return new Point(rect.Right, rect.Top + rect.Height / 2);
        }

        public static Rect WithTranslation(this Rect rect, double deltaX, double deltaY)
        {
            // Rect is a value type, so Offset changes only this copy; the caller's rectangle stays
            // where it was.
            rect.Offset(deltaX, deltaY);
            return rect;
        }

        public static Rect ExtendToMinimumSize(this Rect rect)
        {
            // Keeps the position and only grows a side: a 3 by 20 box becomes 8 by 20.
            return new Rect(rect.X, rect.Y, Math.Max(rect.Width, MinimumSize), Math.Max(rect.Height, MinimumSize));
        }

        public static RectangleD ToRectangleD(this Rect rect)
        {
            return new RectangleD(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
