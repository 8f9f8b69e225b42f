namespace Workbench.DocumentControls.Drawable
{
    using System;
    using System.Windows;

    /// <summary>
    /// The UiSelectorAdornerFactory factory provides an easy way to obtain a selector adorner.
    /// </summary>
    public static class UiSelectorAdornerFactory
    {
        /// <summary>
        /// Creates instance from a document viewer, the dimensions of the document page and zoomable object and a specific UI selector.
        /// </summary>
        /// <param name="pageView">The document viewer.</param>
        /// <param name="pageSize">The page size.</param>
        /// <param name="zoomable">The zoomable provider for accessing the scale factor.</param>
        /// <param name="drawable">A drawable element.</param>
        /// <returns>The instance.</returns>
        public static DrawablePageUiSelectorAdornerBase Create(FrameworkElement pageView, Size pageSize, IZoomable zoomable, IDrawable drawable)
        {
            // The selector works in zoomed units; the adorners divide by the zoom when a selection
            // ends.
            var selector = drawable.CreateUiSelector(new Size(pageSize.Width * zoomable.Zoom, pageSize.Height * zoomable.Zoom));

            if (selector == null)
            {
                // A drawable that offers no selector gives a null adorner, not an exception.
                return null;
            }
            else if (selector is UiAreaSelector)
            {
                return new DrawablePageUiSelectorAdorner(pageView, zoomable, selector);
            }
            else if (selector is UiAreaPointSelector)
            {
                return new DocumentPageUiAreaPointSelectorAdorner(pageView, zoomable, selector);
            }

            // Only the two known selector classes are accepted; any other selector type throws.
            throw new NotSupportedException("The selector type is not supported.");
        }
    }
}
