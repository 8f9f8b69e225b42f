/*
 * Builds a WPF ImageSource of the whole page for the current document of an IDocumentSource and
 * caches it, keyed first by whether the document uses screening and then by the colorant index
 * shown. A DocumentChanged event empties both caches, while Reset empties only the screened one.
 * Tile requests and raster freeing throw NotSupportedException, so GetFullPageImage is the only
 * way to get an image. Only IScreenableImageDocument documents can be drawn.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using CSharp.Raster;
using Workbench.DocumentControls;
using Workbench.DocumentControls.Tile;
using Workbench.Model;
using Workbench.ViewModel;

namespace Workbench
{
    public class DocumentRenderer : IBitmapProvider
    {
        private readonly IDocumentSource m_documentSource;
        private readonly IRasterColorantSettings m_colorantSettings;

        private enum ImageType
        {
            Screened,
            Unscreened
        }
        
        /// <summary>
        /// The outer key is set by UseScreening and the inner key is the colorant index, where -1
        /// means all colorants. The constructor creates both inner dictionaries, so indexing by
        /// ImageType never misses.
        /// </summary>
        private readonly Dictionary<ImageType, Dictionary<int, ImageSource>> m_imageSourceCache = new Dictionary<ImageType, Dictionary<int, ImageSource>>();

        public DocumentRenderer(IDocumentSource documentSource,
            IRasterColorantSettings colorantSettings = null)
        {
            m_documentSource = documentSource ?? throw new ArgumentNullException(nameof(documentSource));
            m_colorantSettings = colorantSettings;

            // Every cached image is built from the document's raster, so any change to the
            // document makes all of them stale.
            documentSource.DocumentChanged += (sender, args) => ClearCaches();
            m_imageSourceCache[ImageType.Screened] = new Dictionary<int, ImageSource>();
            m_imageSourceCache[ImageType.Unscreened] = new Dictionary<int, ImageSource>();
        }

        private void ClearCaches()
        {
            m_imageSourceCache[ImageType.Screened].Clear();
            m_imageSourceCache[ImageType.Unscreened].Clear();
        }

        public void RequestTile(TileRequest request)
        {
            throw new NotSupportedException();
        }

        public void FreeRaster(Workbench.DocumentControls.Tile.Raster raster)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only screened images are dropped here; unscreened ones stay cached until the next
        /// DocumentChanged.
        /// </summary>
        public void Reset()
        {
            m_imageSourceCache[ImageType.Screened].Clear();
        }

        public ImageSource GetFullPageImage()
        {
            if (!(m_documentSource.Document is IScreenableImageDocument screenableImageDocument))
            {
                throw new NotSupportedException("Only documents of type IScreenableImageDocument are supported.");
            }

            // With no settings, or with all colorants shown, the key is -1 and the full raster is
            // used. Otherwise it is the visible index, for example 2, which shows only that
            // channel.
            var documentColorantIndex = m_colorantSettings == null || m_colorantSettings.ShowAllColorants
                ? -1
                : m_colorantSettings.VisibleColorantIndex;

            // The screening flag picks the cache, so screened and unscreened images for the same
            // colorant index are kept apart.
            var imageSourceCache = m_imageSourceCache[screenableImageDocument.UseScreening ? ImageType.Screened : ImageType.Unscreened];

            if (!imageSourceCache.ContainsKey(documentColorantIndex))
            {
                var imageDocumentRaster = screenableImageDocument.GetRaster();

                if (documentColorantIndex >= 0)
                {
                    var channelCount = imageDocumentRaster.ChannelCount;
                    // The cast requires an 8-bit raster; ToSingleChannel keeps only the channel at
                    // documentColorantIndex.
                    imageDocumentRaster = ((Raster8Bit)imageDocumentRaster).ToSingleChannel(documentColorantIndex);
                    // Only a raster that had more than one channel is inverted; a one-channel
                    // raster selected at index 0 is shown as it is.
                    if (channelCount > 1)
                    {
                        imageDocumentRaster.Invert();
                    }
                }

                // The image is built once per key, and later calls return the stored instance.
                imageSourceCache[documentColorantIndex] = imageDocumentRaster.ToImageSource();
            }

            return imageSourceCache[documentColorantIndex];
        }
    }
}
