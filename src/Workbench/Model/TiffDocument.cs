/*
 * A single-page document backed by a TIFF file, which is loaded on the first GetRaster call and
 * kept from then on. The page size is the raster's width and height.
 */
using System;
using System.IO;
using CSharp.Raster;
using Workbench.DocumentControls;

namespace Workbench.Model
{
    public class TiffDocument : IImageDocument
    {
        private readonly FileInfo m_fileInfo;
        private IRaster<byte> m_raster;

        public TiffDocument(FileInfo fileInfo)
        {
            m_fileInfo = fileInfo ?? throw new ArgumentNullException(nameof(fileInfo));
        }

        public int PageCount => 1;
        /// <summary>
        /// Each read returns a new NoOpElementSelectionManager.
        /// </summary>
        public IElementSelectionManager ElementSelectionManager => new NoOpElementSelectionManager();

        public SizeD GetPageSize(int pageIndex)
        {
            // Only page 0 exists, so any other index throws ArgumentException.
            if (pageIndex != 0)
            {
                throw new ArgumentException(@"pageIndex must be 0 for a single page documents.", nameof(pageIndex));
            }

            // GetRaster is virtual, so a subclass's raster sets the size; for a screened document
            // this may run the screener.
            return new SizeD(GetRaster().Width, GetRaster().Height);
        }

        public virtual IRaster<byte> GetRaster()
        {
            return m_raster ?? (m_raster = TiffRaster.CreateFromFile(m_fileInfo, false));
        }

        /// <summary>
        /// Lets subclasses raise VisualsUpdated, for example when UseScreening changes.
        /// </summary>
        protected void OnVisualsUpdated()
        {
            RefreshVisuals();
        }

        public event EventHandler VisualsUpdated;

        public void RefreshVisuals()
        {
            VisualsUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
