// Stand-in for the CSharp.Raster library. TIFF reading is handed on to BitMiracle.LibTiff.NET.
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace CSharp.Raster
{
    public static class TiffFileInfoExtensions
    {
        private class TiffInfo : ITiffInfo
        {
            public int BitsPerChannel { get; set; }
            public int ChannelCount { get; set; }
        }

        /// <summary>
        /// Reads the header only. Throws TiffRaster.LoadException for a file that is not a readable
        /// TIFF.
        /// </summary>
        public static ITiffInfo GetTiffInfo(this FileInfo fileInfo)
        {
            using (var tiff = TiffRaster.Open(fileInfo))
            {
                return new TiffInfo
                {
                    BitsPerChannel = tiff.GetFieldDefaulted(TiffTag.BITSPERSAMPLE)[0].ToInt(),
                    ChannelCount = tiff.GetFieldDefaulted(TiffTag.SAMPLESPERPIXEL)[0].ToInt()
                };
            }
        }
    }
}
