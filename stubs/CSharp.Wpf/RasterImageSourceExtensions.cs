// Stand-in for the CSharp.Wpf library.
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CSharp.Raster
{
    public static class RasterImageSourceExtensions
    {
        /// <summary>
        /// A Gray8 bitmap for one channel, a Cmyk32 bitmap for four.
        /// </summary>
        public static ImageSource ToImageSource(this IRaster<byte> raster)
        {
            var channelCount = raster.ChannelCount;
            var stride = raster.Width * channelCount;
            var pixels = new byte[stride * raster.Height];
            for (var y = 0; y < raster.Height; ++y)
            {
                for (var x = 0; x < raster.Width; ++x)
                {
                    for (var c = 0; c < channelCount; ++c)
                    {
                        pixels[y * stride + x * channelCount + c] = raster[x, y, c];
                    }
                }
            }

            var format = channelCount == 1 ? PixelFormats.Gray8 : PixelFormats.Cmyk32;
            var bitmap = BitmapSource.Create(raster.Width, raster.Height, 96, 96, format, null, pixels, stride);
            bitmap.Freeze();
            return bitmap;
        }
    }
}
