namespace Workbench.DocumentControls.Drawable
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// All drawables must inherit this interface.
    /// Drawables must have a counterpart-selector which takes care of interaction with the document by the user.
    /// </summary>
    public interface IDrawable
    {
        /// <summary>
        /// Gets the type of the selector.
        /// </summary>
        SelectorType SelectorType { get; }

        /// <summary>
        /// Creates a new UI selector, which is a mechanism to handle user interaction with a drawable.
        /// </summary>
        /// <param name="pageSize">The page size.</param>
        /// <returns>A UI selector.</returns>
        IUiSelector CreateUiSelector(Size pageSize);

        /// <summary>
        /// Draws the specified panel using the given creation data.
        /// </summary>
        /// <param name="panel">The panel on which to draw.</param>
        /// <param name="creationData">The specifications of the drawable element.</param>
        void Draw(Panel panel, CreationData creationData);

        /// <summary>
        /// Creates a preset shape from a drawable.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="pageIndex">The index of the page.</param>
        /// <param name="creationData">The value container.</param>
        void CreatePresetShape(IDocument document, int pageIndex, CreationData creationData);
    }
}
