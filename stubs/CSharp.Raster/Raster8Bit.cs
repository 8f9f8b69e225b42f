// Stand-in for the CSharp.Raster library. TIFF writing is handed on to BitMiracle.LibTiff.NET.
using System;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace CSharp.Raster
{
    /// <summary>
    /// A raster of interleaved 8-bit samples. One channel is grey with 0 as black; four channels are
    /// CMYK ink amounts with 0 as no ink.
    /// </summary>
    public class Raster8Bit : IRaster<byte>
    {
        private readonly byte[] m_samples;

        public Raster8Bit(int width, int height, int channelCount)
        {
            Width = width;
            Height = height;
            ChannelCount = channelCount;
            m_samples = new byte[width * height * channelCount];
        }

        public int Width { get; }
        public int Height { get; }
        public int ChannelCount { get; }

        public byte this[int x, int y, int channel]
        {
            get { return m_samples[(y * Width + x) * ChannelCount + channel]; }
            set { m_samples[(y * Width + x) * ChannelCount + channel] = value; }
        }

        public void Invert()
        {
            for (var idx = 0; idx < m_samples.Length; ++idx)
            {
                m_samples[idx] = (byte)(255 - m_samples[idx]);
            }
        }

        /// <summary>
        /// A new one-channel raster holding a copy of the given channel.
        /// </summary>
        public Raster8Bit ToSingleChannel(int channel)
        {
            var result = new Raster8Bit(Width, Height, 1);
            for (var y = 0; y < Height; ++y)
            {
                for (var x = 0; x < Width; ++x)
                {
                    result[x, y, 0] = this[x, y, channel];
                }
            }
            return result;
        }

        /// <summary>
        /// Writes all channels, or only the given one, as an 8-bit TIFF: one channel min-is-black,
        /// four separated (CMYK). Compression is LZW. A drop count N of 1 or more writes each sample
        /// as its drop level round(value × N / 255); -1 writes the samples as they are.
        /// </summary>
        public void WriteToTiff(FileInfo file, bool useCompression, int dropCount = -1, int channel = -1)
        {
            var channelCount = channel < 0 ? ChannelCount : 1;
            using (var tiff = Tiff.Open(file.FullName, "w"))
            {
                if (tiff == null)
                {
                    throw new IOException("Cannot create " + file.FullName);
                }

                tiff.SetField(TiffTag.IMAGEWIDTH, Width);
                tiff.SetField(TiffTag.IMAGELENGTH, Height);
                tiff.SetField(TiffTag.BITSPERSAMPLE, 8);
                tiff.SetField(TiffTag.SAMPLESPERPIXEL, channelCount);
                tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                tiff.SetField(TiffTag.PHOTOMETRIC, channelCount == 1 ? Photometric.MINISBLACK : Photometric.SEPARATED);
                if (channelCount == 4)
                {
                    tiff.SetField(TiffTag.INKSET, InkSet.CMYK);
                }
                tiff.SetField(TiffTag.COMPRESSION, useCompression ? Compression.LZW : Compression.NONE);
                tiff.SetField(TiffTag.ROWSPERSTRIP, tiff.DefaultStripSize(0));

                var scanline = new byte[Width * channelCount];
                for (var y = 0; y < Height; ++y)
                {
                    for (var x = 0; x < Width; ++x)
                    {
                        for (var c = 0; c < channelCount; ++c)
                        {
                            var value = this[x, y, channel < 0 ? c : channel];
                            scanline[x * channelCount + c] = dropCount < 0 ? value : (byte)Math.Round(value * dropCount / 255.0);
                        }
                    }
                    if (!tiff.WriteScanline(scanline, y))
                    {
                        throw new IOException("Cannot write " + file.FullName);
                    }
                }
            }
        }
    }
}
