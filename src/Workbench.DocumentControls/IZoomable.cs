namespace Workbench.DocumentControls
{
    /// <summary>
    /// An interface that provides access to the current scale factor (zoom).
    /// </summary>
    public interface IZoomable
    {
        /// <summary>
        /// Gets a factor by which the document page is enlarged.
        /// </summary>
        double Zoom { get; }
    }
}
