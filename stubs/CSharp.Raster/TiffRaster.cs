// Stand-in for the CSharp.Raster library. TIFF reading is handed on to BitMiracle.LibTiff.NET.
using System;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace CSharp.Raster
{
    /// <summary>
    /// Loads 8-bit grey and CMYK TIFF files.
    /// </summary>
    public static class TiffRaster
    {
        /// <summary>
        /// Thrown for a file that is not a TIFF this library can read.
        /// </summary>
        public class LoadException : Exception
        {
            public LoadException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Loads an 8-bit grey (one channel) or CMYK (four channels) file, contiguous or planar.
        /// </summary>
        /// <param name="fileInfo">The TIFF file.</param>
        /// <param name="keepMinIsWhite">False inverts a min-is-white grey file on load, so that 0 is
        /// black in every grey raster; true keeps its samples as stored.</param>
        public static Raster8Bit CreateFromFile(FileInfo fileInfo, bool keepMinIsWhite)
        {
            using (var tiff = Open(fileInfo))
            {
                var width = tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                var height = tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                var bitsPerSample = tiff.GetFieldDefaulted(TiffTag.BITSPERSAMPLE)[0].ToInt();
                var samplesPerPixel = tiff.GetFieldDefaulted(TiffTag.SAMPLESPERPIXEL)[0].ToInt();
                var photometric = GetPhotometric(tiff);
                var isGrey = samplesPerPixel == 1 && (photometric == Photometric.MINISBLACK || photometric == Photometric.MINISWHITE);
                var isCmyk = samplesPerPixel == 4 && photometric == Photometric.SEPARATED;
                if (bitsPerSample != 8 || !(isGrey || isCmyk) || tiff.IsTiled())
                {
                    throw new LoadException("Only 8-bit grey and CMYK strip TIFF files can be loaded: " + fileInfo.FullName);
                }

                var raster = new Raster8Bit(width, height, samplesPerPixel);
                var scanline = new byte[tiff.ScanlineSize()];
                var isPlanar = tiff.GetFieldDefaulted(TiffTag.PLANARCONFIG)[0].ToInt() == (int)PlanarConfig.SEPARATE;
                // A planar file holds one plane a channel, each read on its own.
                for (var plane = 0; plane < (isPlanar ? samplesPerPixel : 1); ++plane)
                {
                    for (var y = 0; y < height; ++y)
                    {
                        if (!tiff.ReadScanline(scanline, y, (short)plane))
                        {
                            throw new LoadException("Cannot read " + fileInfo.FullName);
                        }
                        for (var x = 0; x < width; ++x)
                        {
                            if (isPlanar)
                            {
                                raster[x, y, plane] = scanline[x];
                                continue;
                            }
                            for (var c = 0; c < samplesPerPixel; ++c)
                            {
                                raster[x, y, c] = scanline[x * samplesPerPixel + c];
                            }
                        }
                    }
                }

                if (photometric == Photometric.MINISWHITE && !keepMinIsWhite)
                {
                    raster.Invert();
                }
                return raster;
            }
        }

        internal static Tiff Open(FileInfo fileInfo)
        {
            var tiff = File.Exists(fileInfo.FullName) ? Tiff.Open(fileInfo.FullName, "r") : null;
            if (tiff == null)
            {
                throw new LoadException("Not a readable TIFF file: " + fileInfo.FullName);
            }
            return tiff;
        }

        private static Photometric GetPhotometric(Tiff tiff)
        {
            var field = tiff.GetField(TiffTag.PHOTOMETRIC);
            return field == null ? Photometric.MINISBLACK : (Photometric)field[0].ToInt();
        }
    }
}
