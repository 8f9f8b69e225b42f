namespace Workbench.DocumentControls
{
    /// <summary>
    /// A request for one tile of a page, as IBitmapProvider.RequestTile takes it. No provider here
    /// serves tiles.
    /// </summary>
    public class TileRequest
    {
    }
}
