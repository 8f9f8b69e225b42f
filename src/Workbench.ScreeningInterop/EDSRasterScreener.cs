using System;
using System.Collections.Generic;
using System.Linq;
using CSharp.Raster;

namespace Workbench.ScreeningInterop
{
    /// <summary>
    /// Error diffusion screening, each channel on its own, to dropCount + 1 evenly spread levels.
    /// </summary>
    public class EDSRasterScreener : IRasterScreener
    {
        /// <summary>
        /// A fixed seed, so the same settings always give the same picture.
        /// </summary>
        private const int PerturbationSeed = 4711;
        private EdsData m_screeningData;

        public event EventHandler ScreeningDataChanged;

        public EdsData ScreeningData
        {
            get { return m_screeningData; }
            set
            {
                m_screeningData = value;
                ScreeningDataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IRaster<byte> Screen(IRaster<byte> raster, IEnumerable<double> curveData)
        {
            var curves = curveData?.ToArray();
            var result = new Raster8Bit(raster.Width, raster.Height, raster.ChannelCount);
            var random = new Random(PerturbationSeed);
            var data = m_screeningData;
            for (var channel = 0; channel < raster.ChannelCount; ++channel)
            {
                ScreenChannel(data, raster, result, channel, GetCurve(curves, channel), random);
            }
            return result;
        }

        /// <summary>
        /// The channel's block of 256 values, or null when there is none or it holds -1.
        /// </summary>
        private static double[] GetCurve(double[] curves, int channel)
        {
            if (curves == null || curves.Length < (channel + 1) * 256 || curves[channel * 256] < 0)
            {
                return null;
            }
            return curves.Skip(channel * 256).Take(256).ToArray();
        }

        private static void ScreenChannel(EdsData data, IRaster<byte> source, IRaster<byte> target, int channel, double[] curve, Random random)
        {
            var width = source.Width;
            var step = 255.0 / data.dropCount;
            var maxShift = data.Perturbation * step / 2;
            // One error row for each weight row, reused from the top as the rows move down.
            var errorRows = new double[data.weightRows][];
            for (var r = 0; r < data.weightRows; ++r)
            {
                errorRows[r] = new double[width];
            }

            for (var y = 0; y < source.Height; ++y)
            {
                var errors = errorRows[y % data.weightRows];
                // Serpentine runs odd rows right to left, with the kernel mirrored.
                var direction = data.useSerpentine && y % 2 == 1 ? -1 : 1;
                for (var i = 0; i < width; ++i)
                {
                    var x = direction > 0 ? i : width - 1 - i;
                    var sample = source[x, y, channel];
                    var value = (curve == null ? sample : curve[sample]) + errors[x];
                    var shift = maxShift > 0 ? (random.NextDouble() * 2 - 1) * maxShift : 0;
                    var level = Math.Max(0, Math.Min(data.dropCount, (int)Math.Floor((value + shift) / step + 0.5)));
                    var output = Math.Round(level * step);
                    target[x, y, channel] = (byte)output;
                    Diffuse(data, value - output, x, y, direction, errorRows, source.Height);
                }
                Array.Clear(errors, 0, width);
            }
        }

        /// <summary>
        /// Weight cell (r, c) takes its share for the pixel r rows down and c - pixelColumn columns
        /// along; in the first row only the cells after the pixel column do. Error past an edge is
        /// dropped.
        /// </summary>
        private static void Diffuse(EdsData data, double error, int x, int y, int direction, double[][] errorRows, int height)
        {
            for (var r = 0; r < data.weightRows && y + r < height; ++r)
            {
                var errors = errorRows[(y + r) % data.weightRows];
                for (var c = r == 0 ? data.pixelColumn + 1 : 0; c < data.weightColumns; ++c)
                {
                    var targetX = x + direction * (c - data.pixelColumn);
                    if (targetX >= 0 && targetX < errors.Length)
                    {
                        errors[targetX] += error * data.weights[r * data.weightColumns + c];
                    }
                }
            }
        }
    }
}
