namespace Workbench.DocumentControls.Drawable
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// The value container interface, which holds the points to define a polygon or rectangle.
    /// </summary>
    public interface ICreationData
    {
        /// <summary>
        /// Gets a bounding box, which holds the dimensions of the selector.
        /// </summary>
        Rect BoundingBox { get; }

        /// <summary>
        /// Gets the start point of the selector.
        /// </summary>
        Point StartPoint { get; }

        /// <summary>
        /// Gets the end point of the selector.
        /// </summary>
        Point EndPoint { get; }

        /// <summary>
        /// Gets or sets the (optional) points that form the outline of the polygon.
        /// </summary>
        List<Point> Points { get; set; }
    }
}
