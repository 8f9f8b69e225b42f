// Plain stand-in for the outside MakoConvertToTiff renderer: it decodes a PNG, JPEG, BMP or GIF
// with SkiaSharp and writes it as an 8-bit TIFF through CSharp.Raster.
// Usage: MakoConvertToTiff "source" "target.tif" resolution ["ICC profile"]
// With a profile the TIFF is CMYK, from a plain RGB to CMYK conversion (the profile itself is not
// applied); without one it is grey. The resolution is not used. It exits with 1 on what it's
// unable to read.
using System;
using System.IO;
using CSharp.Raster;
using SkiaSharp;

namespace MakoConvertToTiff
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Usage: MakoConvertToTiff source target.tif resolution [profile]");
                return 2;
            }

            using (var bitmap = Decode(args[0]))
            {
                if (bitmap == null)
                {
                    Console.Error.WriteLine("Cannot read " + args[0]);
                    return 1;
                }

                var raster = args.Length > 3 ? ToCmyk(bitmap) : ToGrey(bitmap);
                raster.WriteToTiff(new FileInfo(args[1]), true);
                Console.WriteLine("Converted {0} to {1}", args[0], args[1]);
                return 0;
            }
        }

        private static SKBitmap Decode(string path)
        {
            var bitmap = File.Exists(path) ? SKBitmap.Decode(path) : null;
            if (bitmap == null)
            {
                return null;
            }
            using (bitmap)
            {
                return bitmap.Copy(SKColorType.Rgba8888);
            }
        }

        /// <summary>
        /// The pixel's colour over white, as transparent parts print on white paper.
        /// </summary>
        private static void GetRgb(SKBitmap bitmap, int x, int y, out double red, out double green, out double blue)
        {
            var color = bitmap.GetPixel(x, y);
            var alpha = color.Alpha / 255.0;
            red = color.Red * alpha + 255 * (1 - alpha);
            green = color.Green * alpha + 255 * (1 - alpha);
            blue = color.Blue * alpha + 255 * (1 - alpha);
        }

        private static Raster8Bit ToGrey(SKBitmap bitmap)
        {
            var raster = new Raster8Bit(bitmap.Width, bitmap.Height, 1);
            for (var y = 0; y < bitmap.Height; ++y)
            {
                for (var x = 0; x < bitmap.Width; ++x)
                {
                    GetRgb(bitmap, x, y, out var red, out var green, out var blue);
                    raster[x, y, 0] = (byte)Math.Round(0.299 * red + 0.587 * green + 0.114 * blue);
                }
            }
            return raster;
        }

        private static Raster8Bit ToCmyk(SKBitmap bitmap)
        {
            var raster = new Raster8Bit(bitmap.Width, bitmap.Height, 4);
            for (var y = 0; y < bitmap.Height; ++y)
            {
                for (var x = 0; x < bitmap.Width; ++x)
                {
                    GetRgb(bitmap, x, y, out var red, out var green, out var blue);
                    var black = 255 - Math.Max(red, Math.Max(green, blue));
                    var rest = 255 - black;
                    raster[x, y, 0] = (byte)Math.Round(rest > 0 ? (rest - red) * 255 / rest : 0);
                    raster[x, y, 1] = (byte)Math.Round(rest > 0 ? (rest - green) * 255 / rest : 0);
                    raster[x, y, 2] = (byte)Math.Round(rest > 0 ? (rest - blue) * 255 / rest : 0);
                    raster[x, y, 3] = (byte)Math.Round(black);
                }
            }
            return raster;
        }
    }
}
