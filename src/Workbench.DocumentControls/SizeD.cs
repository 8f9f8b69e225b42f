/*
 * An immutable page-unit size; ToSize turns it into the WPF Size that DrawablePageControl passes
 * to the selector factory.
 */
using System.Windows;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// A size in page units.
    /// </summary>
    public class SizeD
    {
        public SizeD(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }

        /// <summary>
        /// WPF's Size constructor throws ArgumentException for a negative width or height.
        /// </summary>
        public Size ToSize()
        {
            return new Size(Width, Height);
        }
    }
}
