using System.Windows.Media;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// This is the simple interface for a render assembly.
    /// Currently this provides a simple two-function-api for any render DLL (e. g. PdfiumRenderer.dll).
    /// </summary>
    public interface IBitmapProvider
    {
        /// <summary>
        /// Requests a bitmap with the given parameters.
        /// </summary>
        /// <param name="request">Parameters like raster-size, page-number, etc. are included.</param>
        void RequestTile(TileRequest request);

        /// <summary>
        /// Frees the memory of the specified raster.
        /// </summary>
        /// <param name="raster">The raster with the bitmap.</param>
        void FreeRaster(Tile.Raster raster);

        /// <summary>
        /// Gets the full page image given at the current, initial position (page = 0).
        /// </summary>
        /// <returns>The texture which is used by the core control.</returns>
        ImageSource GetFullPageImage();

        /// <summary>
        /// Resets the bitmap provider.
        /// Removes all previously stored raster images and other data in the underlying assembly and resets the bitmap provider class itself.
        /// </summary>
        void Reset();
    }
}
