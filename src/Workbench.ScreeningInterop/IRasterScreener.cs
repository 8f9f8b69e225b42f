using System;
using System.Collections.Generic;
using CSharp.Raster;

namespace Workbench.ScreeningInterop
{
    /// <summary>
    /// Turns a contone raster into a screened one.
    /// </summary>
    public interface IRasterScreener
    {
        /// <summary>
        /// Setting it raises ScreeningDataChanged.
        /// </summary>
        EdsData ScreeningData { get; set; }

        event EventHandler ScreeningDataChanged;

        /// <summary>
        /// Returns a new screened raster and leaves the source alone. curveData, when not null,
        /// holds 256 values a channel in channel order; a block of -1 leaves its channel unchanged.
        /// </summary>
        IRaster<byte> Screen(IRaster<byte> raster, IEnumerable<double> curveData);
    }
}
