namespace Workbench.DocumentControls.Drawable
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// All selectors must inherit this interface.
    /// Selectors are a mechanism for user interaction and a contain a creation data value container.
    /// </summary>
    public interface IUiSelector
    {
        /// <summary>
        /// Creates a drawable with a specified start point.
        /// </summary>
        /// <param name="point">The specified start point.</param>
        void Start(Point point);

        /// <summary>
        /// Move the end point of the drawable along the specified point.
        /// </summary>
        /// <param name="point">The specified end point.</param>
        /// <param name="sameOffset">Flag whether to attract the vector to have the same distance.</param>
        void Move(Point point, bool sameOffset = false);

        /// <summary>
        /// Gets the value container.
        /// </summary>
        CreationData CreationData { get; }

        /// <summary>
        /// Gets the size of the page.
        /// </summary>
        Size PageSize { get; }

        /// <summary>
        /// Gets the underlying drawable.
        /// </summary>
        IDrawable Drawable { get; }

        /// <summary>
        /// Gets the panel with which the user shall interact.
        /// </summary>
        Panel Panel { get; }

        /// <summary>
        /// Gets or sets a condition, which checks if the creation data is valid.
        /// </summary>
        Func<CreationData, bool> FinishCondition { get; set; }
    }
}
