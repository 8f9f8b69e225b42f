/*
 * Tests the error-diffusion screener on synthetic ramps, checking the output levels it produces,
 * how well it keeps the mean grey, whether its results repeat, how it applies curves and when it
 * raises its change event. Helpers build a 3 × 2 weight grid and a ramp raster, and flatten a
 * channel into a row-major sequence for comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharp.Raster;
using Workbench.ScreeningInterop;
using Xunit;

namespace Workbench.Tests
{
    public class ScreenerTests
    {
        /// <summary>
        /// The default settings: 7 right of the pixel, 3 5 1 below, over 16.
        /// </summary>
        private static EdsData CreateData(int dropCount = 1, bool useSerpentine = false)
        {
            // Row 0 holds zeros at and left of the pixel in column 1, so error goes only to the
            // right and to the row below; the weights sum to 1.
            return new EdsData
            {
                weightColumns = 3,
                weightRows = 2,
                pixelColumn = 1,
                weights = new[] { 0, 0, 7 / 16.0, 3 / 16.0, 5 / 16.0, 1 / 16.0 },
                dropCount = dropCount,
                useSerpentine = useSerpentine,
            };
        }

        /// <summary>
        /// Each column x holds grey x, so the 256 columns cover every byte value and the whole
        /// raster averages 127.5.
        /// </summary>
        private static Raster8Bit CreateRamp(int channelCount = 1)
        {
            var raster = new Raster8Bit(256, 64, channelCount);
            for (var y = 0; y < raster.Height; ++y)
                for (var x = 0; x < raster.Width; ++x)
                    for (var c = 0; c < channelCount; ++c)
                        raster[x, y, c] = (byte)x;
            return raster;
        }

        private static IEnumerable<byte> Samples(IRaster<byte> raster, int channel = 0)
        {
            for (var y = 0; y < raster.Height; ++y)
                for (var x = 0; x < raster.Width; ++x)
                    yield return raster[x, y, channel];
        }

        [Fact]
        public void ScreeningARampWithOneDropGivesTwoLevelsAndKeepsTheMean()
        {
            var screener = new EDSRasterScreener { ScreeningData = CreateData() };
            var source = CreateRamp();

            // The null curves argument means no curve is applied.
            var result = screener.Screen(source, null);

            Assert.Equal(new byte[] { 0, 255 }, Samples(result).Distinct().OrderBy(o => o));
            Assert.InRange(Samples(result).Average(o => o), 127.5 - 2, 127.5 + 2);
            // Each column keeps its grey on average.
            Assert.InRange(Enumerable.Range(0, source.Height).Average(y => result[64, y, 0]), 64 - 20, 64 + 20);
            // The source still holds its ramp, so screening returns a new raster rather than
            // overwriting the input.
            Assert.Equal(100, source[100, 3, 0]);
        }

        [Fact]
        public void ThreeDropsGiveFourLevels()
        {
            var screener = new EDSRasterScreener { ScreeningData = CreateData(dropCount: 3) };

            var result = screener.Screen(CreateRamp(), null);

            // Three drops split 0 to 255 into three equal steps of 85, giving four levels.
            Assert.Equal(new byte[] { 0, 85, 170, 255 }, Samples(result).Distinct().OrderBy(o => o));
        }

        [Fact]
        public void SerpentineAndPerturbationChangeTheResultButTheSameSettingsRepeatIt()
        {
            var plain = new EDSRasterScreener { ScreeningData = CreateData() }.Screen(CreateRamp(), null);
            var serpentine = new EDSRasterScreener { ScreeningData = CreateData(useSerpentine: true) }.Screen(CreateRamp(), null);
            var perturbedData = CreateData();
            perturbedData.Perturbation = 0.5;
            var perturbed = new EDSRasterScreener { ScreeningData = perturbedData }.Screen(CreateRamp(), null);
            // Both perturbed runs share one data object, so only the repeat of the same settings
            // is tested, not any chance it happens to match.
            var perturbedAgain = new EDSRasterScreener { ScreeningData = perturbedData }.Screen(CreateRamp(), null);

            Assert.NotEqual(Samples(plain), Samples(serpentine));
            Assert.NotEqual(Samples(plain), Samples(perturbed));
            Assert.Equal(Samples(perturbed), Samples(perturbedAgain));
        }

        [Fact]
        public void ACurveBlockIsAppliedAndAMinusOneBlockIsNot()
        {
            var screener = new EDSRasterScreener { ScreeningData = CreateData() };
            // Channel 0 maps every sample to 0; channel 1 keeps its samples.
            var curves = Enumerable.Repeat(0.0, 256).Concat(Enumerable.Repeat(-1.0, 256));

            var result = screener.Screen(CreateRamp(2), curves);

            Assert.All(Samples(result, 0), o => Assert.Equal(0, o));
            // An unchanged ramp screens to the same mean of about 127.5 as in the first test.
            Assert.InRange(Samples(result, 1).Average(o => o), 127.5 - 2, 127.5 + 2);
        }

        [Fact]
        public void SettingScreeningDataRaisesScreeningDataChanged()
        {
            var screener = new EDSRasterScreener();
            var raised = 0;
            screener.ScreeningDataChanged += (sender, args) => ++raised;

            screener.ScreeningData = CreateData();

            // Exactly one event for one assignment.
            Assert.Equal(1, raised);
        }
    }
}
