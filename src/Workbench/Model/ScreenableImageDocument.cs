/*
 * A TIFF document that can return a screened version of its raster, made by an IRasterScreener
 * from the unscreened base raster. The screened raster is cached until the screener raises
 * ScreeningDataChanged. Turning UseScreening on or off raises VisualsUpdated so that views redraw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CSharp.Raster;
using CSharp.Wpf;
using Workbench.DocumentControls;
using Workbench.ScreeningInterop;
using Workbench.ViewModel;

namespace Workbench.Model
{
    public class ScreenableImageDocument : TiffDocument, IScreenableImageDocument
    {
        private readonly IRasterScreener m_screener;
        private bool m_useScreening;
        private IRaster<byte> m_screenedRaster;

        public ScreenableImageDocument(FileInfo fileInfo, IRasterScreener screener) : base(fileInfo)
        {
            m_screener = screener ?? throw new ArgumentNullException(nameof(screener));
            // Dropping the cached raster makes the next screened GetRaster call run the screener
            // again.
            m_screener.ScreeningDataChanged += (sender, args) => m_screenedRaster = null;
        }

        public bool UseScreening
        {
            get { return m_useScreening; }
            set
            {
                // Setting the same value again does nothing and raises no event.
                if (m_useScreening == value)
                    return;

                m_useScreening = value;
                OnVisualsUpdated();
            }
        }

        /// <summary>
        /// Gets the raster.
        /// </summary>
        public override IRaster<byte> GetRaster()
        {
            if (!m_useScreening)
            {
                return base.GetRaster();
            }

            // The cached raster is screened with null options, so no linearization curve is
            // applied. Rasters from CreateScreenedRaster called with options are never cached.
            return m_screenedRaster ?? (m_screenedRaster = CreateScreenedRaster(null));
        }

        public IRaster<byte> CreateScreenedRaster(IList<LinearizationOption> linearizationOptions)
        {
            // The busy cursor stays up until the screener returns.
            using (new AutoBusyCursor())
            {
                // Curve data is null when there is no list or no option is enabled. Otherwise the
                // curves of all options are joined in list order, and each disabled option adds
                // 256 values of -1.0.
                var curveData = linearizationOptions == null || !linearizationOptions.Any(o => o.IsEnabled)
                    ? null
                    : linearizationOptions.Select(o => o.ReadCurveData()).SelectMany(o => o);

                return m_screener.Screen(base.GetRaster(), curveData);
            }
        }
    }
}
