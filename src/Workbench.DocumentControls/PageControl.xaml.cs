/*
 * Displays one document page as an image that is fetched from a bitmap provider after a debounce
 * delay. Initialize checks its arguments and records the page size before handing on to the base
 * class. LoadVisual, which Render and Invalidate also reach, schedules the image load and listens
 * for render-hint changes; UnloadVisual stops listening. The zoom in those hints picks the bitmap
 * scaling mode. Left mouse presses are raised again as PageLeftMouseDown, with the point relative
 * to this control.
 */
using Workbench.DocumentControls.Selection;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// The means by which a page of a Document can be displayed.
    /// </summary>
    public partial class PageControl : PageControlBase
    {
        /// <summary>
        /// Delays RenderPage so the image is fetched after a pause instead of on each load request.
        /// </summary>
        private readonly DebounceEvent m_renderDebounce = new DebounceEvent();
        private IBitmapProvider m_bitmapProvider;
        /// <summary>
        /// Reflects only LoadVisual and UnloadVisual calls, not whether an image has actually been
        /// assigned.
        /// </summary>
        private bool m_hasVisual;
        private IRenderHintSource m_renderHintSource;

        public PageControl() {
            m_hasVisual = false;
            InitializeComponent();
        }

        protected SizeD PageSize { get; private set; }
        protected IDocument Source { get; private set; }

        public override void Initialize(IDocument source, IBitmapProvider bitmapProvider,
            int pageIndex, IRenderHintSource renderHintSource = null) {
            // A null document or provider throws before the page index is checked.
            Source = source ?? throw new ArgumentNullException(nameof(source));
            m_bitmapProvider = bitmapProvider ?? throw new ArgumentNullException(nameof(bitmapProvider));
            m_renderHintSource = renderHintSource;
            if (pageIndex < 0 || pageIndex >= source.PageCount) {
                throw new ArgumentOutOfRangeException(nameof(pageIndex));
            }
            // The page size is read once here, so the index must already be known to be valid.
            PageSize = source.GetPageSize(pageIndex);
            base.Initialize(source, bitmapProvider, pageIndex, renderHintSource);
        }

        public void LoadVisual() {
            m_hasVisual = true;
            // Rendering is never done at once; RenderPage is scheduled 200 ms out through the
            // debouncer.
            m_renderDebounce.Request(TimeSpan.FromMilliseconds(200), RenderPage);
            // Removed first, so repeated loads keep one handler, which UnloadVisual removes.
            if (m_renderHintSource != null) {
                m_renderHintSource.RenderHintChanged -= OnRenderHintChanged;
                m_renderHintSource.RenderHintChanged += OnRenderHintChanged;
            }
        }

        private void OnRenderHintChanged(object sender, RenderHints renderHints) {
            SetBitmapScalingMode(renderHints);
        }

        private void SetBitmapScalingMode(RenderHints renderHints) {
            // Above 4x zoom, nearest-neighbor scaling keeps enlarged pixels sharp; at 4x or below,
            // high-quality smoothing is used. The check below skips setting a mode that is already
            // in effect.
            var mode = renderHints.Zoom > 4 ? BitmapScalingMode.NearestNeighbor : BitmapScalingMode.HighQuality;
            if (RenderOptions.GetBitmapScalingMode(m_pageImage) == mode) {
                return;
            }
            RenderOptions.SetBitmapScalingMode(m_pageImage, mode);
        }

        private void RenderPage() {
            // No presentation source means the control is not connected to a displayed tree, so no
            // image is fetched.
            if (PresentationSource == null) {
                return;
            }
            m_pageImage.Source = m_bitmapProvider.GetFullPageImage();
            if (m_renderHintSource != null) {
                // Hints arrive through events only when they change, so the current hint is
                // applied right after a new image is set.
                SetBitmapScalingMode(m_renderHintSource.RenderHints);
            }
        }

        private PresentationSource PresentationSource => PresentationSource.FromVisual(this);

        public override void UnloadVisual() {
            // Only the flag and the hint subscription are dropped; the image already shown stays
            // assigned.
            m_hasVisual = false;
            if (m_renderHintSource != null) {
                m_renderHintSource.RenderHintChanged -= OnRenderHintChanged;
            }
        }

        public override void Render() {
            LoadVisual();
        }

        public override void Invalidate() {
            // The provider is reset first, so the scheduled render fetches its image again after
            // the reset.
            m_bitmapProvider.Reset();
            LoadVisual();
        }

        public override bool HasVisual => m_hasVisual;

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // The point is taken relative to this control, not to the page's document coordinates.
            PageLeftMouseDown?.Invoke(this, new ScreenPointEventArgs(e.GetPosition(this)));
        }

        public event PageMouseHandler PageLeftMouseDown;

        public class ScreenPointEventArgs : EventArgs
        {
            public Point ScreenPoint { get; }
            public ScreenPointEventArgs(Point screenPoint) {
                ScreenPoint = screenPoint;
            }
        }

        public delegate void PageMouseHandler(PageControl sender, ScreenPointEventArgs args);

        protected void OnStartingMouseDrag() {
            StartingMouseDrag?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler StartingMouseDrag;
    }
}
