namespace Workbench.DocumentControls.Drawable
{
    using System;
    using System.Windows;

    /// <summary>
    /// The UiAreaSelector can be used to select common areas like a rectangle, circle or cross.
    /// </summary>
    public class UiAreaSelector : UiAreaSelectorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UiAreaSelector"/> class.
        /// </summary>
        /// <param name="pageSize">The page size.</param>
        /// <param name="drawable">The drawable.</param>
        public UiAreaSelector(Size pageSize, IDrawable drawable)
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

            // The panel's margin is its top-left position on the canvas, so it starts at the press
            // point.
            Panel.Margin = new Thickness(CreationData.StartPoint.X, CreationData.StartPoint.Y, 0, 0);
        }
    }
}
