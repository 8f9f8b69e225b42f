/*
 * Checks the TIFF export's option view model, how curve files are read, and the raster that
 * ImageExportCommand.WriteRaster writes. Choices set on a TiffOutputViewModel that is marked
 * Accepted show up in the next one built, so that state outlives a single test. For that reason
 * the first test puts compression and splitting back in its finally block. The culture test
 * likewise restores the thread's culture afterwards.
 */
using System.Globalization;
using System.Linq;
using System.IO;
using CSharp.Raster;
using Workbench.Commands;
using Workbench.ViewModel;
using Xunit;

namespace Workbench.Tests
{
    /// <summary>
    /// The export's options and the TIFF it writes.
    /// </summary>
    public class ExportTests : TestBase
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so the messages and view models this
        /// service records start empty in every test.
        /// </summary>
        private readonly TestDialogService m_dialogs = new TestDialogService();

        [Fact]
        public void OutputOptionsOfferTheCurvesOfTheChannelsAndAcceptedChoicesStay()
        {
            // A 3×2 one-channel raster has a single ink, so it gets only the black curve and no
            // option to split channels.
            var grey = new TiffOutputViewModel(m_dialogs, new Raster8Bit(3, 2, 1));
            Assert.False(grey.AllowSplitChannels);
            Assert.Equal(new[] { "Black_lin.dat" }, grey.LinearizationOptions.Select(o => o.File.Name));

            var cmyk = new TiffOutputViewModel(m_dialogs, new Raster8Bit(3, 2, 4));
            Assert.True(cmyk.AllowSplitChannels);
            Assert.Equal(new[] { "Cyan_lin.dat", "Magenta_lin.dat", "Yellow_lin.dat", "Black_lin.dat" }, cmyk.LinearizationOptions.Select(o => o.File.Name));
            // The defaults for a fresh option set are compression on, splitting off and
            // normalizing on.
            Assert.Equal(new[] { true, false, true }, new[] { cmyk.UseCompression, cmyk.SplitChannels, cmyk.Normalize });
            Assert.All(cmyk.LinearizationOptions, o => Assert.False(o.IsEnabled));

            // The choices accepted below carry over to later view models, so the finally block
            // accepts compression on and splitting off again before other tests run.
            try
            {
                cmyk.UseCompression = false;
                cmyk.SplitChannels = true;
                cmyk.LinearizationOptions[1].IsEnabled = true;
                cmyk.Accepted = true;

                var next = new TiffOutputViewModel(m_dialogs, new Raster8Bit(3, 2, 4));
                Assert.Equal(new[] { false, true }, new[] { next.UseCompression, next.SplitChannels });
                // Only the option enabled above, magenta at index 1, comes back enabled.
                Assert.Equal(new[] { false, true, false, false }, next.LinearizationOptions.Select(o => o.IsEnabled));
                // The magenta curve file reads as 256 values, each equal to its index from 0 to
                // 255.
                Assert.Equal(Enumerable.Range(0, 256).Select(o => (double)o), next.LinearizationOptions[1].ReadCurveData());
            }
            finally
            {
                new TiffOutputViewModel(m_dialogs, new Raster8Bit(3, 2, 4)) { UseCompression = true, SplitChannels = false, Accepted = true };
            }
        }

        [Fact]
        public void CurveFilesAreReadWithADecimalPointOnAnyMachine()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // German formatting uses a comma as the decimal separator, so "0.5" read with the
                // current culture would be misread; the expected values prove the file is parsed
                // independently of culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var file = new FileInfo(PathOf("curve.dat"));
                File.WriteAllLines(file.FullName, new[] { "0.5", "254.25" });

                var option = new LinearizationOption(m_dialogs, true, file, file.Directory);

                Assert.Equal(new[] { 0.5, 254.25 }, option.ReadCurveData());
            }
            finally
            {
                // CurrentCulture belongs to the thread, and later tests on this thread would
                // otherwise run with German formatting.
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// With a drop count of 1, a 255 sample is written as round(255 × 1 / 255) = 1; with -1 it
        /// stays 255.
        /// </summary>
        [Theory]
        [InlineData(1, 1)]
        [InlineData(-1, 255)]
        public void TheScreenedRasterIsWrittenAsDropLevelsUnlessNormalized(int dropCount, int white)
        {
            // A 4×2 grey raster that is 0 everywhere except the pixels at (1,0) and (2,1).
            var raster = new Raster8Bit(4, 2, 1);
            raster[1, 0, 0] = 255;
            raster[2, 1, 0] = 255;
            var options = new TiffOutputViewModel(m_dialogs, raster);
            var file = new FileInfo(PathOf("out.tif"));

            ImageExportCommand.WriteRaster(raster, file, options, dropCount);

            var read = TiffRaster.CreateFromFile(file, false);
            // Index o maps to x = o % 4 and y = o / 4, so the list runs through row 0 and then row
            // 1; the two set pixels land at indexes 1 and 6.
            Assert.Equal(new[] { 0, white, 0, 0, 0, 0, white, 0 }, Enumerable.Range(0, 8).Select(o => (int)read[o % 4, o / 4, 0]));
        }
    }
}
