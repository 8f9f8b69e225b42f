namespace Workbench.DocumentControls.Drawable
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// All drawables have to inherit this class.
    /// In reality every drawable must override the Draw method.
    /// There are a dozen of common properties, which can be used to prevent redundant code in other drawables.
    /// </summary>
    public abstract class DrawableBase : IDrawable
    {
        /// <summary>
        /// Gets a collection of dashes which define a dashed stroke line.
        /// </summary>
        protected static readonly DoubleCollection Dashes = new DoubleCollection { 6, 2 };

        /// <inheritdoc />
        public abstract SelectorType SelectorType { get; }

        /// <inheritdoc />
        public abstract IUiSelector CreateUiSelector(Size pageSize);

        /// <summary>
        /// Gets the thickness of the stroke.
        /// </summary>
        /// <remarks>
        /// This value is const and should never be changed. We need this value in searching for defect contours.
        /// </remarks>
        protected static double Thickness => 1;

        /// <summary>
        /// Draws the specified panel using the given creation data.
        /// </summary>
        /// <param name="panel">The panel on which to draw.</param>
        /// <param name="creationData">The specifications of the drawable element.</param>
        public void Draw(Panel panel, CreationData creationData)
        {
            // Both arguments are required; a null throws before anything is drawn.
            if (panel == null)
            {
                throw new ArgumentNullException(nameof(panel));
            }

            if (creationData == null)
            {
                throw new ArgumentNullException(nameof(creationData));
            }

            // The panel must already have the bounding box size within 0.001, so callers set
            // Height and Width before drawing.
            if (Math.Abs(panel.Height - creationData.BoundingBox.Height) > 0.001 || Math.Abs(panel.Width - creationData.BoundingBox.Width) > 0.001)
            {
                throw new ArgumentException("BoundingBox size does not match Panel size.");
            }

            // clear the old children
            panel.Children.Clear();

            // add a new child
            var drawableElement = DrawImpl(creationData);
            // The panel always ends up with exactly one child, the newly drawn element.
            panel.Children.Add(drawableElement);

            // take the minWidth and minHeight from the drawable element
            panel.MinWidth = drawableElement.MinWidth;
            // The drawable's minimum size is copied so the panel can't shrink below it.
            panel.MinHeight = drawableElement.MinHeight;
        }

        /// <summary>
        /// Draws the specific drawable.
        /// </summary>
        /// <param name="creationData">The specifications of the drawable element.</param>
        /// <returns>The framework element which represents the drawable.</returns>
        protected abstract FrameworkElement DrawImpl(CreationData creationData);

        /// <summary>
        /// Creates a preset shape and adds it to the document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="pageIndex">The index of the page.</param>
        /// <param name="creationData">The specifications of the drawable element.</param>
        public abstract void CreatePresetShape(IDocument document, int pageIndex, CreationData creationData);
    }
}
