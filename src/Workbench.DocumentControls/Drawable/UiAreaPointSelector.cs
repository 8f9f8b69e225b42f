namespace Workbench.DocumentControls.Drawable
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// The UiAreaPointSelector can be used to select areas defined by multiple points, like a polygon.
    /// </summary>
    public class UiAreaPointSelector : UiAreaSelectorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UiAreaPointSelector"/> class.
        /// </summary>
        /// <param name="pageSize">The page size.</param>
        /// <param name="drawable">The drawable.</param>
        public UiAreaPointSelector(Size pageSize, IDrawable drawable)
            : base(pageSize, drawable)
        {
        }

        /// <inheritdoc />
        public override void Start(Point point)
        {
            // The point must lie within the page, edges included, or an ArgumentException is
            // thrown.
            if (point.X < 0 || point.Y < 0 || point.X > PageSize.Width || point.Y > PageSize.Height)
            {
                throw new ArgumentException("Cannot have a start point outside the bounds of the page size.");
            }

            CreationData.StartPoint = point;
            // The start point becomes the first polygon vertex, so Points holds one entry after
            // Start.
            CreationData.Points.Add(point);

            Panel.Margin = new Thickness(CreationData.StartPoint.X, CreationData.StartPoint.Y, 0, 0);
            Panel.Background = Brushes.Transparent;
        }
    }
}
