namespace Workbench.DocumentControls
{
    /// <summary>
    /// The shape type.
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// The ellipse.
        /// </summary>
        Ellipse,

        /// <summary>
        /// The polygon / any shape.
        /// </summary>
        Polygon
    }
}
