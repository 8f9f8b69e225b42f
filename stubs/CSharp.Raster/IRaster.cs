// Stand-in for the CSharp.Raster library.
namespace CSharp.Raster
{
    /// <summary>
    /// A raster of interleaved samples.
    /// </summary>
    public interface IRaster<T>
    {
        int Width { get; }
        int Height { get; }
        int ChannelCount { get; }

        /// <summary>
        /// The sample of one channel at a pixel.
        /// </summary>
        T this[int x, int y, int channel] { get; set; }

        /// <summary>
        /// Replaces every sample with its complement, in place.
        /// </summary>
        void Invert();
    }
}
