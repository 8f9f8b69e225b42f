using System;
using System.IO;
using CSharp.Raster;
using Xunit;

namespace Workbench.Tests
{
    public class RasterTests : IDisposable
    {
        private readonly FileInfo m_file = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tif"));

        public void Dispose()
        {
            m_file.Delete();
        }

        private static Raster8Bit CreatePattern(int channelCount)
        {
            var raster = new Raster8Bit(7, 5, channelCount);
            for (var y = 0; y < raster.Height; ++y)
                for (var x = 0; x < raster.Width; ++x)
                    for (var c = 0; c < channelCount; ++c)
                        raster[x, y, c] = (byte)(x * 37 + y * 11 + c * 60);
            return raster;
        }

        [Theory]
        [InlineData(1, false)]
        [InlineData(4, true)]
        public void AWrittenRasterReadsBackEqual(int channelCount, bool useCompression)
        {
            var raster = CreatePattern(channelCount);

            raster.WriteToTiff(m_file, useCompression);

            var info = m_file.GetTiffInfo();
            Assert.Equal(8, info.BitsPerChannel);
            Assert.Equal(channelCount, info.ChannelCount);
            var read = TiffRaster.CreateFromFile(m_file, false);
            Assert.Equal(channelCount, read.ChannelCount);
            for (var y = 0; y < raster.Height; ++y)
                for (var x = 0; x < raster.Width; ++x)
                    for (var c = 0; c < channelCount; ++c)
                        Assert.Equal(raster[x, y, c], read[x, y, c]);
        }

        [Fact]
        public void ADropCountWritesDropLevelsAndAChannelWritesOnlyThatChannel()
        {
            var raster = CreatePattern(4);

            raster.WriteToTiff(m_file, true, 3, 2);

            var read = TiffRaster.CreateFromFile(m_file, false);
            Assert.Equal(1, read.ChannelCount);
            for (var y = 0; y < raster.Height; ++y)
                for (var x = 0; x < raster.Width; ++x)
                    Assert.Equal(Math.Round(raster[x, y, 2] * 3 / 255.0), read[x, y, 0]);
        }

        [Fact]
        public void AFileThatIsNotATiffThrowsLoadException()
        {
            File.WriteAllText(m_file.FullName, "not an image");

            Assert.Throws<TiffRaster.LoadException>(() => m_file.GetTiffInfo());
            Assert.Throws<TiffRaster.LoadException>(() => TiffRaster.CreateFromFile(m_file, false));
        }
    }
}
