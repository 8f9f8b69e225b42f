namespace Workbench.DocumentControls.Drawable
{
    using System;
    using System.Windows;

    /// <summary>
    /// The most important polygon and point methods needed in the document control.
    /// </summary>
    public static class PointExtensions
    {
        /// <summary>
        /// Bounds a value to fit within a specified min and max.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        /// <returns>
        /// The bounded value.
        /// </returns>
        private static double BoundTo(this double value, double min, double max)
        {
            // Min is applied last, so if min is greater than max the result is min.
            return Math.Max(min, Math.Min(value, max));
        }

        /// <summary>
        /// Bounds the point to a specified min and max-rectangle.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="min">The minimum point.</param>
        /// <param name="max">The maximum point.</param>
        /// <returns>The bounded point.</returns>
        public static Point GetPointWithinBounds(this Point point, Point min, Point max)
        {
            // Each axis is clamped on its own, so a point outside the box lands on its nearest
            // edge.
            var x = point.X.BoundTo(min.X, max.X);
            var y = point.Y.BoundTo(min.Y, max.Y);

            return new Point(x, y);
        }

        /// <summary>
        /// Attracts the point, so it creates the accurate vector compared to its start point with the same x- and y-offset.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="startPoint">The start point.</param>
        /// <returns>The attracted point.</returns>
        public static Point GetPointWithSameOffset(this Point point, Point startPoint)
        {
            // calculate delta vector
            var vector = point - startPoint;

            // determine biggest offset
            var biggestOffset = Math.Max(Math.Abs(vector.X), Math.Abs(vector.Y));

            // assign new vector with the biggest offset
            vector.X = Math.Sign(vector.X) * biggestOffset;
            // The larger offset is applied to both axes, keeping each sign; e.g. a delta of (3,-7)
            // becomes (7,-7). An axis with zero delta stays at zero.
            vector.Y = Math.Sign(vector.Y) * biggestOffset;

            return startPoint + vector;
        }
    }
}
