namespace Workbench.DocumentControls.Tile
{
    /// <summary>
    /// The bitmap of a tile, as IBitmapProvider.FreeRaster takes it. No provider here serves tiles.
    /// </summary>
    public class Raster
    {
    }
}
