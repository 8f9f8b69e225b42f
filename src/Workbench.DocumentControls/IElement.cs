namespace Workbench.DocumentControls
{
    using System;

    /// <summary>
    /// Represents a drawable element.
    /// </summary>
    public interface IElement : IDisposable
    {
        /// <summary>
        /// Gets the bounding rectangular box of the element.
        /// </summary>
        /// <returns>The dimensions.</returns>
        RectangleD GetBoundingBox();

        /// <summary>
        /// Sets the bounding rectangular box of the element.
        /// </summary>
        /// <param name="rectangle">The value container.</param>
        /// <param name="isInvertedHorizontally">True if the element has been switched on its horizontal axis before.</param>
        /// <param name="isInvertedVertically">True if the element has been switched on its vertical axis before.</param>
        void SetBoundingBox(RectangleD rectangle, bool isInvertedHorizontally = false, bool isInvertedVertically = false);

        /// <summary>
        /// Gets the index of the page.
        /// </summary>
        int PageIndex { get; }

        /// <summary>
        /// Copies this element to another page.
        /// </summary>
        /// <param name="newPageIndex">The index of the page.</param>
        /// <returns>The element.</returns>
        /// <remarks>
        /// The newly created element need not be copied to the document.
        /// This will be carried out by the ElementSelectionManager.
        /// </remarks>
        IElement Copy(int newPageIndex);

        /// <summary>
        /// Gets a value indicating whether the element is a contour (defect detection).
        /// </summary>
        /// <returns>See description.</returns>
        bool IsContour();
    }
}
