/*
 * An immutable page-unit rectangle. ToRect turns it into a WPF Rect, and
 * RectExtensions.ToRectangleD turns a Rect back into one.
 */
using System.Windows;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// A rectangle in page units.
    /// </summary>
    public class RectangleD
    {
        public RectangleD(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }

        /// <summary>
        /// WPF's Rect constructor throws ArgumentException for a negative width or height.
        /// </summary>
        public Rect ToRect()
        {
            return new Rect(X, Y, Width, Height);
        }
    }
}
