/*
 * A WPF control that shows a document's pages on a canvas inside a scroll viewer, creating page
 * controls only for pages near the viewport and loading or unloading their visuals by distance
 * from view. Setting Document resets the page layout, registers handlers and runs ReloadDocument,
 * which sizes the per-page data, computes page bounds, sizes the canvas and navigates to the first
 * page at whole-page zoom. Scrolling, resizing and zooming each recompute layout or visibility and
 * then refresh the current page index. Zoom changes keep a chosen page point at the same place on
 * screen, with m_changingZoom guarding against re-entry through the Zoom property callback. Mouse
 * drag scrolling, page selection and shape creation are forwarded to and from the page controls.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Workbench.DocumentControls.Drawable;
using Workbench.DocumentControls.Selection;

namespace Workbench.DocumentControls
{
    /// <summary>
    /// Interaction logic for DocumentControl.xaml
    /// </summary>
    public partial class DocumentControl : UserControl, IZoomable, IRenderHintSource
    {

        /// <summary>
        /// Each Ctrl+wheel notch multiplies the zoom by 1 plus or minus this step, so a zoom of 1.0
        /// becomes 1.1 when wheeling forward and 0.9 when wheeling back.
        /// </summary>
        private const double ZoomStepMultiplier = 0.1;

        #region Dependency Properties

        /// <summary>
        /// Read-only for callers and set only inside the control. The metadata default is 1, but
        /// ReloadDocument sets it to 0. Each change re-runs MaintainPageVisuals through
        /// OnPageIndexChanged.
        /// </summary>
        private static readonly DependencyPropertyKey CurrentPageIndexPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(CurrentPageIndex), typeof(int), typeof(DocumentControl), new PropertyMetadata(1, OnPageIndexChanged));

        public static readonly DependencyProperty CurrentPageIndexProperty = CurrentPageIndexPropertyKey.DependencyProperty;

        /// <summary>
        /// Only the CLR setter clamps between MinimumZoom and MaximumZoom. A value set through a
        /// binding or SetValue reaches OnZoomPropertyChanged unclamped, and that callback reassigns
        /// it through the clamping setter when it anchors the zoom.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register(nameof(Zoom), typeof(double), typeof(DocumentControl), new PropertyMetadata(1d, OnZoomPropertyChanged));

        /// <summary>
        /// Changing either limit checks that the minimum does not exceed the maximum, then
        /// re-clamps Zoom. With the default maximum of 4, raising MinimumZoom to 5 before raising
        /// MaximumZoom throws.
        /// </summary>
        public static readonly DependencyProperty MinimumZoomProperty =
            DependencyProperty.Register(nameof(MinimumZoom), typeof(double), typeof(DocumentControl),
                new PropertyMetadata(0.1, OnMinMaxZoomPropertyChanged));

        public static readonly DependencyProperty MaximumZoomProperty =
            DependencyProperty.Register(nameof(MaximumZoom), typeof(double), typeof(DocumentControl),
                new PropertyMetadata(4d, OnMinMaxZoomPropertyChanged));

        public static readonly DependencyProperty BitmapProviderProperty = DependencyProperty.Register(nameof(BitmapProvider), typeof(IBitmapProvider),
            typeof(DocumentControl), new PropertyMetadata(null));

        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register(nameof(Document), typeof(IDocument), typeof(DocumentControl),
                new PropertyMetadata(null, OnDocumentChanged));

        /// <summary>
        /// Written by ClipZoomToLimits each time the Zoom setter runs, so it is false once the zoom
        /// sits exactly at the minimum.
        /// </summary>
        public static readonly DependencyProperty CanDecreaseZoomProperty = DependencyProperty.Register(nameof(CanDecreaseZoom), typeof(bool),
            typeof(DocumentControl), new PropertyMetadata(true));

        public static readonly DependencyProperty CanIncreaseZoomProperty = DependencyProperty.Register(nameof(CanIncreaseZoom), typeof(bool),
            typeof(DocumentControl), new PropertyMetadata(true));


        public static readonly DependencyProperty PageAlignmentProperty = DependencyProperty.Register(nameof(PageAlignment),
            typeof(VerticalAlignment),
            typeof(DocumentControl), new PropertyMetadata(VerticalAlignment.Center));

        /// <summary>
        /// Run with the selected page indexes after a page control reports a selection, and only
        /// when CanExecute returns true for those indexes.
        /// </summary>
        public static readonly DependencyProperty SelectedPageIndexesUpdatedProperty = DependencyProperty.Register(nameof(SelectedPageIndexesUpdated), typeof(ICommand),
            typeof(DocumentControl), new PropertyMetadata(null));

        public ICommand SelectedPageIndexesUpdated
        {
            get => (ICommand)GetValue(SelectedPageIndexesUpdatedProperty);
            set => SetValue(SelectedPageIndexesUpdatedProperty, value);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after every drawable page control on the canvas has left its area-selection mode.
        /// </summary>
        public event DrawablePageControl.ShapeCreationAreaSelectedHandler ShapeCreationAreaSelected;
        public event EventHandler ShapeCreationCancelled;

        #endregion

        #region Class fields

        /// <summary>
        /// Holds which page controls are selected. It is told the selection in OnPageSelected, and
        /// UpdatePageControls re-applies it whenever controls are created or removed.
        /// </summary>
        private ISelectionManager m_selectionManager = new SingleSelectionManager();

        /// <summary>
        /// Backing field for PageLayout, set to null on every document change. The zoom code reads
        /// it directly, which relies on a document having gone through ReloadDocument, whose layout
        /// update creates it through the PageLayout getter.
        /// </summary>
        private IPageLayout m_pageLayout;

        /// <summary>
        /// One instance reused for every RenderHintChanged notification; its Zoom is updated before
        /// each raise.
        /// </summary>
        private readonly RenderHints m_renderHints = new RenderHints();

        /// <summary>
        /// One entry per page, where the entry at position i has PageIndex i. Bounds are cached by
        /// UpdatePageLayout and read when placing and culling controls.
        /// </summary>
        private readonly System.Collections.Generic.List<PageData> m_pageData = new System.Collections.Generic.List<PageData>();

        /// <summary>
        /// True while SetZoomWithPagePointAnchor runs. Its own Zoom assignment therefore does not
        /// start a second anchored zoom from OnZoomPropertyChanged.
        /// </summary>
        private bool m_changingZoom;

        /// <summary>
        /// While true, NavigateTo returns immediately. OnScrollChanged sets it around its own
        /// refresh.
        /// </summary>
        private bool m_ignoreNavigateTo;

        private bool m_isDragging;
        /// <summary>
        /// Null from the start of a drag until the first mouse move. After that it holds the
        /// previous mouse position, so each move scrolls by the step since the last move.
        /// </summary>
        private Point? m_dragStartPoint;

        #endregion
      
        #region Properties

        /// <summary>
        /// Read lazily: GetPageLayout builds the layout on first read after a reset. Assigning a
        /// non-null layout binds it to the current document and viewport, reloads and re-aligns.
        /// Assigning null only drops the layout so that the next read builds a fresh one.
        /// </summary>
        public IPageLayout PageLayout
        {
            get { return m_pageLayout ?? (m_pageLayout = GetPageLayout()); }
            set
            {
                m_pageLayout = value;
                if (value == null)
                {
                    return;
                }
                m_pageLayout.Document = Document;
                m_pageLayout.ViewportSize = GetViewportSize();
                ReloadDocument();
                ApplyPageLayoutAlignment();
            }
        }

        /// <summary>
        /// Lazily enumerates the canvas children, so callers that change the canvas while iterating
        /// must copy the sequence first.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<PageControlBase> AllPageControls => m_canvas.Children.OfType<PageControlBase>();

        public IBitmapProvider BitmapProvider
        {
            get => (IBitmapProvider)GetValue(BitmapProviderProperty);
            set => SetValue(BitmapProviderProperty, value);
        }

        public IDocument Document
        {
            get => (IDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public bool CanDecreaseZoom
        {
            get => (bool)GetValue(CanDecreaseZoomProperty);
            set => SetValue(CanDecreaseZoomProperty, value);
        }

        public bool CanIncreaseZoom
        {
            get => (bool)GetValue(CanIncreaseZoomProperty);
            set => SetValue(CanIncreaseZoomProperty, value);
        }

        public int CurrentPageIndex
        {
            get => (int)GetValue(CurrentPageIndexProperty);
            private set => SetValue(CurrentPageIndexPropertyKey, value);
        }

        public VerticalAlignment PageAlignment
        {
            get => (VerticalAlignment)GetValue(PageAlignmentProperty);
            set => SetValue(PageAlignmentProperty, value);
        }

        public double Zoom
        {
            get => (double)GetValue(ZoomProperty);
            set => SetValue(ZoomProperty, ClipZoomToLimits(value));
        }

        public double MinimumZoom
        {
            get => (double)GetValue(MinimumZoomProperty);
            set => SetValue(MinimumZoomProperty, value);
        }

        public double MaximumZoom
        {
            get => (double)GetValue(MaximumZoomProperty);
            set => SetValue(MaximumZoomProperty, value);
        }

        #endregion

        public DocumentControl()
        {
            InitializeComponent();
            // Once the scroll viewer is loaded, it takes keyboard focus and the layout alignment
            // is applied.
            m_scrollViewer.Loaded += (sender, routedEventArgs) => OnScrollViewerLoaded();
            // A left-button release anywhere in the scroll viewer clears the element selection and
            // ends drag scrolling.
            m_scrollViewer.MouseLeftButtonUp += ScrollViewerOnMouseUp;
            ZoomGestureHandler zoomGestureHandler = new ZoomGestureHandler(this);

            // Gesture zoom is ignored until a document is laid out, because anchoring needs a page.
            zoomGestureHandler.m_zoomChanged += (sender, args) =>
            {
                if (Document != null)
                {
                    SetZoomWithPageAnchor(args.NewZoom);
                }
            };
        }

        private void ScrollViewerOnMouseUp(object sender, MouseButtonEventArgs e)
        {
            Document?.ElementSelectionManager.Clear();
            StopDragging();
        }

        private void OnScrollViewMouseLeave(object sender, MouseEventArgs e)
        {
            StopDragging();
        }

        /// <summary>
        /// The start point is cleared, so the first mouse move only records a position and scrolls
        /// nothing. ForceCursor makes the ScrollAll cursor win over the cursors of child elements.
        /// </summary>
        private void StartDragging()
        {
            m_isDragging = true;
            m_dragStartPoint = null;
            Cursor = Cursors.ScrollAll;
            ForceCursor = true;
        }

        /// <summary>
        /// Does nothing when no drag is active, so leaving the view, pressing Escape or using the
        /// wheel leaves the cursor alone otherwise.
        /// </summary>
        private void StopDragging()
        {
            if (!m_isDragging)
            {
                return;
            }
            m_isDragging = false;
            m_dragStartPoint = null;
            Cursor = null;
            ForceCursor = false;
        }

        private void OnScrollViewMouseMove(object sender, MouseEventArgs e)
        {
            if (!m_isDragging)
            {
                return;
            }
            // The position is taken relative to this control, not the scrolled canvas, so
            // scrolling does not shift the reference point.
            var mousePosition = e.GetPosition(this);
            if (!m_dragStartPoint.HasValue)
            {
                m_dragStartPoint = mousePosition;
            }
            // The delta is previous minus current. Moving the mouse down by 10 gives a Y delta of
            // -10 and scrolls up by 10, so the content follows the pointer.
            var totalMove = m_dragStartPoint - mousePosition;
            this.ScrollBy(totalMove.Value.X, totalMove.Value.Y);
            m_dragStartPoint = mousePosition;
        }

        private void DocumentControlOnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
            {
                return;
            }
            Document?.ElementSelectionManager.Clear();
            StopDragging();
        }

        protected Size GetViewportSize()
        {
            // The width excludes a vertical scrollbar, while the height is the scroll viewer's
            // full rendered height.
            return new Size(m_scrollViewer.ViewportWidth, m_scrollViewer.RenderSize.Height);
        }

        /// <summary>
        /// Overridable. It is created only through the PageLayout getter, bound to whatever
        /// Document and viewport size exist at that moment.
        /// </summary>
        protected virtual IPageLayout GetPageLayout()
        {
            return new SinglePageVerticalPageLayout(20)
            {
                Document = Document,
                ViewportSize = GetViewportSize()
            };
        }

        private void ApplyPageLayoutAlignment()
        {
            if (Document == null)
            {
                return;
            }

            // An alignment outside the four handled values throws InvalidDataException; None
            // leaves the scroll position unchanged.
            switch (PageLayout.Alignment)
            {
                case Alignment.None:
                    return;
                case Alignment.HCentered:
                    m_scrollViewer.ScrollToHorizontalCenter();
                    break;
                case Alignment.VCentered:
                    m_scrollViewer.ScrollToVerticalCenter();
                    break;
                case Alignment.TopLeft:
                    m_scrollViewer.ScrollToHome();
                    m_scrollViewer.ScrollToLeftEnd();
                    break;
                default:
                    throw new InvalidDataException("Unknown Alignment");
            }
        }

        private void OnScrollViewerLoaded()
        {
            m_scrollViewer.Focus();
            ApplyPageLayoutAlignment();
        }

        private void ReloadDocument()
        {
            if (Document == null)
            {
                return;
            }
            // Removed first, so a reload after re-setting PageLayout leaves one handler, which
            // UnRegisterDocument removes.
            Document.VisualsUpdated -= DocumentVisualsUpdated;
            Document.VisualsUpdated += DocumentVisualsUpdated;
            // The order matters. Old controls go first, the page data is sized to the page count,
            // and bounds are computed before any view or index logic reads them. The view update
            // is followed by forcing the index to 0 and resetting the view, so a reload always
            // starts at the first page.
            ClearPageControls();
            // Existing PageData entries are kept, and only the tail is added or removed.
            SetPageDataCount(Document.PageCount);
            UpdatePageLayout();
            UpdateCurrentPageIndexOnViewChange();
            CurrentPageIndex = 0;
            ResetInitialView();
            MaintainPageVisuals();
        }

        private void ClearPageControls()
        {
            foreach (var pageControlBase in AllPageControls)
            {
                // Each visual is unloaded before its control leaves the canvas.
                pageControlBase.UnloadVisual();
            }
            m_canvas.Children.Clear();
        }

        /// <summary>
        /// Overridable. It fits the current page in the viewport, then scrolls to the top.
        /// NavigateTo is skipped entirely while a scroll change is being handled.
        /// </summary>
        protected virtual void ResetInitialView()
        {
            var zoomTarget = new ZoomTarget(ZoomTarget.ZoomType.WholePage);
            NavigateTo(CurrentPageIndex, zoomTarget);
            m_scrollViewer.ScrollToVerticalOffset(0);
        }

        private void DocumentVisualsUpdated(object sender, EventArgs e)
        {
            // A document change in content invalidates each rendered page control before it
            // renders again; scroll and layout refreshes do not.
            MaintainPageVisuals(true);
        }

        private static void OnPageIndexChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs propertyChangedEventArgs)
        {
            var documentControl = (DocumentControl)dependencyObject;
            // A negative index skips the visual refresh.
            if (documentControl.CurrentPageIndex >= 0)
            {
                documentControl.MaintainPageVisuals();
            }
        }

        private static void OnZoomPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var documentControl = (DocumentControl)dependencyObject;
            if (documentControl.Document == null)
            {
                return;
            }
            // An assignment made while an anchored zoom is already running is ignored here. Any
            // other change anchors the new zoom on the top-left of the current page.
            if (!documentControl.m_changingZoom)
            {
                documentControl.SetZoomWithPageAnchor((double)args.NewValue);
            }
        }

        private static void OnMinMaxZoomPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var documentControl = (DocumentControl)dependencyObject;
            if (documentControl.MinimumZoom > documentControl.MaximumZoom)
            {
                throw new InvalidOperationException("Minimum zoom must not exceed the maximum.");
            }
            // Self-assignment re-runs the clamp. The CanDecreaseZoom and CanIncreaseZoom flags are
            // recomputed even when the clamped value is unchanged and no change callback fires.
            documentControl.Zoom = documentControl.Zoom;
        }

        private double ClipZoomToLimits(double zoom)
        {
            // With limits 0.1 and 4, a request of 5 gives 4 and sets CanIncreaseZoom to false. A
            // request of 0.05 gives 0.1 and sets CanDecreaseZoom to false. The double.Epsilon
            // comparison amounts to exact equality.
            var newZoom = Math.Min(Math.Max(zoom, MinimumZoom), MaximumZoom);
            CanDecreaseZoom = Math.Abs(newZoom - MinimumZoom) > double.Epsilon;
            CanIncreaseZoom = Math.Abs(newZoom - MaximumZoom) > double.Epsilon;
            return newZoom;
        }

        private void UnRegisterDocument(IDocument oldDocument)
        {
            // Undoes what RegisterDocument and ReloadDocument attached, and empties the page data,
            // so the old document's pages are no longer laid out.
            oldDocument.VisualsUpdated -= DocumentVisualsUpdated;
            m_scrollViewer.SizeChanged -= SetPageLayoutViewportSize;
            SetPageDataCount(0);
        }

        private void RegisterDocument()
        {
            // The resize handler is attached before the reload. UnRegisterDocument removes it on
            // the next document change, so one copy stays attached.
            m_scrollViewer.SizeChanged += SetPageLayoutViewportSize;
            ReloadDocument();
        }

        private void SetPageLayoutViewportSize(object sender, SizeChangedEventArgs args)
        {
            // The new size is always stored. Relayout, visual refresh and the page index update
            // happen only for layouts that depend on viewport size.
            PageLayout.ViewportSize = GetViewportSize();
            if (!PageLayout.UsesViewportSize)
            {
                return;
            }
            UpdatePageLayout();
            MaintainPageVisuals();
            UpdateCurrentPageIndexOnViewChange();
        }

        internal void SetPageDataCount(int pageCount)
        {
            // Example: with 3 entries, a count of 5 appends pages 3 and 4, and a count of 1
            // removes the last two. This keeps each entry's index equal to its position.
            var diff = pageCount - m_pageData.Count;
            if (diff == 0)
            {
                return;
            }
            if (diff > 0)
            {
                for (int i = 0; i < diff; i++)
                {
                    m_pageData.Add(new PageData(m_pageData.Count));
                }
            }
            else
            {
                for (int i = 0; i < -diff; i++)
                {
                    m_pageData.RemoveAt(m_pageData.Count - 1);
                }
            }
        }

        private void SubscribeToPageControlEvents(PageControlBase pageControl, bool subscribe)
        {

            // Every handler added here has a matching removal in the other branch. Removal happens
            // when a control leaves the canvas in RemoveControlsOutsideView.
            if (subscribe)
            {
                pageControl.PageSelected += OnPageSelected;
                if (pageControl is DrawablePageControl)
                {
                    ((DrawablePageControl)pageControl).ShapeCreationCancelled += OnShapeCreationCancelled;
                    ((DrawablePageControl)pageControl).ShapeCreationAreaSelected += OnShapeCreationAreaSelected;
                    ((DrawablePageControl)pageControl).StartingMouseDrag += OnStartingMouseDrag;
                }
            }
            else
            {
                pageControl.PageSelected -= OnPageSelected;
                if (pageControl is DrawablePageControl)
                {
                    ((DrawablePageControl)pageControl).ShapeCreationCancelled -= OnShapeCreationCancelled;
                    ((DrawablePageControl)pageControl).ShapeCreationAreaSelected -= OnShapeCreationAreaSelected;
                    ((DrawablePageControl)pageControl).StartingMouseDrag -= OnStartingMouseDrag;
                }
            }
        }

        private void OnStartingMouseDrag(object sender, EventArgs e)
        {
            // A drawable page starting a mouse drag switches the whole control into drag
            // scrolling, which OnScrollViewMouseMove then carries out.
            StartDragging();
        }

        private void OnPageSelected(object sender, PageEventArgs e)
        {
            var selectedPageControl = (PageControlBase)sender;
            // The sender is marked selected, then the selection state is pushed to every control
            // currently on the canvas.
            m_selectionManager.SetSelected(selectedPageControl);
            m_selectionManager.UpdatePageSelections(AllPageControls);

            // The indexes come only from controls on the canvas, which exist only for pages near
            // the view. The sequence is lazy and is evaluated again against the canvas each time
            // it is enumerated.
            var selectedPageIndexes = m_selectionManager.GetSelected(AllPageControls).Select(p => p.PageIndex);
            OnSelectedPageIndexesUpdated(selectedPageIndexes);
        }

        private void OnSelectedPageIndexesUpdated(System.Collections.Generic.IEnumerable<int> selectedPageIndexes)
        {
            if (SelectedPageIndexesUpdated?.CanExecute(selectedPageIndexes) == true)
            {
                SelectedPageIndexesUpdated.Execute(selectedPageIndexes);
            }
        }

        protected virtual PageControlBase CreatePageControl()
        {
            // Overridable factory that needs a non-null Document for its element selection
            // manager.
            return new DrawablePageControl(Document.ElementSelectionManager);
        }

        private void UpdatePageLayout()
        {
            PageLayout.Zoom = Zoom;
            PageLayout.InvalidateLayout();
            // Starts as a zero-size rectangle at the origin, so the canvas always reaches from
            // (0,0). In single-page view only the current page is unioned.
            var combinedBounds = new Rect(new Size(0, 0));
            foreach (var pageData in m_pageData)
            {
                var bounds = PageLayout.GetPageBounds(pageData.PageIndex);
                pageData.Bounds = bounds;
                if (!PageLayout.SinglePageView || pageData.PageIndex == CurrentPageIndex)
                {
                    combinedBounds.Union(bounds);
                }
            }
            // The margin is added on the right and bottom only. Example: pages at (20,20,400x600)
            // and (20,640,400x600) with a margin of 20 give a union reaching 420 by 1240, so the
            // canvas is 440 by 1260.
            m_canvas.Width = combinedBounds.Right + PageLayout.PageMargin;
            m_canvas.Height = combinedBounds.Bottom + PageLayout.PageMargin;
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (Document == null || DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            // The flag keeps NavigateTo from running while the visuals and the current page index
            // are refreshed after a scroll.
            m_ignoreNavigateTo = true;
            MaintainPageVisuals();
            UpdateCurrentPageIndexOnViewChange();
            m_ignoreNavigateTo = false;
        }

        private void UpdatePageControls()
        {
            // In single-page view only the current page gets a control; otherwise every page near
            // the viewport does.
            var pagesInView = PageLayout.SinglePageView ? GetSinglePageLayoutPageData() : GetPageDataInView();

            foreach (var pageData in pagesInView)
            {
                UpdateControlFromPageData(pageData);
            }
            RemoveControlsOutsideView(pagesInView);
            // Newly created controls take the selection state from the manager here.
            m_selectionManager.UpdatePageSelections(AllPageControls);
        }

        private void RemoveControlsOutsideView(System.Collections.Generic.List<PageData> pagesInView)
        {
            // Copied with ToList so that the canvas children are not modified while
            // AllPageControls enumerates them.
            var controlsToDelete = AllPageControls.Where(p => pagesInView.All(pageInView => pageInView.PageIndex != p.PageIndex)).ToList();

            foreach (var pageControl in controlsToDelete)
            {
                m_canvas.Children.Remove(pageControl);
                UnloadPageVisual(pageControl);
                SubscribeToPageControlEvents(pageControl, false);
            }
        }

        private System.Collections.Generic.List<PageData> GetPageDataInView()
        {
            var viewport = m_scrollViewer.GetViewport();
            // The viewport grows by 500 on every side, so controls exist before pages scroll into
            // view. A view spanning 0 to 800 vertically matches pages anywhere from -500 to 1300.
            // Pages with empty bounds never match.
            viewport.Inflate(500, 500);
            return m_pageData.Where(pageData => !pageData.Bounds.IsEmpty && pageData.Bounds.IntersectsWith(viewport)).ToList();
        }

        private System.Collections.Generic.List<PageData> GetSinglePageLayoutPageData()
        {
            return m_pageData.Where(p => p.PageIndex == CurrentPageIndex).ToList();
        }

        private void UpdateControlFromPageData(PageData pageData)
        {
            // Controls are matched to pages by index: an existing control is only moved and
            // resized, and a missing one is created.
            var pageControl = AllPageControls.FirstOrDefault(p => p.PageIndex == pageData.PageIndex);
            if (pageControl == null)
            {
                CreatePageControl(pageData);
            }
            else
            {
                UpdatePageControl(pageControl, pageData);
            }
        }

        private void CreatePageControl(PageData pageData)
        {
            // The control is wired, initialized and positioned before it is added to the canvas,
            // so it joins the visual tree fully set up.
            var newPageControl = CreatePageControl();
            newPageControl.DocumentControl = this;
            SubscribeToPageControlEvents(newPageControl, true);
            newPageControl.Initialize(Document, BitmapProvider, pageData.PageIndex, this);
            UpdatePageControl(newPageControl, pageData);
            m_canvas.Children.Add(newPageControl);
        }

        private static void UpdatePageControl(PageControlBase newPageControl, PageData pageData)
        {
            newPageControl.Width = pageData.Bounds.Width;
            newPageControl.Height = pageData.Bounds.Height;
            Canvas.SetLeft(newPageControl, pageData.Bounds.Left);
            Canvas.SetTop(newPageControl, pageData.Bounds.Top);
        }

        private void MaintainPageVisuals(bool invalidate = false)
        {
            UpdatePageControls();
            // The proximity order is used as a distance, with larger values treated as farther
            // from view.
            var viewProximities = m_scrollViewer.GetViewProximities(AllPageControls);
            var withVisual = viewProximities.Where(x => ((PageControlBase)x.Key).HasVisual).ToList();
            // When more than 20 controls that hold a visual are in view, the keep threshold
            // tightens to InView, which frees visuals that are only close. Otherwise close
            // controls keep their visuals too. For example, 21 loaded in-view pages make all close
            // but off-screen pages unload.
            var viewProximity = withVisual.Count(x => x.Value == ScrollViewerExtensionMethods.ViewProximity.InView) > 20
                ? ScrollViewerExtensionMethods.ViewProximity.InView
                : ScrollViewerExtensionMethods.ViewProximity.Close;
            // Hidden controls lose their visual no matter how near they are.
            var controlsToRemove = withVisual.Where(x => x.Value > viewProximity || x.Key.Visibility != Visibility.Visible).Select(x => (PageControlBase)x.Key);
            foreach (var pageControl in controlsToRemove)
            {
                UnloadPageVisual(pageControl);
            }
            // Rendering goes from nearest to farthest, so in-view pages render before close ones;
            // hidden controls are skipped.
            var ordered = viewProximities.Where(x => x.Value <= viewProximity).OrderBy(x => x.Value).Select(x => (PageControlBase)x.Key);
            foreach (var pageControl in ordered)
            {
                if (pageControl.Visibility == Visibility.Visible)
                {
                    if (invalidate)
                    {
                        pageControl.Invalidate();
                    }
                    pageControl.Render();
                }
            }
        }

        private static void UnloadPageVisual(PageControlBase pageControl)
        {
            pageControl.UnloadVisual();
        }

        private static double GetDistance(Point a, Point b)
        {
            // Returns the squared distance, which is enough to compare which point is nearer.
            return (a - b).LengthSquared;
        }

        private void UpdateCurrentPageIndexOnViewChange()
        {
            if (PageLayout.PageCount == 0)
            {
                return;
            }
            // Single-page view keeps the index set by navigation instead of deriving it from the
            // scroll position.
            if (PageLayout.SinglePageView)
            {
                return;
            }
            // Picks the page whose top-left is nearest the viewport's top-left, counting only
            // pages whose top is not below the viewport top. Page 0 always starts as the
            // candidate. On a tie the later page wins.
            var location = m_scrollViewer.GetViewport().TopLeft;
            var margin = PageLayout.PageMargin;
            var closestIndex = 0;
            var closestDistance = GetDistance(location, PageLayout.GetPageBounds(0).TopLeft) - margin;
            for (int i = 1; i < PageLayout.PageCount; ++i)
            {
                var bounds = PageLayout.GetPageBounds(i);
                var distance = GetDistance(location, PageLayout.GetPageBounds(i).TopLeft) - margin;
                if (distance > closestDistance)
                {
                    continue;
                }
                // Example: a viewport top at y=1000 with page tops at 20, 640 and 1260 skips the
                // third page as lying below, and picks index 1 over index 0 as nearer.
                if (bounds.TopLeft.Y > location.Y)
                {
                    continue;
                }
                closestIndex = i;
                closestDistance = distance;
            }
            CurrentPageIndex = closestIndex;
        }

        public void ScrollIntoView(int pageIndex)
        {
            var viewTop = m_scrollViewer.GetViewport().Top;
            var viewBottom = m_scrollViewer.GetViewport().Bottom;
            var targetBottom = PageLayout.GetPageBounds(pageIndex).Bottom;
            var targetTop = PageLayout.GetPageBounds(pageIndex).Top;

            // Only vertical scrolling is done, and by the least amount. A view spanning 0 to 800
            // and a page spanning 700 to 1300 scroll by 500. A page taller than the view gets its
            // bottom aligned, because that check runs first.
            if (targetBottom > viewBottom)
            {
                m_scrollViewer.ScrollToVerticalOffset(m_scrollViewer.VerticalOffset + (targetBottom - viewBottom));
            }
            else if (targetTop < viewTop)
            {
                m_scrollViewer.ScrollToVerticalOffset(m_scrollViewer.VerticalOffset + (targetTop - viewTop));
            }
        }

        private void OnScrollViewPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Home, End, PageDown (Next) and PageUp (Prior) are marked handled so the scroll
            // viewer does not act on them. They are then raised again as KeyDown on the main
            // window, if there is one.
            if (e.Key == Key.Home || e.Key == Key.End || e.Key == Key.Next || e.Key == Key.Prior)
            {
                e.Handled = true;
                var e2 = new KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, e.Key)
                {
                    RoutedEvent = KeyDownEvent
                };
                Application.Current.MainWindow?.RaiseEvent(e2);
            }
        }

        private void OnMouseWheelScroll(object sender, MouseWheelEventArgs e)
        {
            StopDragging();
            // Without Ctrl, or without a document laid out to anchor on, the wheel keeps its normal
            // scrolling; dragging still stops either way. The scroll viewer's Loaded builds a layout
            // before any document, so the document is what tells.
            if (!KeyboardUtils.IsCtrlPressed || Document == null)
            {
                return;
            }
            // When the pointer is over a page, the page point under it stays under the pointer.
            // Otherwise, when the transform gives null, the top-left of the current page is kept
            // in place.
            var pagePoint = m_pageLayout.TransformToPagePoint(e.GetPosition(m_canvas));
            var newZoom = Zoom * (1 + ZoomStepMultiplier * Math.Sign(e.Delta));
            if (pagePoint != null)
            {
                SetZoomWithPagePointAnchor(newZoom, pagePoint, e.GetPosition(m_scrollViewer));
            }
            else
            {
                SetZoomWithPageAnchor(newZoom);
            }
            e.Handled = true;
        }

        private void SetZoomWithPageAnchor(double newZoom)
        {
            // The anchor is the current page's origin, kept at its present offset from the
            // viewport's top-left corner.
            var pagePoint = new PageAndPoint(CurrentPageIndex, new Point());
            var scrollViewerPoint = (Point)(m_pageLayout.TransformFromPagePoint(pagePoint) - m_scrollViewer.GetViewport().TopLeft);
            SetZoomWithPagePointAnchor(newZoom, pagePoint, scrollViewerPoint);
        }

        private void SetZoomWithPagePointAnchor(double newZoom, PageAndPoint pageAndPoint, Point scrollViewerPoint)
        {
            if (m_changingZoom)
            {
                return;
            }
            try
            {
                m_changingZoom = true;
                // Layout and render hints are updated only when the zoom really differs from the
                // layout's zoom by more than 0.0001. The anchor scroll below still runs every
                // time.
                if (!m_pageLayout.Zoom.IsClose(newZoom, 0.0001))
                {
                    Zoom = newZoom;
                    // The clipped zoom, which Zoom holds, rather than the value asked for.
                    m_renderHints.Zoom = Zoom;
                    RenderHintChanged?.Invoke(this, m_renderHints);
                    UpdatePageLayout();
                }
                // This is where the anchor now sits relative to the viewport, minus where it
                // should sit. If it should be at (100,50) and is now at (130,80), the view scrolls
                // by (30,30).
                var distanceToMove = m_pageLayout.TransformFromPagePoint(pageAndPoint) - m_scrollViewer.GetViewport().TopLeft - (Vector)scrollViewerPoint;
                ScrollBy(distanceToMove.X, distanceToMove.Y);
            }
            finally
            {
                // Cleared in finally, so an exception cannot leave later zoom changes ignored.
                m_changingZoom = false;
            }
        }

        private void ScrollBy(Vector v, int forcedPageIndex = -1)
        {
            ScrollBy(v.X, v.Y, forcedPageIndex);
        }

        /// <summary>
        /// A forced page index of -1 means the index is derived from the new view. Any other value
        /// is set directly once the scroll happens, or when it does not.
        /// </summary>
        private void ScrollBy(double deltaX, double deltaY, int forcedPageIndex = -1)
        {
            var detector = new ScrollDetector(m_scrollViewer, 200);
            // When no scroll results, the handler runs the refresh that OnScrollChanged would
            // otherwise have done.
            detector.NoScroll += (sender, args) =>
            {
                MaintainPageVisuals();
                if (forcedPageIndex == -1)
                {
                    UpdateCurrentPageIndexOnViewChange();
                }
                else
                {
                    CurrentPageIndex = forcedPageIndex;
                }
            };
            detector.ScrollChanged += (sender, args) =>
            {
                if (forcedPageIndex >= 0)
                {
                    CurrentPageIndex = forcedPageIndex;
                }
            };
            m_scrollViewer.ScrollBy(deltaX, deltaY);
        }

        private double GetZoomToFit(Size size)
        {
            var viewport = m_scrollViewer.GetViewport();
            // The smaller ratio makes the whole size fit. An 800x600 viewport and a 400x500 page
            // give min(2, 1.2) = 1.2.
            return Math.Min(viewport.Width / size.Width, viewport.Height / size.Height);
        }

        private static void OnDocumentChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs propertyChangedEventArgs)
        {
            var documentControl = (DocumentControl)dependencyObject;
            // Dropping the layout first makes the next PageLayout read build one for the new
            // document.
            documentControl.PageLayout = null;
            IDocument oldDocument;
            if ((oldDocument = propertyChangedEventArgs.OldValue as IDocument) != null)
            {
                documentControl.UnRegisterDocument(oldDocument);
            }
            if (propertyChangedEventArgs.NewValue == null)
            {
                documentControl.ClearPageControls();
                // A null document clears the page controls and hides the control. Hidden keeps the
                // space it takes in layout.
                documentControl.Visibility = Visibility.Hidden;
            }
            else
            {
                documentControl.RegisterDocument();
                documentControl.Visibility = Visibility.Visible;
            }
        }

        public void NavigateTo(int pageIndex, ZoomTarget zoomTarget)
        {
            if (m_ignoreNavigateTo)
            {
                return;
            }
            // Throws for an index outside the document's page count, and for a null target.
            if (pageIndex < 0 || pageIndex >= Document.PageCount)
            {
                throw new ArgumentOutOfRangeException(nameof(pageIndex));
            }
            if (zoomTarget == null)
            {
                throw new ArgumentNullException(nameof(zoomTarget));
            }
            // The zoom is assigned through the clamping setter, and its change callback anchors
            // the zoom on the current page before any scrolling here.
            Zoom = GetZoomForZoomTarget(zoomTarget, pageIndex);
            // In single-page view, the current page switches before the scroll. A WholePage target
            // ends after the refresh, because the canvas then holds only that page.
            if (PageLayout.SinglePageView)
            {
                NavigateToSinglePageLayout(pageIndex);
                if (zoomTarget.Zoom == ZoomTarget.ZoomType.WholePage)
                {
                    MaintainPageVisuals();
                    return;
                }
            }
            var pageBounds = PageLayout.GetPageBounds(pageIndex);
            switch (zoomTarget.Zoom)
            {
                case ZoomTarget.ZoomType.Percentage:
                    {
                        // The page's top-left corner goes to the viewport's top-left corner.
                        m_scrollViewer.ScrollToVerticalOffset(pageBounds.Top);
                        m_scrollViewer.ScrollToHorizontalOffset(pageBounds.Left);
                        return;
                    }
                case ZoomTarget.ZoomType.PercentageAndPoint:
                    {
                        // The target point is used as the scroll offset itself, in canvas
                        // coordinates, not relative to the page.
                        m_scrollViewer.ScrollToVerticalOffset(zoomTarget.Point.Y);
                        m_scrollViewer.ScrollToHorizontalOffset(zoomTarget.Point.X);
                        return;
                    }
                case ZoomTarget.ZoomType.PageWidth:
                    {
                        // Page width centers the page horizontally only; page height, below,
                        // centers it vertically only.
                        ScrollBy(m_scrollViewer.GetDeltaToViewportCenter(pageBounds.Center()).X, 0.0, -1);
                        return;
                    }
                case ZoomTarget.ZoomType.PageHeight:
                    {
                        ScrollBy(0.0, m_scrollViewer.GetDeltaToViewportCenter(pageBounds.Center()).Y, -1);
                        return;
                    }
                case ZoomTarget.ZoomType.WholePage:
                    {
                        ScrollBy(m_scrollViewer.GetDeltaToViewportCenter(pageBounds.Center()), -1);
                        return;
                    }
                case ZoomTarget.ZoomType.TargetRect:
                    {
                        // The rectangle's center is given in page coordinates and is mapped to the
                        // canvas before centering. Passing the page index keeps CurrentPageIndex
                        // on the target page rather than deriving it from the view.
                        var point = PageLayout.TransformFromPagePoint(new PageAndPoint(pageIndex, zoomTarget.TargetRect.Center()));
                        var centerDelta = m_scrollViewer.GetDeltaToViewportCenter(point);
                        ScrollBy(centerDelta, pageIndex);
                        return;
                    }
                case ZoomTarget.ZoomType.TargetRectAndZoom:
                    {
                        // The scroll matches TargetRect; the two differ only in how
                        // GetZoomForZoomTarget picks the zoom.
                        var point = PageLayout.TransformFromPagePoint(new PageAndPoint(pageIndex, zoomTarget.TargetRect.Center()));
                        var centerDelta = m_scrollViewer.GetDeltaToViewportCenter(point);
                        ScrollBy(centerDelta, pageIndex);
                        return;
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void NavigateToSinglePageLayout(int pageIndex)
        {
            // The index is set before relayout, because in single-page view UpdatePageLayout sizes
            // the canvas to the current page only.
            CurrentPageIndex = pageIndex;
            UpdatePageLayout();
        }

        /// <summary>
        /// Percentage values are in percent, so 150 becomes a zoom of 1.5. Page width and height
        /// targets divide the viewport size by the target page's size. For example, an 800 px wide
        /// viewport and a 400 wide page give 2.
        /// </summary>
        private double GetZoomForZoomTarget(ZoomTarget zoomTarget, int pageIndex)
        {
            switch (zoomTarget.Zoom)
            {
                case ZoomTarget.ZoomType.Percentage:
                case ZoomTarget.ZoomType.TargetRectAndZoom:
                case ZoomTarget.ZoomType.PercentageAndPoint:
                    return zoomTarget.Percentage / 100d;
                case ZoomTarget.ZoomType.PageWidth:
                    return m_scrollViewer.GetViewport().Width / PageLayout.Document.GetPageSize(pageIndex).Width;
                case ZoomTarget.ZoomType.PageHeight:
                    return m_scrollViewer.GetViewport().Height / PageLayout.Document.GetPageSize(pageIndex).Height;
                // A 200x100 target rectangle in an 800x600 viewport gives min(4, 6) = 4, which the
                // Zoom setter then clamps to MaximumZoom.
                case ZoomTarget.ZoomType.WholePage:
                    return GetZoomToFit(PageLayout.Document.GetPageSize(pageIndex).ToSize());
                case ZoomTarget.ZoomType.TargetRect:
                    return GetZoomToFit(zoomTarget.TargetRect.Size);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void BeginCreateAreaPresetShape(IDrawable drawable)
        {
            // Clears the element selection, then puts the drawable page controls on the canvas at
            // the time of the call into area-selection mode.
            Document?.ElementSelectionManager.Clear();
            foreach (var pageControl in AllPageControls.OfType<DrawablePageControl>())
            {
                pageControl.StartAreaSelectionMode(drawable);
            }
        }

        public void ResetPresetShapeCreation()
        {
            foreach (var pageControl in AllPageControls.OfType<DrawablePageControl>())
            {
                pageControl.ResetSelectionMode();
            }
        }

        private void OnShapeCreationCancelled(object sender, EventArgs eventArgs)
        {
            ShapeCreationCancelled?.Invoke(sender, eventArgs);
        }

        private void OnShapeCreationAreaSelected(PageControl sender, DrawablePageControl.DrawableAndSelectionEventArgs args)
        {
            // Every drawable page leaves selection mode before the event is raised with the
            // reporting page as sender.
            foreach (var pageControl in AllPageControls.OfType<DrawablePageControl>())
            {
                pageControl.ResetSelectionMode();
            }
            ShapeCreationAreaSelected?.Invoke(sender, args);
        }

        #region IZoomable

        /// <summary>
        /// Raised from SetZoomWithPagePointAnchor after each real zoom change, always with the same
        /// RenderHints instance.
        /// </summary>
        public event EventHandler<RenderHints> RenderHintChanged;
        public RenderHints RenderHints => m_renderHints;

        #endregion
        
    }
}
