// Stand-in for the CSharp.Raster library.
namespace CSharp.Raster
{
    /// <summary>
    /// The sample layout of a raster.
    /// </summary>
    public interface IRasterInfo
    {
        int BitsPerChannel { get; }
        int ChannelCount { get; }
    }

    /// <summary>
    /// The sample layout read from a TIFF file's header.
    /// </summary>
    public interface ITiffInfo : IRasterInfo
    {
    }
}
