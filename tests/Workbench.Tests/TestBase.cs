using System;
using System.IO;
using BitMiracle.LibTiff.Classic;
using CSharp.Raster;
using Workbench.Properties;

namespace Workbench.Tests
{
    /// <summary>
    /// Gives each test a folder of its own and drops the settings it changed in memory.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        private readonly DirectoryInfo m_folder = Directory.CreateTempSubdirectory("workbench-tests");

        public virtual void Dispose()
        {
            Settings.Default.Reload();
            m_folder.Delete(true);
        }

        protected string PathOf(string fileName)
        {
            return Path.Combine(m_folder.FullName, fileName);
        }

        /// <summary>
        /// A 16 × 8 TIFF holding a ramp in each channel.
        /// </summary>
        protected FileInfo CreateTiff(int channelCount)
        {
            var raster = new Raster8Bit(16, 8, channelCount);
            for (var y = 0; y < raster.Height; ++y)
                for (var x = 0; x < raster.Width; ++x)
                    for (var c = 0; c < channelCount; ++c)
                        raster[x, y, c] = (byte)(x * 16);
            var file = new FileInfo(PathOf(channelCount + ".tif"));
            raster.WriteToTiff(file, false);
            return file;
        }

        /// <summary>
        /// A blank TIFF of any sample layout, such as 8-bit RGB or 16-bit grey.
        /// </summary>
        protected FileInfo CreateOtherTiff(int bitsPerSample, int samplesPerPixel, Photometric photometric)
        {
            var file = new FileInfo(PathOf(bitsPerSample + "x" + samplesPerPixel + ".tif"));
            using (var tiff = Tiff.Open(file.FullName, "w"))
            {
                tiff.SetField(TiffTag.IMAGEWIDTH, 4);
                tiff.SetField(TiffTag.IMAGELENGTH, 2);
                tiff.SetField(TiffTag.BITSPERSAMPLE, bitsPerSample);
                tiff.SetField(TiffTag.SAMPLESPERPIXEL, samplesPerPixel);
                tiff.SetField(TiffTag.PHOTOMETRIC, photometric);
                tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                var scanline = new byte[4 * samplesPerPixel * bitsPerSample / 8];
                tiff.WriteScanline(scanline, 0);
                tiff.WriteScanline(scanline, 1);
            }
            return file;
        }
    }
}
