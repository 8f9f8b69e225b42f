namespace Workbench.DocumentControls.Drawable
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// This adorner is the view element which displays and allows interaction with a document and a UI selector.
    /// </summary>
    /// <remarks>
    /// This adorner is for creating polygon, which support multiple points of definition.
    /// For other shapes which simply use a click-down / drag / click-up / gesture, use the DrawablePageUiSelectorAdorner.
    /// </remarks>
    public class DocumentPageUiAreaPointSelectorAdorner : DrawablePageUiSelectorAdornerBase
    {
        private bool m_isSelecting;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentPageUiAreaPointSelectorAdorner"/> class.
        /// </summary>
        /// <param name="pageView">The page view.</param>
        /// <param name="zoomable">Provides access to the current zoom level.</param>
        /// <param name="uiSelector">The selector to use.</param>
        public DocumentPageUiAreaPointSelectorAdorner(UIElement pageView, IZoomable zoomable, IUiSelector uiSelector)
            : base(pageView, zoomable, uiSelector)
        {
        }

        /// <inheritdoc />
        public override void StartSelection(Point startPoint)
        {
            // the canvas should capture mouse to ensure mouse input
            m_canvas.CaptureMouse();

            // The first click only opens the polygon; every later click adds a vertex until the
            // finish condition holds or EndSelection runs.
            if (!m_isSelecting)
            {
                m_isSelecting = true;
                UiSelector.Start(startPoint);
            }
            else
            {
                // check if the finish condition is fulfilled
                if (UiSelector.CreationData.Points.Count == 1 && startPoint == UiSelector.CreationData.StartPoint)
                {
                    // ignore this next point as the polygon's first point match
                    return;
                }

                // Clicks are clamped to the zoomed page size, so a vertex can never lie outside
                // the page.
                var pagePoint = startPoint.GetPointWithinBounds(new Point(), new Point(UiSelector.PageSize.Width, UiSelector.PageSize.Height));

                // add point to collection (coordinates need to be unzoomed to use in shape)
                UiSelector.CreationData.Points.Add(pagePoint);

                // The previous end point becomes the new start, so the next segment is measured
                // and drawn from the last vertex.
                UiSelector.CreationData.StartPoint = UiSelector.CreationData.EndPoint;
                UiSelector.Move(startPoint);

                // FinishCondition is called without a null check, so a point selector must have it
                // set before a second click arrives.
                if (UiSelector.FinishCondition(UiSelector.CreationData))
                {
                    // the finish condition is fulfilled, finish the selection process
                    EndSelection(UiSelector.CreationData.Points.Last());
                }
            }
        }

        /// <inheritdoc />
        protected override void MoveSelection(Point movePoint, bool sameOffset = false)
        {
            if (!m_isSelecting)
            {
                return;
            }

            // ignore minor movements
            var vector = movePoint - UiSelector.CreationData.StartPoint;
            // Moves shorter than 0.01 from the current start are dropped, which avoids redrawing
            // for jitter.
            if (vector.Length < 0.01)
            {
                return;
            }

            UiSelector.Move(movePoint, sameOffset);
        }

        /// <inheritdoc />
        protected override void EndSelection(Point endPoint, bool sameOffset = false)
        {
            if (!m_isSelecting)
            {
                return;
            }

            // The flag is cleared first, so any later move or end call returns early until a new
            // selection starts.
            m_isSelecting = false;
            m_canvas.ReleaseMouseCapture();

            UiSelector.Move(endPoint, sameOffset);

            // set (page) coordinates
            UiSelector.CreationData.StartPoint = new Point(UiSelector.CreationData.StartPoint.X / m_zoomFactor, UiSelector.CreationData.StartPoint.Y / m_zoomFactor);
            UiSelector.CreationData.EndPoint = new Point(UiSelector.CreationData.EndPoint.X / m_zoomFactor, UiSelector.CreationData.EndPoint.Y / m_zoomFactor);
            // Points are stored in zoomed view units, so each one is divided by the zoom; e.g.
            // (300,150) at zoom 1.5 becomes (200,100).
            for (var i = 0; i < UiSelector.CreationData.Points.Count; i++)
            {
                UiSelector.CreationData.Points[i] = new Point(UiSelector.CreationData.Points[i].X / m_zoomFactor, UiSelector.CreationData.Points[i].Y / m_zoomFactor);
            }

            OnSelectionFinished();
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // do not use this event for polygons, use the UpButton
            // otherwise there will result a not closing polygon
            // because every first and every second mouse down events occurs on the same position
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Vertices are added on button release, so each click adds one vertex.
            StartSelection(e.GetPosition(this));
            e.Handled = true;
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            var point = e.GetPosition(this).GetPointWithinBounds(new Point(), new Point(UiSelector.PageSize.Width, UiSelector.PageSize.Height));
            MoveSelection(point);
            e.Handled = true;
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // prevent any events which are not the primary button
            if (e.ChangedButton != MouseButton.Left)
            {
                // Marking other buttons handled stops them reaching the adorned page.
                e.Handled = true;
            }
        }
    }
}
