namespace Workbench.DocumentControls
{
    using System;
    using System.Windows;

    /// <summary>
    /// Positions document pages in the viewport and converts between layout points and page points.
    /// </summary>
    public interface IPageLayout
    {
        /// <summary>
        /// Gets or sets the document.
        /// </summary>
        IDocument Document { get; set; }

        /// <summary>
        /// Gets the alignment.
        /// </summary>
        Alignment Alignment { get; }

        /// <summary>
        /// Gets the page margin.
        /// </summary>
        int PageMargin { get; }

        /// <summary>
        /// Gets or sets the size of the viewport.
        /// </summary>
        Size ViewportSize { get; set; }

        /// <summary>
        /// Gets a value indicating whether the layout uses viewport size.
        /// </summary>
        /// <remarks>
        /// Some layouts use available for display area for determining the size and positioning pages.
        /// </remarks>
        bool UsesViewportSize { get; }

        /// <summary>
        /// Gets a value indicating whether it is a single page view.
        /// </summary>
        bool SinglePageView { get; }

        /// <summary>
        /// Gets or sets the zoom.
        /// </summary>
        /// <remarks>
        /// Zoom is in percent.
        /// </remarks>
        double Zoom { get; set; }

        /// <summary>
        /// Gets the number of pages.
        /// </summary>
        int PageCount { get; }

        /// <summary>
        /// Invalidates any cached layout, usually because of a change to viewport size or configuration.
        /// </summary>
        void InvalidateLayout();

        /// <summary>
        /// Gets the page bounds for the specified page.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <returns>
        /// Returns the bounds of the page as currently laid out by the page layout.
        /// </returns>
        Rect GetPageBounds(int pageIndex);

        /// <summary>
        /// Transform the point in layout coordinates to a page and point on that page (both in PDF coordinates).
        /// </summary>
        /// <param name="pointInLayout">The point in layout coordinates.</param>
        /// <returns>Returns a PageAndPoint indicating the logical page index and point on that page recovered.</returns>
        PageAndPoint TransformToPagePoint(Point pointInLayout);

        /// <summary>
        /// Transforms from a page point to a point in layout coordinates.
        /// </summary>
        /// <param name="pageAndPoint">The <see cref="PageAndPoint" /> information containing the logical page index and point on that page (PDF coordinates)</param>
        /// <returns>Returns the point (in layout coordinates) corresponding to the page and point within the page transformed from PDF coordinates.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if page index is out of range.</exception>
        Point TransformFromPagePoint(PageAndPoint pageAndPoint);
    }
}
