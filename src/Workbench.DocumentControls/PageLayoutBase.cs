/*
 * Base for page layouts: subclasses compute each page's rectangle, and this class caches it per
 * index. Changing zoom or margin clears the cache, as does any call to InvalidateLayout. Layout
 * points and page points are converted into each other through the cached bounds and the zoom
 * factor. Page sizes come from the document and are scaled by zoom.
 */
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Workbench.DocumentControls
{
    public abstract class PageLayoutBase : IPageLayout
    {
        /// <summary>
        /// Filled lazily by GetPageBounds and emptied by InvalidateLayout.
        /// </summary>
        private readonly Dictionary<int, Rect> m_pageBoundsCache;
        /// <summary>
        /// Zero until first set, and the setter rejects values of zero or less. It must be set
        /// before bounds or transforms are used.
        /// </summary>
        private double m_zoom;
        private int m_pageMargin;
        /// <summary>
        /// NaN means the maximum page width has not been computed since the last invalidation.
        /// </summary>
        private double m_maxPageWidth = double.NaN;

        public abstract bool UsesViewportSize { get; }
        protected abstract Rect CalcPageBounds(int pageIndex);

        public IDocument Document { get; set; }
        public Alignment Alignment { get; }

        /// <summary>
        /// Uses unzoomed document widths and caches the result. With no pages, the list is empty
        /// and Max throws InvalidOperationException.
        /// </summary>
        public double GetMaxPageWidth() {
            if (!double.IsNaN(m_maxPageWidth)) {
                return m_maxPageWidth;
            }
            var pageWidths = new List<double>();
            for (var i = 0; i < PageCount; i++) {
                pageWidths.Add(Document.GetPageSize(i).Width);
            }
            m_maxPageWidth = pageWidths.Max(x => x);
            return m_maxPageWidth;
        }

        /// <summary>
        ///     Initialize new page layout object.
        /// </summary>
        /// <param name="margin">Page margin in View pixels</param>
        /// <param name="alignment"></param>
        protected PageLayoutBase(int margin, Alignment alignment) {
            // Set through the property so a negative margin is rejected. InvalidateLayout runs
            // here while the cache is still null, which its null-conditional call allows.
            PageMargin = margin;
            m_pageBoundsCache = new Dictionary<int, Rect>();
            Alignment = alignment;
        }

        public int PageMargin {
            get => m_pageMargin;
            set {
                if (value < 0)
                    throw new ArgumentOutOfRangeException(nameof(PageMargin));
                if (m_pageMargin == value)
                    return;
                m_pageMargin = value;
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Zero without a document, so the page loops do nothing in that case.
        /// </summary>
        public int PageCount => Document?.PageCount ?? 0;
        public virtual Size ViewportSize { get; set; }

        public virtual bool SinglePageView => false;

        public double Zoom {
            get => m_zoom;
            set {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(nameof(Zoom));
                // Changes smaller than 0.0001 are ignored and keep the cached bounds.
                if (m_zoom.IsClose(value, 0.0001))
                    return;
                m_zoom = value;
                InvalidateLayout();
            }
        }

        public virtual void InvalidateLayout() {
            m_pageBoundsCache?.Clear();
            m_maxPageWidth = double.NaN;
        }

        /// <summary>
        /// Pages are scanned in order and the first whose bounds contain the point wins; points in
        /// margins give null. Example: page bounds starting at (20,20) with zoom 2 map layout point
        /// (60,40) to offset (40,20), then to page point (20,10).
        /// </summary>
        public PageAndPoint TransformToPagePoint(Point pointInLayout) {
            for (var i = 0; i < PageCount; i++) {
                var bounds = GetPageBounds(i);
                if (bounds.Contains(pointInLayout)) {
                    var offset = pointInLayout - bounds.TopLeft;
                    return new PageAndPoint(i, (Point)(offset / Zoom));
                }
            }
            return null;
        }

        public Point TransformFromPagePoint(PageAndPoint pageAndPoint) {
            if (pageAndPoint.PageIndex < 0 || pageAndPoint.PageIndex >= PageCount)
                throw new ArgumentException(nameof(pageAndPoint));
            // This is the inverse of TransformToPagePoint: page point (20,10) at zoom 2 on a page
            // starting at (20,20) maps back to (60,40).
            return GetPageBounds(pageAndPoint.PageIndex).TopLeft + (Vector)pageAndPoint.XpsPoint * Zoom;
        }

        protected Size PageSizeInLayout(int pageIndex) {
            var pageSize = Document.GetPageSize(pageIndex);
            // Layout units are zoomed while page points are not.
            return new Size(pageSize.Width * Zoom, pageSize.Height * Zoom);
        }

        public Rect GetPageBounds(int pageIndex) {
            if (pageIndex < 0 || pageIndex >= PageCount)
                throw new ArgumentOutOfRangeException(nameof(pageIndex));
            // Each index is computed once by the subclass and reused until the cache is cleared.
            if (!m_pageBoundsCache.ContainsKey(pageIndex)) {
                m_pageBoundsCache[pageIndex] = CalcPageBounds(pageIndex);
            }
            return m_pageBoundsCache[pageIndex];
        }
    }
}
